/*
 * Shows a dialog holding an icon beside a line of text. Create builds the inner
 * CustomMessageBoxCtrl first and passes it to the private constructor, which hands it to the
 * LogDialog base with the caller's buttons and an empty title. The dialog keeps the same control
 * instance so that its Text and Image properties can forward straight to it.
 */
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Assemble;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Utilities;
using System.Drawing;

namespace PelvoTor.CommonGUI
{
    public class CustomMessageBox : LogDialog
    {
        #region Private data

        /// <summary>
        /// Set once in the constructor to the same control the base dialog displays, so property
        /// changes show up in the open dialog.
        /// </summary>
        private CustomMessageBoxCtrl m_ctrl = null;

        #endregion

        #region Construction

        /// <summary>
        /// The only way to build the dialog, because the constructor is private.
        /// </summary>
        public static CustomMessageBox Create(IDialogParent parent, DialogButtons buttons)
        {
            CustomMessageBoxCtrl ctrl = new CustomMessageBoxCtrl();
            CustomMessageBox cmb = new CustomMessageBox(ctrl, buttons, parent);
            return cmb;
        }

        #endregion
        #region Public data

        public string Text
        {
            get { return m_ctrl.Text; }
            set { m_ctrl.Text = value; }
        }

        public System.Drawing.Image Image
        {
            get { return m_ctrl.Image; }
            set { m_ctrl.Image = value; }
        }

        #endregion
        #region Private Methods

        private CustomMessageBox(CustomMessageBoxCtrl ctrl, DialogButtons buttons, IDialogParent parent) : base(ctrl, buttons, string.Empty, parent)
        {
            m_ctrl = ctrl;
        }

        #endregion
    }

    public class CustomMessageBoxCtrl : LogContainer
    {
        public CustomMessageBoxCtrl()
        {
            // The flow panel is horizontal and the icon is added before the text, so the image
            // sits to the left of the message.
            IControlLayout lay = Layout.AddFlowPanel(LayoutDirection.Horizontal, false);
            lay.AddControl(m_icon);
            // Each child is added both to the flow layout, which positions it, and to this
            // container, which owns it; both calls are made for each control.
            AddControl(m_icon);

            lay.AddControl(m_text);
            AddControl(m_text);
        }

        public string Text
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }

        public System.Drawing.Image Image
        {
            get { return m_icon.Image; }
            set { m_icon.Image = value; }
        }

        private LogImageControl m_icon = new LogImageControl();
        private LogLabel m_text = new LogLabel();
    }
}
