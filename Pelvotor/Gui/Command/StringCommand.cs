using System;

namespace Autodesk.Pelvotor.Gui.Command
{



    //
    // Summary:
    //     Execute string-like event arguments
    /// <summary>
    /// Execute string-like event arguments
    /// </summary>
    public class StringCommandEventArgs : EventArgs
    {
        //
        // Summary:
        //     Construct StringCommandEventArgs
        /// <summary>
        /// Construct StringCommandEventArgs
        /// </summary>
        public StringCommandEventArgs()
        {
        }

        //
        // Summary:
        //     Construct StringCommandEventArgs
        //
        // Parameters:
        //   new_txt:
        //     string value of this argument
        /// <summary>
        /// Construct StringCommandEventArgs
        /// </summary>
        /// <param name="new_txt">String value of argument</param>
        public StringCommandEventArgs(string new_txt)
        {
            NewValue = new_txt;
        }

        //
        // Summary:
        //     String value of this argument
        /// <summary>
        /// String value of this argument
        /// </summary>
        public string NewValue { get; set; }
    }

    //
    // Summary:
    //     String command class
    /// <summary>
    /// StringCommand class
    /// </summary>
    public class StringCommand : BaseCommand, Autodesk.Pelvotor.Gui.Interface.IStringCommand, Autodesk.Pelvotor.Gui.Interface.IBaseCommand, Autodesk.Pelvotor.Gui.Interface.IHelp
    {
        private StringCommandExecuteHandler m_execute_handler;
        private StringCommandCanExecuteHandler m_can_execute_handler;

        //
        // Summary:
        //     Construct StringCommand
        //
        // Parameters:
        //   id:
        //     Command Id
        /// <summary>
        /// Construct StringCommand
        /// </summary>
        /// <param name="id">Command Id</param>
        internal StringCommand(string id) : base(id)
        {
        }


        //
        // Summary:
        //     String value of this command
        /// <summary>
        /// String value of this string command
        /// </summary>
        /// <summary>
        /// String value of this command
        /// </summary>
        public string Value { get; set; }

        //
        // Summary:
        //     Execute command
        //
        // Parameters:
        //   parameter:
        //     Execution parameter, special usage dependent on command type.
        //
        //   value:
        //     String value of this command
        //
        //   context:
        //     A LcUCIPExecutionContext enum indicating execution context of this command.
        public void Execute(object parameter, string value, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext context)
        {
            // The value goes to the handler through the event args; the Value property is not
            // changed here.
            ExecuteCommand(new StringCommandEventArgs(value), context);
        }

        //
        // Summary:
        //     Check if the command can be execute
        //
        // Parameters:
        //   parameter:
        //     Execution parameter, special usage dependent on command type.
        //
        //   value:
        //     String value this command
        //
        //   configId:
        //     Update config Id, not used in this version of code.
        public bool CanExecute(object parameter, out string value, out int configId)
        {
            // The handler runs before Value and ConfigId are read, so values it sets are the ones
            // returned.
            bool bResultCanExecute = CanExecuteCommand();
            value = Value;
            configId = ConfigId;
            return bResultCanExecute;
        }

        //
        // Summary:
        //     Command execute handler
        /// <summary>
        /// Command execute event handler
        /// </summary>
        /// <summary>
        /// Command execute handler
        /// </summary>
        public override Delegate ExecuteHandler
        {
            get
            {
                return m_execute_handler;
            }
            set
            {
                // A delegate of another type is stored as null, so DoCmd then returns false.
                m_execute_handler = value as StringCommandExecuteHandler;
            }
        }





        //
        // Summary:
        //     CanExecute handler
        /// <summary>
        /// Command CanExecute event handler
        /// </summary>
        /// <summary>
        /// CanExecute handler
        /// </summary>
        public override Delegate CanExecuteHandler
        {
            get
            {
                return m_can_execute_handler;
            }
            set
            {
                m_can_execute_handler = value as StringCommandCanExecuteHandler;
            }
        }

        protected override bool DoCmd(EventArgs e)
        {
            // Execute Click handler
            if (m_execute_handler != null)
            {
                // Assumes e is a StringCommandEventArgs, as Execute always supplies; other
                // argument types throw an InvalidCastException.
                m_execute_handler(this, (StringCommandEventArgs)e);
                return true;
            }

            return false;
        }
        protected override bool DoUpdate()
        {
            if (m_can_execute_handler != null)
            {
                // The handler is expected to update Value and state on the command itself;
                // returning true only reports that it ran.
                m_can_execute_handler(this);
                return true;
            }

            return false;
        }
    }
}
