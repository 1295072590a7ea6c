/*
 * Code-behind for a selection dialog where double-clicking the list does the same as pressing the
 * OK button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Interaction logic for WorkbookItemSelectionDialog.xaml
    /// </summary>
    public partial class WorkbookItemSelectionDialog : UserControl
    {
        public WorkbookItemSelectionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The OK button's command runs with the button's parameter, but only when CanExecute
        /// allows it, so a double-click does nothing whenever OK is disabled.
        /// </summary>
        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (m_ok_button.Command.CanExecute(m_ok_button.CommandParameter))
            {
                m_ok_button.Command.Execute(m_ok_button.CommandParameter);
            }
        }
    }
}
