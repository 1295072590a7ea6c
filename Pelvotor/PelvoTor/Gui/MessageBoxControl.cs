/*
 * Builds the body of a message box: a system icon above a text label, placed after a stretching
 * spacer in a left-to-right flow. The constructor maps the requested icon kind to a Win32 stock
 * icon id and loads it through user32 LoadIcon. It then turns the icon into a bitmap for the image
 * control. Text and Image pass straight through to the label and image control, so a hosting
 * dialog can change either later.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;
using Nc = PelvoTor.clr;

namespace PelvoTor.Gui
{
    /// <summary>
    /// A logic control for displaying a message box.
    /// </summary>
    class MessageBoxControl : LogContainer
    {
        #region DLL (unmanaged) methods

        /// <summary>
        /// With a zero instance handle, LoadIcon treats the name argument as the id of a predefined
        /// system icon rather than a resource in this module.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr LoadIcon(IntPtr hInstance, IntPtr lpIconName);

        /// <summary>
        /// These values are passed to LoadIcon as the icon name, wrapped in a pointer.
        /// </summary>
        private enum eWin32MessageBoxIcon : int
        {
            Application = 32512,
            Error = 32513,
            Information = 32516,
            Question = 32514,
            Warning = 32515,
            WinLogo = 32517
        }
        #endregion


        private LogImageControl m_image = new LogImageControl();
        private LogLabel m_text = new LogLabel();


        #region Constructor
        /// <summary>
        /// Create a new message box control with text and icon.
        /// </summary>
        public MessageBoxControl(string message, NWMessageBox.Icon icon)
        {
            Icon icon_image = GetIcon(icon);

            // Converted because the image control holds an Image, not an Icon.
            Image = icon_image.ToBitmap();

            Text = message;

            AddControl(m_image);
            AddControl(m_text);

            IControlLayout layout = Layout.AddFlowPanel(LayoutDirection.LeftToRight);
            layout.LayoutProperties.Dock = DockPosition.Fill;

            IControlLayoutItem item = layout.AddSpacer();
            // The spacer takes any spare width, so the icon-and-text column is pushed to the right
            // of it.
            item.LayoutProperties.Resize = NWDirection.Horizontal;

            IControlLayout second = layout.AddFlowPanel(LayoutDirection.TopToBottom);
            second.AddControl(m_image).LayoutProperties.VerticalAlignment = AlignV.Top;
            second.AddControl(m_text).LayoutProperties.VerticalAlignment = AlignV.Centre;
        }
        #endregion


        #region IMessageBoxLC Members

        public string Text
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }

        public Image Image
        {
            get { return m_image.Image; }
            set { m_image.Image = value; }
        }

        private static Icon GetIcon(NWMessageBox.Icon icon)
        {
            Icon icon_image = null;

            eWin32MessageBoxIcon win32_icon = GetWin32Icon(icon);

            // The integer id is carried in the pointer-sized name argument, as the Win32 API
            // expects for predefined icons.
            IntPtr icon_parameter = new IntPtr((int)win32_icon);

            IntPtr handle = LoadIcon(IntPtr.Zero, icon_parameter);

            // A zero handle means the load failed; the method then returns null.
            if (!handle.Equals(IntPtr.Zero))
            {
                icon_image = Icon.FromHandle(handle);
            }

            return icon_image;
        }

        private static eWin32MessageBoxIcon GetWin32Icon(NWMessageBox.Icon icon)
        {
            switch (icon)
            {
                case NWMessageBox.Icon.Warning:
                    {
                        return eWin32MessageBoxIcon.Warning;
                    }
                case NWMessageBox.Icon.Information:
                    {
                        return eWin32MessageBoxIcon.Information;
                    };
                case NWMessageBox.Icon.Question:
                    {
                        return eWin32MessageBoxIcon.Question;
                    }
                case NWMessageBox.Icon.Error:
                    {
                        return eWin32MessageBoxIcon.Error;
                    }
                // Any icon kind not listed above shows the Information icon.
                default:
                    {
                        // default to something
                        return eWin32MessageBoxIcon.Information;
                    }
            }
        }
        #endregion

    }
}
