using PelvoTor.Gui.Utilities;
using PelvoTor.Gui.Interface;


namespace PelvoTor.Gui.Logic
{
	/// <summary>
	/// Wrapper class for a LogButton linked to a command.
	/// </summary>
	public class LogCommandButton : LogCheckBox
	{
		private ICommandLinker	m_cmd_link;
		private ICommand		m_cmd;
		private string			m_command_id = string.Empty;


		/// <summary>
		/// Create an unlinked Command Button.
		/// </summary>
		public LogCommandButton()
		{
			// Shown as a push button although it derives from a check box, so toggle commands can
			// still show a pressed state.
			Style = ButtonStyle.Button;
			// Hooked here so both constructors route clicks to the command, linked or not.
			Clicked += OnCmdButtonClicked;
		}

		/// <summary>
		/// Create a linked Command Button.
		/// </summary>
		/// <param name="commandId">
		/// The id of the Command to which to link this Command Button.
		/// </param>
		/// <param name="commandLinker">
		/// The object that links the Command Manager used to find the Command.
		/// </param>
		/// <seealso cref="SetCommand"/>
		public LogCommandButton(string commandId, ICommandLinker commandLinker) : this()
		{
			SetCommand(commandId, commandLinker);
		}

		/// <summary>
		/// Link this Command Button to a Command.
		/// </summary>
		/// <param name="commandId">
		/// The id of the Command to which to link this Command Button.
		/// </param>
		/// <param name="commandLinker">
		/// The ICommandLinker object which will provide access to a Command Manager.
		/// </param>
		public void SetCommand(string commandId, ICommandLinker commandLinker)
		{
			m_command_id = commandId;
			m_cmd_link = commandLinker;

			// The command manager may not exist yet; linking is then deferred until it is created
			// and its layout loads.
			ICommandManager cmd = m_cmd_link.CommandManager;

			if (cmd == null)
			{
				// Only the creation event is hooked here; the layout-loaded hook follows in
				// OnCommandManagerCreated.
				m_cmd_link.CommandManagerCreated += OnCommandManagerCreated;
			}
			else
			{
				m_cmd = cmd.GetCommand(m_command_id);

				if (m_cmd != null)
					InitCommand();
				else
					cmd.CommandLayoutLoaded += OnCommandLayoutLoaded;
			}
		}

		/// <summary>
		/// Retry of the lookup; leaves m_cmd null and returns quietly if the button was never
		/// linked, the command manager does not exist yet or the id is still unknown.
		/// </summary>
		private void DoCommandInit()
		{
			if (m_cmd_link == null || m_cmd_link.CommandManager == null)
				return;

			m_cmd = m_cmd_link.CommandManager.GetCommand(m_command_id);

			if (m_cmd == null)
				return;

			InitCommand();
		}

		protected void InitCommand()
		{
            // An icon takes precedence over the text; when an icon is present, the Text property
            // is left unchanged.
            if (string.IsNullOrEmpty(m_cmd.Icon))
            {
                this.Text = m_cmd.Text;
            }
            else
            {
                Image = ImageUtils.LoadImageOrIcon(m_cmd.Icon);
            }
            ToolTip = m_cmd.ToolTip;
			Enabled = m_cmd.Enabled;

			// Non-toggle commands always show unchecked, even though the base control is a check
			// box.
			if (m_cmd.Toggle)
                this.Checked = m_cmd.On;
            else
                this.Checked = false;

			HelpFile = m_cmd.HelpFile;
			HelpID = m_cmd.HelpID;
			this.Visible = m_cmd.Visible;

			// Add this tool to the composite's update list if it's inside one.
			LogComposite comp = ParentControl as LogComposite;

			// Idle updates only run when the button sits directly in a LogComposite; otherwise
			// state is set once here and never refreshed.
			if (comp != null)
				comp.Idle += OnIdleUpdate;
		}

		protected void OnCmdButtonClicked(object sender, System.EventArgs e)
		{
			// A click before the layout has loaded gets one more lookup attempt, so a
			// late-registered command still runs.
			if (m_cmd == null)
				DoCommandInit();

			if (m_cmd != null)
			{
				if (m_cmd.ClickHandler != null)
					m_cmd.ClickHandler(m_cmd);
			}
		}

		/// <summary>
		/// Only subscribed from InitCommand, so m_cmd is set whenever this runs.
		/// </summary>
		protected void OnIdleUpdate(object sender, System.EventArgs e)
		{
			// The update handler runs first so the visibility, enabled and checked states read
			// next are current.
			if (m_cmd.UpdateHandler != null)
			    m_cmd.UpdateHandler(m_cmd);

			Visible = m_cmd.Visible;
			Enabled = m_cmd.Enabled;

			if (m_cmd.Toggle)
                this.Checked = m_cmd.On;
		}

		protected void OnCommandManagerCreated(object sender, System.EventArgs e)
		{
			m_cmd_link.CommandManager.CommandLayoutLoaded += OnCommandLayoutLoaded;
		}

		protected void OnCommandLayoutLoaded(object sender, System.EventArgs e)
		{
			DoCommandInit();

			// Unhooked after the first load so later layout reloads do not initialise the button
			// again.
			m_cmd_link.CommandManager.CommandLayoutLoaded -= OnCommandLayoutLoaded;
		}
	}
}
