/*
 * Code-behind for the login view. Whenever the password box changes, it copies the box's
 * SecurePassword into the LoginDialogVM found in the DataContext.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Common.LoginDialog
{
    public partial class LoginDialog : UserControl
    {
        public LoginDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless the DataContext is a LoginDialogVM and the sender is a PasswordBox.
        /// </summary>
        private void PasswordChanged(Object sender, RoutedEventArgs e)
        {
            LoginDialogVM vm = DataContext as LoginDialogVM;
            PasswordBox box = sender as PasswordBox;

            if(vm != null && box != null)
            {
                vm.Password = box.SecurePassword;
            }
        }
    }
}
