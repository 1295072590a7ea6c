using System;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Command
{
    #region delegates
    /// <summary>
    /// This is a standerlized calling for a command execution delegate
    /// </summary>
    /// <param name="cmd">The calling command</param>
    public delegate void CommandExecuteHandler   (Command cmd);
    /// <summary>
    /// The command can exectue when delegate
    /// </summary>
    /// <param name="cmd">The calling command</param>
    public delegate void CommandCanExecuteHandler(Command cmd);
    #endregion

    /// <summary>
    /// The IGUICommand extension.  For each general command, you must implement this
    /// </summary>
    public class Command : BaseCommand, ICommand
    {
        private CommandExecuteHandler    m_execute_handler;
        private CommandCanExecuteHandler m_can_execute_handler;

        ////////////////////////////////////////////////////////////////////////
        // Methods
        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        public Command(string id) : base(id)
        {
        }
        /// <summary>
        /// Executes the command - called by the framework when the user selects
        /// the menu item or toolbar button corresponding to this command.
        /// </summary>
        /// <param name="parameter">Not used (no parameterization on this type of command)</param>
        public void Execute(object parameter)
        {
            // The parameter is ignored and null is passed on, because this command type takes no
            // parameters.
            this.ExecuteCommand(null);
        }
        /// <summary>
        /// IGUICommand implementation - called by the framework when the
        /// command is initialized - enables the pelvotor to install a command
        /// </summary>
        /// <param name="parameter">Not used (no parameterization on this type of command)</param>
        /// <param name="toggledOn">Indicate wheather this command toggles between true and false</param>
        /// <returns></returns>
        public bool CanExecute(object parameter, out bool toggledOn)
        {
            // The update runs before On is read, so a can execute handler that changes On reports
            // the new toggle state.
            bool exec = CanExecuteCommand();

            toggledOn = this.On;

            return exec;
        } //*EndDef - CanExecute
        ////////////////////////////////////////////////////////////////////////
        // Properties
        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Indicate wheather this command toggles between true and false
        /// </summary>
        public bool          Toggles         { get; set; }
        /// <summary>
        /// Return states of current command - (toggled on) or not
        /// </summary>
        public bool          On              { get; set; }
        /// <summary>
        /// Hold command's shortcuts to activate the command;
        /// </summary>
        public NWShortcut    Shortcut        { get; set; }
        /// <summary>
        /// Representation of a command in a button; It's the icon path.
        /// </summary>
        public string        Icon            { get; set; }
        /// <summary>
        /// The accelerator character of the command, replacing spaces
        /// </summary>
        public char          Accelerator     { get; set; }
        /// <summary>
        /// The calling OnExecuteHandler[CommandExecuteHandler]
        /// </summary>
        public override Delegate ExecuteHandler
        {
            get { return m_execute_handler; }
            // The as cast turns a delegate of any other type into null without an exception, which
            // leaves the command with no execute handler.
            set {  m_execute_handler = value as CommandExecuteHandler; }
        }
        /// <summary>
        /// The calling OnCommandCanExecute[CommandCanExecuteHandler]
        /// </summary>
        public override Delegate CanExecuteHandler
        {
            get { return m_can_execute_handler; }
            // The same cast rule applies here, so a handler of the wrong delegate type is dropped
            // silently and updates report false.
            set { m_can_execute_handler = value as CommandCanExecuteHandler; }
        }
        /// <summary>
        /// This is a virtual method for ExecuteCommand extends
        /// </summary>
        /// <param name="e">Not used (no parameterization on this type of command)</param>
        /// <returns></returns>
        protected override bool DoCmd(EventArgs e)
        {
            // With no handler, nothing runs and false is returned, so the caller can tell that
            // nothing was executed.
            if (m_execute_handler != null)
            {
                // The handler receives this command, which lets one handler serve several commands
                // and read or change their state.
                m_execute_handler(this);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Updates the command - called by the framework when the command status
        /// may need to change
        /// </summary>
        /// <returns></returns>
        protected override bool DoUpdate()
        {
            // The can execute handler returns nothing and can only change this command's state, so
            // true here means only that the handler ran.
            if (m_can_execute_handler != null)
            {
                m_can_execute_handler(this);
                return true;
            }
            return false;
        }
    }//*EndDef - Command
}//*EndDef - Autodesk.Pelvotor.Gui.Command
