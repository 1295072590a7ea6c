using Interface = PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Logic
{
	/// <summary>
	/// LogGroupBox is a logical GroupBox custom control.
	/// It contains a LogContainer within a LogLabeledControl
	/// </summary>
	/// <example>The following example demonstrates how to use an LogGroupBox with
	/// <code source="ExampleCode\CustomControl\NWGrpBox.cs" region="Example" lang="cs"/>
	/// <code source="ExampleCode\CustomControl\NWGrpBox.vb" region="Example" lang="vb"/>
	/// </example>
	/// <seealso cref="PelvoTor.Gui.Logic.LogLabeledControl"/>
	/// <seealso cref="PelvoTor.Gui.Logic.LogContainer"/>
	public class LogGroupBox : LogLabeledControl
	{
        /// <summary>
        /// Constructor
        /// </summary>
        public LogGroupBox()
		{
			// The container is built by every constructor, so Contents is never null after
			// construction.
			InitControls();
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="caption">The caption for the 
        /// <see cref="PelvoTor.Gui.Logic.LogGroupBox">LogGroupBox</see> 
        /// </param>
        public LogGroupBox(string caption)
            : this()
        {
            // The caption is set after InitControls has run through this().
            this.Text = caption;
        }

        /// <summary>
        /// InitControls initializes the 
        /// <see cref="PelvoTor.Gui.Logic.LogContainer">LogContainer</see>
        /// </summary>
        private void InitControls()
		{
            m_inside_box = new LogContainer();
            m_inside_box.Name = "m_inside_box";
			// Help requests from child controls pass through OnChildHelpRequest so the group box
			// can answer on their behalf.
			m_inside_box.OverrideHelpEvent += new Interface.OverrideHelpHandler(OnChildHelpRequest);
		}

        /// <summary>
        /// Returns the <see cref="PelvoTor.Gui.Logic.LogContainer">LogContainer</see> contained 
        /// within the <see cref="PelvoTor.Gui.Logic.LogGroupBox">LogGroupBox</see>
        /// </summary>
		public LogContainer Contents
		{
			get
			{
				return m_inside_box;
			}
		}

        /// <summary>
        /// Intercepts the OverrideHelpEvent to show the help for this control unless a control
        /// indicates that it has handled the help event.
        /// </summary>
        /// <param name="sender">The object that raised the OverrideHelpRequest event.</param>
        /// <param name="e">Override Help arguments</param>
		private void OnChildHelpRequest(Interface.IHelp sender, Interface.OverrideHelpArgs e)
		{
			// A request already handled by a child or by an inner handler is left as it is.
			if (e.Handled == true)
				return;	// Nothing to do if the event has already been handled
			// The group box shows its own help only when the sender has no help file or a help ID
			// of 0, and then marks the request handled so it goes no further.
			if (sender.HelpFile == string.Empty || sender.HelpID == 0)
			{
				this.ShowHelp();
				e.Handled = true;
			}
		}

        private LogContainer m_inside_box;
    }
}
