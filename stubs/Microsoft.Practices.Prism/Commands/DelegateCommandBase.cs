// Stand-in for Prism 4's Microsoft.Practices.Prism.Commands.DelegateCommandBase: an ICommand that
// hands Execute/CanExecute to delegates and raises CanExecuteChanged on request.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly Action<object> m_execute;
        private readonly Func<object, bool> m_can_execute;

        protected DelegateCommandBase(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
        {
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
            m_execute = executeMethod;
            m_can_execute = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>Tells the bound controls to ask CanExecute again.</summary>
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void Execute(object parameter)
        {
            m_execute(parameter);
        }

        /// <summary>Without a can-execute delegate the command can always execute.</summary>
        protected bool CanExecute(object parameter)
        {
            return m_can_execute == null || m_can_execute(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(parameter);
        }
    }
}
