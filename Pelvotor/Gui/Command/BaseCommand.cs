// The program's own missing class BaseCommand (no file held it), written from its callers: the base
// of the logical commands (toggle, float, int, string, color, combo, tree combo, popup menu) that
// the command manager creates from the command definitions and finds by id.
using System;
using System.Drawing;

using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Command
{
    /// <summary>
    /// Base of every logical command: its id, texts and state, its execute and can-execute
    /// handlers, the configuration id that counts changes to its set-up, and help.
    /// </summary>
    public abstract class BaseCommand : IBaseCommand, IHelp
    {
        private bool m_enabled = true;
        private bool m_visible = true;

        protected BaseCommand(string id)
        {
            CommandId = id;
        }

        /// <summary>The command's unique id, the key the command manager finds it by.</summary>
        public string CommandId { get; private set; }

        public string Category { get; set; }

        /// <summary>The command group; InvokeCommandGroupChanged reaches the commands of a group.</summary>
        public string Group { get; set; }

        public string Text { get; set; }

        /// <summary>Text shown in place of Text when set.</summary>
        public string DisplayText { get; set; }

        public string ToolTip { get; set; }

        public string StatusBarInfo { get; set; }

        public object Data { get; set; }

        /// <summary>Set by the can-execute handler, read after it has run.</summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        /// <summary>
        /// Counts changes to the command's set-up (range, items, icons), so a control showing it
        /// knows when to rebuild.
        /// </summary>
        public int ConfigId { get; private set; }

        protected void IncConfigId()
        {
            ConfigId++;
        }

        public abstract Delegate ExecuteHandler { get; set; }

        public abstract Delegate CanExecuteHandler { get; set; }

        /// <summary>Runs the execute handler; false when there is none.</summary>
        protected abstract bool DoCmd(EventArgs e);

        /// <summary>Runs the can-execute handler; false when there is none.</summary>
        protected abstract bool DoUpdate();

        /// <summary>The id the engine's usage tracking counts the command under (its own id when unset); commands made on the fly share one.</summary>
        public string CIPCommandId { get; set; }

        /// <summary>
        /// Runs the command, bracketed for the engine's usage tracking; a command with no execute
        /// handler of its own goes to the main window's linker (ICommandLinker.DoCmd).
        /// </summary>
        protected void ExecuteCommand(EventArgs e, LcUCIPExecutionContext context)
        {
            PelvoTor.clr.LcUCIP.BeginCommand(CIPCommandId ?? CommandId);
            try
            {
                ICommandLinker linker = ToolkitWrappers.NWForm.ApplicationMainWnd;
                if (!DoCmd(e) && linker != null)
                    linker.DoCmd(this);
            }
            finally
            {
                PelvoTor.clr.LcUCIP.EndCommand(CIPCommandId ?? CommandId);
            }
        }

        /// <summary>Lets the can-execute handler set the state, then reports whether the command can run.</summary>
        protected bool CanExecuteCommand()
        {
            DoUpdate();
            return Enabled;
        }

        #region IHelp

        public string HelpFile { get; set; }

        public string HelpID { get; set; }

        public event OverrideHelpHandler OverrideHelpEvent;

        /// <summary>Shows the command's help unless an OverrideHelpEvent handler handles it.</summary>
        public void ShowHelp()
        {
            OverrideHelpArgs args = new OverrideHelpArgs();
            if (OverrideHelpEvent != null)
            {
                OverrideHelpEvent(this, args);
            }
            if (!args.Handled)
            {
                NWHelp.ShowHelp(string.IsNullOrEmpty(HelpFile) ? NWHelp.DefaultHelpFile : HelpFile, HelpID);
            }
        }

        /// <summary>
        /// Gives OverrideHelpEvent handlers the help request (PopupMenu asks on F1 over a menu
        /// item); true when one of them handled it.
        /// </summary>
        public bool TryOverrideHelpEvent()
        {
            if (OverrideHelpEvent == null)
                return false;
            OverrideHelpArgs args = new OverrideHelpArgs();
            OverrideHelpEvent(this, args);
            return args.Handled;
        }

        public bool TryShowHelpForHighlight()
        {
            return false;
        }

        public bool TryShowHelpAtScreenPoint(Point screenPos)
        {
            return false;
        }

        #endregion
    }
}
