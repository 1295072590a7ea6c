/*
 * Binds a push-button-style check box to a toggle command that CommandManager looks up by id. If
 * the manager is not initialised yet, or the id is not found, the button subscribes to
 * CommandsLoaded and retries the lookup on each load until it succeeds, then unsubscribes. Once
 * found, InitCommand copies the caption or icon, tooltip, enabled, checked and help state from the
 * command. It also hooks the parent composite's Idle event and CommandChanged so that state keeps
 * tracking the command. Clicking the button executes the command.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// Represents a command button that can be added to a toolbar, etc.
    /// </summary>
    public class LogCommandButton : LogCheckBox
    {
        /// <summary>
        /// The click handler is wired here so every constructor gets it; clicks do nothing until a
        /// command has been found.
        /// </summary>
        public LogCommandButton()
        {
            Style = ButtonStyle.Button;

            Clicked += new EventHandler(OnCmdButtonClicked);
        }

        public LogCommandButton(String commandId) : this()
        {
            SetCommand(commandId);
        }

        /// <summary>
        /// The id is stored before any lookup because OnCommandsLoaded looks it up again from
        /// m_command_id later.
        /// </summary>
        public void SetCommand(String commandId)
        {
            m_command_id = commandId;

            if (!CommandManager.IsInitialized)
            {
                // still waiting for command manager to be initialised - do 
                // command init when it initialises
                CommandManager.CommandsLoaded += new EventHandler(OnCommandsLoaded);
            }
            else
            {
                // command manager has initialised, do command init now
                m_cmd = CommandManager.FindCommand(m_command_id) as IToggleCommand;

                if (m_cmd != null)
                {
                    InitCommand();
                }
                else
                {
                    // The manager is ready but the id does not resolve to an IToggleCommand yet,
                    // so the lookup is retried on later loads.
                    CommandManager.CommandsLoaded += new EventHandler(OnCommandsLoaded);
                }
            }
        }

        /// <summary>
        /// Returns false when the lookup fails, which keeps the OnCommandsLoaded subscription alive
        /// for another try.
        /// </summary>
        bool DoCommandInit()
        {
            m_cmd = CommandManager.FindCommand(m_command_id) as IToggleCommand;

            if (m_cmd == null)
            {
                return false;
            }

            InitCommand();
            return true;
        }

        protected void InitCommand()
        {
            // An image that is already set is kept. Text is used only when the command has no
            // icon, and a non-empty DisplayText is preferred over Text.
            if (Image == null)
            {
                if (m_cmd.Icon == null)
                {
                    if (String.IsNullOrEmpty(m_cmd.DisplayText))
                    {
                        Text = m_cmd.Text;
                    }
                    else
                    {
                        Text = m_cmd.DisplayText;
                    }
                }
                else
                {
                    Image = ImageUtils.ImageFromUri(m_cmd.Icon);

                    // The size is taken before AutoSize is switched off and then grown by 2 pixels
                    // each way, so 24x24 becomes 26x26.
                    Size s = Size;
                    AutoSize = false;
                    Size = s + new Size(2, 2);
                }
            }

            ToolTip = m_cmd.ToolTip;

            // A command that is not visible is shown as disabled rather than hidden.
            Enabled = m_cmd.Enabled && m_cmd.Visible;

            if (m_cmd.Toggles)
            {
                Checked = m_cmd.On;
            }
            else
            {
                Checked = false;
            }

            HelpFile = m_cmd.HelpFile;
            HelpID = m_cmd.HelpID;

            // Idle polling is hooked only if the parent is a LogComposite at this moment.
            LogComposite comp = ParentControl as LogComposite;
            if (comp != null)
            {
                comp.Idle += new EventHandler(OnIdleUpdate);
            }

            CommandManager.CommandChanged += new CommandChangedEventHandler(OnCommandChanged);
        }

        protected void OnCmdButtonClicked(object sender, EventArgs e)
        {
            if (m_cmd != null)
            {
                m_cmd.Execute(this, (LcUCIPExecutionContext)64);
            }
        }

        /// <summary>
        /// Checked is updated only for toggling commands, and each property is compared first so
        /// unchanged values are not reassigned.
        /// </summary>
        protected void OnCommandChanged(IBaseCommand cmd)
        {
            // is the command changed of interest
            if (cmd.CommandId == m_command_id)
            {
                ToggleCommand tcmd = cmd as ToggleCommand;

                if (tcmd.Toggles)
                {
                    if (Checked != tcmd.On)
                    {
                        Checked = tcmd.On;
                    }
                }

                if (Enabled != tcmd.Enabled)
                {
                    Enabled = tcmd.Enabled;
                }
            }
        }

        protected void OnIdleUpdate(object sender, EventArgs e)
        {
            if (m_cmd == null)
            {
                return;
            }

            bool toggled = false;
            Int32 ret_code; // not used

            // Each idle pass sets Enabled from the return value of CanExecute, and its toggled
            // output drives Checked.
            Enabled = m_cmd.CanExecute(this, out toggled, out ret_code);

            if (m_cmd.Toggles)
            {
                if (toggled != Checked)
                {
                    Checked = toggled;
                }
            }
        }

        protected void OnCommandsLoaded(object sender, EventArgs e)
        {
            if (DoCommandInit())
            {
                // Removing a newly created delegate works because delegate equality compares the
                // target and the method.
                CommandManager.CommandsLoaded -= new EventHandler(OnCommandsLoaded);
            }
        }

        IToggleCommand m_cmd;
        String         m_command_id = String.Empty;
    }

} // namespace Autodesk.Pelvotor.Gui.Logic
