using System.Windows.Forms;
using System.Drawing;

using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui
{
    class NWExtendingMessageBox : LogExtendingDialog
    {
        #region Class methods
        public static NWExtendingMessageBox Create
        (
        string message, string caption, DialogButtons buttons, NWMessageBox.Icon icon, IDialogParent parent
        )
        {
            // The message control is built first because the dialog base constructor takes it as
            // content.
            MessageBoxControl message_control = new MessageBoxControl(message, icon);

            NWExtendingMessageBox dlg = new NWExtendingMessageBox(message_control, caption, buttons, parent);

            return dlg;
        }
        #endregion


        private MessageBoxControl m_message_ctrl;


        #region Constructor - private
        /// <summary>
        /// Create a message box dialog. Use Create instead of calling this ctor directly.
        /// </summary>
        private NWExtendingMessageBox(MessageBoxControl ctrl, string caption, DialogButtons buttons, IDialogParent parent)
            : base(ctrl, buttons, caption, parent)
        {
            m_message_ctrl = ctrl;

            // Button label comes from the resource table so it is localised.
            ExtensionButtonText = NWString.GetResString("GenericGUI_MessageBox_DetailsButton");
        }
        #endregion


        /// <summary>
        /// Get/Set the extra details of the dialog.
        /// If there are no extra details, the disclosure button will
        /// not be displayed.
        /// </summary>
        public string ExtraDetails
        {
            get { return ExtensionText; }
            set
            {
                // Per the base dialog, an empty text hides the details button.
                ExtensionText = value;
            }
        }

        /// <summary>
        /// Get or set the icon to show.
        /// </summary>
        public Image MessageBoxIcon
        {
            get { return m_message_ctrl.Image; }
            set { m_message_ctrl.Image = value; }
        }
    }
}
