// Stand-in for Syncfusion.Windows.Shared.DelegateCommand: a command that runs a delegate with the
// command parameter (as 031's option view models make it).
using System;
using System.Windows.Input;

namespace Syncfusion.Windows.Shared
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> m_execute;

        public DelegateCommand(Action<object> execute)
        {
            m_execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_execute(parameter);
        }
    }
}
