using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using System.Drawing;
using System.Linq;

namespace Autodesk.Pelvotor.Gui
{
	/// <summary>
	/// A class for creating modal dialogs that contains a main message and a detailed one.
	/// </summary>
	internal class NWExtendingMessageBox : LogExtendingDialog
	{
        #region Constructors
        private NWExtendingMessageBox(MessageBoxControl ctrl, string caption, DialogButtons buttons, IDialogParent parent)
            : base(ctrl, buttons, caption, parent)
        {
            m_message_ctrl = ctrl;

			// The details button text comes from the resource table by key, not from a literal.
			ExtensionButtonText = Application.Resources.GetStringSafe("GenericGUI_MessageBox_DetailsButton");
        }        
        #endregion Constructors

        #region Methods
        /// <summary>
        /// The constructor is private so the message control is always built here with its icon
        /// before the dialog receives it.
        /// </summary>
        public static NWExtendingMessageBox Create(string message, string caption, DialogButtons buttons,
            NWMessageBox.Icon icon, IDialogParent parent)
        {
			var message_ctrl = new MessageBoxControl(message, icon);
			var message_box = new NWExtendingMessageBox(message_ctrl, caption, buttons, parent);
			return message_box;
        }        
        #endregion Methods

        #region Properties
        /// <summary>
        /// Gets/Sets the extra details text.
        /// </summary>
		public string ExtraDetails
		{
			// Forwards to the dialog's extension text shown when the details area is expanded.
			get { return ExtensionText; }
			set { ExtensionText = value; }
		}

        /// <summary>
        /// Gets/Sets the message box icon.
        /// </summary>
		public Image MessageBoxIcon
		{
			get { return m_message_ctrl.Image; }
			set { m_message_ctrl.Image = value; }
		}        
        #endregion Properties

		private MessageBoxControl m_message_ctrl;
	}

    /// <summary>
    /// A control containing an icon, a text, and a container layout to manipulate them in it.
    /// </summary>
	internal class MessageBoxControl : LogContainer
	{
		#region Constructors
		public MessageBoxControl(string message, NWMessageBox.Icon icon)
        {
            // A null result when the system icon fails to load would make the following ToBitmap
            // call throw.
            Icon ico = GetIcon( icon );
			// Stores a bitmap copy so the image does not depend on the loaded icon handle.
			Image = ico.ToBitmap();
			Text = message;

			// The controls are added to the container before the layout so the layout can place
			// them.
			AddControl(m_image);
			AddControl(m_text);

			var row_layout = Layout.AddFlowPanel(LayoutDirection.LeftToRight, false);
			row_layout.LayoutProperties.Dock = DockPosition.Fill;

			// The spacer stretches horizontally and takes up spare width in the row beside the
			// icon and text column.
			IControlLayoutItem spacer = row_layout.AddSpacer();
			spacer.LayoutProperties.Resize = NWDirection.Horizontal;

			var message_layout = row_layout.AddFlowPanel(LayoutDirection.TopDown, false);
			// The icon stays at the top while the text is centred vertically in its own cell.
			message_layout.AddControl(m_image).LayoutProperties.VerticalAlignment = AlignV.Top;
			message_layout.AddControl(m_text).LayoutProperties.VerticalAlignment = AlignV.Center;
		}
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets/Sets the message text.
        /// </summary>
		public string Text
		{
			get { return m_text.Text; }
			set { m_text.Text = value; }
		}

        /// <summary>
        /// Gets/Sets the message box icon.
        /// </summary>
		public Image Image
		{
			get { return m_image.Image; }
			set { m_image.Image = value; }
		}        
        #endregion Properties

        #region Methods
        /// <summary>
        /// Gets a matching icon loaded from an instance of the 'User32.dll'.
        /// </summary>
		private static Icon GetIcon( NWMessageBox.Icon icon )
        {
            Icon ico = null;

            eWin32MessageBoxIcon win32_icon = GetWin32Icon(icon);

            // A zero instance handle loads the predefined system icons, selected by the ids in
            // eWin32MessageBoxIcon.
            System.IntPtr handle = Autodesk.Pelvotor.Gui.Interface.
                Native.User32.LoadIcon(System.IntPtr.Zero, (int)win32_icon);

			if (!handle.Equals(System.IntPtr.Zero))
            {
                ico = Icon.FromHandle(handle);
            }
            
            return ico;
        }

        /// <summary>
        /// Converts a NWMessageBox icon to a matching Win32 icon.
        /// </summary>
		private static eWin32MessageBoxIcon GetWin32Icon( NWMessageBox.Icon icon )
		{
            // Any unlisted icon value falls back to the Information icon instead of failing.
            switch (icon)
            {
                case NWMessageBox.Icon.Warning:
                    return eWin32MessageBoxIcon.Warning;

                case NWMessageBox.Icon.Information:
                    return eWin32MessageBoxIcon.Information;

                case NWMessageBox.Icon.Question:
                    return eWin32MessageBoxIcon.Question;

                case NWMessageBox.Icon.Error:
                    return eWin32MessageBoxIcon.Error;

                default:
                    return eWin32MessageBoxIcon.Information;
            }
		}
        #endregion Methods

        /// <summary>
        /// Win32 system icon identifiers.
        /// </summary>
        private enum eWin32MessageBoxIcon : int
        {
            /// <summary>
            /// These values are passed straight to LoadIcon, so they must stay equal to the system
            /// icon ids.
            /// </summary>
            Application = 32512,
            Error = 32513,
            Information = 32516,
            Question = 32514,
            Warning = 32515,
            WinLogo = 32517,
        }

		/// <summary>
		/// Created with the field initializer so both controls exist before the constructor adds
		/// and lays them out.
		/// </summary>
		private LogImageControl m_image = new LogImageControl();
		private LogLabel m_text = new LogLabel();
    }
}
