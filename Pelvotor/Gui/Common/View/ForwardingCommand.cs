/*
 * Wraps another command and sends both Execute and CanExecute through CommandHelper with a stored
 * sender and target. This lets the wrapped command see the element that triggered it. Each public
 * call passes through a virtual hook, so a subclass can defer or filter the call before the Actual
 * methods do the work.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    internal class ForwardingCommand : Disposing, ICommand
    {
        private readonly ICommand m_command;

        // The sender would be the element that triggered the execution, 
        // since Execute uses the target as the sender it needs to be saved
        public IInputElement Sender { get; set; }
        public IInputElement CommandTarget { get; set; }

        #region Constructor
        public ForwardingCommand(ICommand real_command)
        {
            m_command = real_command;
            // The event accessors forward to the wrapped command, so this subscribes to the
            // wrapped command's notifications. Each notification asks WPF's CommandManager to
            // requery its command sources.
            CanExecuteChanged += InterceptingCommand_CanExecuteChanged;
        }
        #endregion


        #region Overrides

        protected override void DisposeManaged()
        {

            // Undoes the constructor's subscription on the wrapped command, which would otherwise
            // keep a reference to this wrapper.
            CanExecuteChanged -= InterceptingCommand_CanExecuteChanged;
            base.DisposeManaged();
        }

        #endregion

        #region ICommand

        public bool CanExecute(object parameter)
        {
            return OverrideCanExecute(parameter);
        }
        protected virtual bool OverrideCanExecute(object parameter)
        {
            return ActualCanExecute(parameter);
        }
        protected bool ActualCanExecute(object parameter)
        {
            return CommandHelper.CanExecute(Sender, m_command, parameter, CommandTarget);
        }

        private void InterceptingCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        public event EventHandler CanExecuteChanged
        {
            add { m_command.CanExecuteChanged += value; }
            remove { m_command.CanExecuteChanged -= value; }
        }


        public void Execute(object parameter)
        {
            OverrideExecute(parameter);

        }
        protected virtual void OverrideExecute(object parameter)
        {
            ActualExecute(parameter);
        }
        protected void ActualExecute(object parameter)
        {
            CommandHelper.Execute(Sender, m_command, parameter, CommandTarget);
        }

        #endregion

    }
}
