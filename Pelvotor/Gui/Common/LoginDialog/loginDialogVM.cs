/*
 * Holds the username and password typed into a login dialog and hands them out as a
 * LoginInformation only once the dialog has been accepted. LoginDialogVM keeps both values in
 * fields. OnDialogShowing and OnDialogCancelled clear them and mark the login invalid, while
 * OnDialogAccepted marks it valid and raises LoginAccepted. LoginInfo then wraps the current
 * username together with the same SecureString instance the view model holds. ShowDialog builds a
 * modal window around a given view model, sets its title and help ID, and returns the window's
 * result.
 */
using System;
using System.Security;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Gui.Common.LoginDialog
{
    public class LoginInformation : IDisposable
    {
        #region Construction
        public LoginInformation(string username, SecureString password)
        {
            Username = username;
            Password = password;
        }
        
        /// <summary>
        /// Only the password needs releasing, and a null password is skipped. The SecureString may
        /// be the same instance the producing view model still references, so disposing here also
        /// disposes that one.
        /// </summary>
        public void Dispose()
        {
            if(Password != null)
            {
                Password.Dispose();
            }
            
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Public Properties
        public string Username { get; private set; }
        public SecureString Password { get; private set; }
        #endregion
    }

    public class LoginDialogVM : BaseVM,
                                 IModalAcceptCancelVM
    {
        #region Construction
            
        /// <summary>
        /// The two CIP strings are stored as given and exposed unchanged through AcceptButtonCIP
        /// and CancelButtonCIP. The login starts invalid, so LoginInfo is null until the dialog is
        /// accepted.
        /// </summary>
        public LoginDialogVM(string accept_cip, string cancel_cip)
            : base("LoginDialogVM")
        {
            m_valid = false;
            m_accept_button_cip = accept_cip;
            m_cancel_button_cip = cancel_cip; 
        }

        protected override void DisposeManagedChecks()
        {
            base.DisposeManagedChecks();
        }
        #endregion

        #region Public Properties
        
        public string Username
        {
            get
            {
                return m_username;
            }
            set
            {
                if(m_username != value)
                {
                    m_username = value;
                }
            }
        }

        public SecureString Password
        {
            get
            {
                return m_password;
            }

            set
            {
                // Assigning the instance already held skips the read-only step. Any other instance
                // is made read-only, so later attempts to modify it through this reference are
                // refused.
                if(m_password != value)
                {
                    m_password = value;
                    m_password.MakeReadOnly();
                }
            }
        }

        /// <summary>
        /// Each read while valid builds a new wrapper, but every wrapper shares one SecureString.
        /// For example, after OnDialogShowing then OnDialogAccepted, two reads give two
        /// LoginInformation objects, and disposing either one disposes the password for both.
        /// </summary>
        public LoginInformation LoginInfo
        {
            get
            {
                if(m_valid)
                {
                    return new LoginInformation(m_username, m_password);
                }
                else
                {
                    return null;
                }
            }
        }

        public string AcceptButtonCIP
        {
            get
            {
                return m_accept_button_cip;
            }
        }

        public string CancelButtonCIP
        {
            get
            {
                return m_cancel_button_cip;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The caller's view model is both the window's controller and its content. The nullable
        /// result is the window's own ShowDialog outcome.
        /// </summary>
        public static bool? ShowDialog(LoginDialogVM myVM, string title, string helpID, bool size_to_content)
        {
            ModalDialogBase dlg_window = ModalDialogHost.MakeModalDialogForWinForms(myVM, size_to_content, false);
            dlg_window.Content = myVM;
            dlg_window.Title = title;
            Help.SetID(dlg_window, helpID);

            return dlg_window.ShowDialog();
        }
        
        #endregion
        
        #region Events

        public event EventHandler<System.EventArgs> DialogShowing;
        protected virtual void OnDialogShowing()
        {
            if(DialogShowing != null)
            {
                DialogShowing(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler<System.EventArgs> LoginAccepted;
        protected virtual void OnLoginAccepted()
        {
            if(LoginAccepted != null)
            {
                LoginAccepted(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler<System.EventArgs> LoginCancelled;
        protected virtual void OnLoginCancelled()
        {
            if(LoginCancelled != null)
            {
                LoginCancelled(this, System.EventArgs.Empty);
            }
        }
        #endregion

        #region ModalDialog
        /// <summary>
        /// Clears values left over from an earlier showing so that a reopened dialog cannot report
        /// stale credentials before it is accepted.
        /// </summary>
        public void OnDialogShowing(object param)
        {
            m_valid = false;
            m_username = null;
            m_password = null;
            
            OnDialogShowing();
        }

        /// <summary>
        /// Keeps whatever username and password were entered and only flips the valid flag, so
        /// LoginInfo starts returning them.
        /// </summary>
        public void OnDialogAccepted(object param)
        {
            m_valid = true;
            OnLoginAccepted();
        }

        /// <summary>
        /// Drops the entered values as well as clearing the flag, so after a cancel LoginInfo
        /// returns null and no password reference is kept.
        /// </summary>
        public void OnDialogCancelled(object param)
        {
            m_valid = false;
            m_username = null;
            m_password = null;
            OnLoginCancelled();
        }

        /// <summary>
        /// Accepting is never disabled here, so an empty username or password can still be
        /// accepted.
        /// </summary>
        public bool IsAcceptingEnabled(object param)
        {
            return true;
        }

        public event EventHandler<EventArgs> IsAcceptingEnabledChanged;

        protected virtual void OnIsAcceptingEnabledChanged()
        {
            if(IsAcceptingEnabledChanged != null)
            {
                IsAcceptingEnabledChanged(this, EventArgs.Empty);
            }
        }

        #endregion
        
        string m_username;
        SecureString m_password;
        bool m_valid;
        string m_accept_button_cip;
        string m_cancel_button_cip;
    } // class
} // Namespace
