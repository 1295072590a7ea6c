/*
 * Password-entry dialog on OKCancelDialog: the constructor focuses the password box after
 * InitializeComponent, and the typed password is exposed only as a SecureString.
 */
using System.Security;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public partial class PasswordDialog : OKCancelDialog
    {
        public PasswordDialog()
        {
            this.InitializeComponent();
            this.u_PasswordBox.Focus();
        }

        public SecureString SecurePassword
        {
            get
            {
                return this.u_PasswordBox.SecurePassword;
            }
        }
    }
}
