using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// UI control behind the Login button, which requests a login to the P6 webservice
    /// </summary>
    public partial class LoginDialog : Form, IHelp
    {
        /// <summary>
        /// Set by every port change, including changes made in code, because ValueChanged fires for
        /// those too. Once set, toggling SSL no longer moves the port.
        /// </summary>
        private bool m_hasPortChanged = false;
        private const int DefaultSSLPort = 443;
        private const int DefaultWebPort = 8080;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identificationString">
        /// The string identifying this project, used to pre-fill the Login dialog with the server details used last time
        /// login was successful.
        /// </param>
        public LoginDialog(string identificationString)
        {
            InitializeComponent();
            ProjectProviderPrimaveraP6.Provider.LocaliseControl(this);

            Padding = new Padding(0, 3, 6, 3);
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            if (identificationString != null)
            {
                // Field 0 must equal IdentificationStart. Field 1 is the server, field 2 the port
                // and field 3 the SSL flag ("True"/"false" in any case).
                string[] idcomponents = identificationString.Split(':');
                int port;
                bool useSsl;

                // If any check fails, the designer defaults stay: port 8080 with SSL off.
                if (idcomponents.Length >= 6 && idcomponents[0] == ProjectPrimaveraP6.IdentificationStart
                    && int.TryParse(idcomponents[2], out port) && bool.TryParse(idcomponents[3], out useSsl))
                {
                    m_tbServer.Text = idcomponents[1];
                    // Must come before the SSL flag. A stored port other than 8080 raises
                    // ValueChanged and sets m_hasPortChanged, so checking SSL below keeps it. A
                    // stored 8080 raises no event, so restoring SSL on moves the port to 443. A
                    // port outside 1..65535 throws here.
                    m_spinPort.Value = port;
                    m_chkSSL.Checked = useSsl;
                }
            }
        }

        /// <summary>
        /// Login and Cancel both route here. The result comes from each button's DialogResult, and
        /// Close only ends the dialog.
        /// </summary>
        private void ButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Valid only when the dialog was closed with DialogResult.OK
        /// </summary>
        public string Username
        {
            get { return m_tbUsername.Text; }
        }

        /// <summary>
        /// Valid only when the dialog was closed with DialogResult.OK
        /// </summary>
        public string Password
        {
            get { return m_tbPassword.Text; }
        }

        /// <summary>
        /// Valid only when the dialog was closed with DialogResult.OK
        /// </summary>
        public string ServerAddress
        {
            get { return m_tbServer.Text; }
        }

        /// <summary>
        /// Valid only when the dialog was closed with DialogResult.OK
        /// </summary>
        public int ServerPort
        {
            get { return (int)m_spinPort.Value; }
        }

        /// <summary>
        /// Valid only when the dialog was closed with DialogResult.OK
        /// </summary>
        public bool UseSLL
        {
            get { return m_chkSSL.Checked; }
        }

        /// <summary>
        /// Implements behaviour for enabling/disabling the Login button.
        /// </summary>
        private void EssentialFieldTextChanged(object sender, EventArgs e)
        {
            // The port is not tested because the spin box always holds a value in 1..65535.
            m_btnLogin.Enabled = (m_tbUsername.Text.Length > 0) && (m_tbPassword.Text.Length > 0) && (m_tbServer.Text.Length > 0);
        }

        /// <summary>
        /// Records that the port value has been changed.
        /// </summary>
        private void PortValueChanged(object sender, EventArgs e)
        {
            m_hasPortChanged = true;
        }

        /// <summary>
        /// Only act on this if the user has not yet made a manual change to the port, in which case it is a suggestion
        /// but must not become an override.
        /// If the port has not been altered, then SSL changes are a suggestion to the user about which port value to use
        /// web port 8080 and standard HTTPS 443
        /// </summary>
        private void SSLCheckedChanged(object sender, EventArgs e)
        {
            if (!m_hasPortChanged)
            {
                // For example, ticking SSL moves 8080 to 443, and unticking it moves the port back
                // to 8080.
                m_spinPort.Value = m_chkSSL.Checked ? DefaultSSLPort : DefaultWebPort;
                // Setting Value above raises PortValueChanged, which sets the flag. Clearing it
                // again keeps the change a suggestion rather than a manual edit.
                m_hasPortChanged = false;
            }
        }

        /// <summary>
        /// IHelp implementation which navigates to the help page for this dialog from within the pelvotor help file.
        /// </summary>
        private void HelpClicked(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Override the double-F1 behaviour which would open the entire help file - just show this dialog instead
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// IHelp implementation
        /// </summary>
        public string HelpFile
        {
            get { return NWHelp.DefaultHelpFile; }
            set { }
        }

        /// <summary>
        /// IHelp implementation
        /// </summary>
        public string HelpID
        {
            get { return "dlg_P6_WEBSERVICES_LOGIN"; }
            set { }
        }

        /// <summary>
        /// The actual implementation of HelpClicked() and OnHelpRequested(), a standard way of providing context sensitive help
        /// for the Timeliner API, either via the button here in this dialog, or using the F1 key.
        /// </summary>
        public event OverrideHelpHandler OverrideHelpEvent;
        /// <summary>
        /// IHelp implementation
        /// </summary>
        public void ShowHelp()
        {
            if (NWHelp.IgnoreHelpRequest)
            {
                return;
            }

            OverrideHelpArgs args = new OverrideHelpArgs();

            // A handler can claim the request by setting Handled. Otherwise the default help page
            // for HelpID opens.
            if (OverrideHelpEvent != null)
            {
                OverrideHelpEvent(this, args);
            }

            if (!args.Handled)
            {
                NWHelp.ShowHelp(this);
            }
        }

        /// <summary>
        /// IHelp implementation
        /// </summary>
        public bool TryShowHelpAtScreenPoint(System.Drawing.Point screenPos)
        {
            return false;
        }

        /// <summary>
        /// IHelp implementation
        /// </summary>
        public bool TryShowHelpForHighlight()
        {
            return false;
        }
    }
}
