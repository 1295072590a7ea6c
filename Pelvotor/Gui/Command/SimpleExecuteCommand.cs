using System;
using System.Drawing;
using System.Windows.Input;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Command
{
    using LcUCIP = PelvoTor.clr.LcUCIP;
    //
    // Summary:
    //     Execute (button) command with support for an inner ICommand class
    /// <summary>
    /// Execute (button) command with support for an inner ICommand class
    /// </summary>
    public class SimpleExecuteCommand : IExecuteCommand, IBaseCommand, IHelp
    {
        private System.Windows.Input.ICommand m_bound_cmd = null;
        
        public SimpleExecuteCommand(string id, System.Windows.Input.ICommand bound_cmd)
        {
            CommandId = id;
            m_bound_cmd = bound_cmd;
        }

        //
        // Summary:
        //     Execute implementation
        //
        // Parameters:
        //   parameter:
        //     Command specific parameter
        //
        //   context:
        //     A LcUCIPExecutionContext enum indicating execution context of this command.
        /// <summary>
        /// Execute implementation
        /// </summary>
        /// <param name="parameter">Command specific parameter</param>
        /// <param name="context">Command execution context</param>
        public void Execute(Object parameter, LcUCIPExecutionContext context)
        {            
            // Begin and End are called only when the bound command can run. If Execute throws,
            // EndCommand is still reached.
            if (m_bound_cmd.CanExecute(parameter))
            {
                LcUCIP.BeginCommand(CommandId, context);
                try
                {
                    m_bound_cmd.Execute(parameter);
                }
                finally
                {
                    LcUCIP.EndCommand(CommandId);
                }
            }
        }

        //
        // Summary:
        //     Return true if the command can be execute
        /// <summary>
        /// Return true if the command can be execute
        /// </summary>
        public bool CanExecute(Object parameter)
        {
            return m_bound_cmd.CanExecute(parameter);
        }

        #region ICommand member implements

        /// <summary>
        /// Fixed at construction; the members without setters are never assigned here and stay
        /// null.
        /// </summary>
        public string CommandId { get; }
        public string Category { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; }
        public string StatusBarInfo { get; set; }
        public string Group { get; set; }
        /// <summary>
        /// Evaluated on every read by asking the bound command with a null parameter.
        /// </summary>
        public bool Enabled { get { return CanExecute(null); } }
        public bool Visible { get { return true; } }
        public Object Data { get; }
        public string DisplayText { get; }
        public string HelpFile { get; set; }
        public string HelpID { get; set; }
        public void ShowHelp() { }

        public event OverrideHelpHandler OverrideHelpEvent;
        public bool TryShowHelpForHighlight() { return false; }
        public bool TryShowHelpAtScreenPoint(Point screenPos) { return false; }
        #endregion ICommand member implements
    }
}
