using System;
using System.Drawing;
using System.Windows.Forms;

using PelvoTor.clr;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Physical;


namespace PelvoTor.Gui.Logic
{
    /// <summary>
    /// Base for dialogs with a 'child' element, but where the display and hiding of the
    /// child content is dynamic.  A button is displayed with an arrow showing the
    /// direction for the child content to be brought up or hidden.
    /// </summary>
    public class LogExtendingDialog : LogDialog
    {
        /// <summary>
        /// The symbol that indicates that the extension content should become shown.
        /// </summary>
        private static readonly string ShowExtensionSymbol = " >>";
        /// <summary>
        /// The symbol that indicates that the extension content should become hidden.
        /// </summary>
        private static readonly string HideExtensionSymbol = " <<";

        #region Construction

        /// <summary>
        /// Constructs the dialog.
        /// </summary>
        /// <param name="dlgControls">The main dialog contents.</param>
        /// <param name="buttons">The buttons to display in the dialog.</param>
        /// <param name="title">The title for the dialog.</param>
        /// <param name="uniqueName">A unique name for the dialog.</param>
        public LogExtendingDialog(ILogicalControl dlgControls, DialogButtons buttons,
                                    string title, string uniqueName, IDialogParent parent)
            : base(dlgControls, buttons, title, uniqueName, parent)
        {
            // The dialog stays fixed-size while the extension is hidden; ExtensionVisible turns
            // resizing on when it opens.
            AllowResize = false;
        }

        /// <summary>
        /// Constructs the dialog (with no unique name).
        /// </summary>
        /// <param name="dlgControls">The main dialog contents.</param>
        /// <param name="buttons">The buttons to display in the dialog.</param>
        /// <param name="title">The title for the dialog.</param>
        public LogExtendingDialog(ILogicalControl dlgControls, DialogButtons buttons,
                                    string title, IDialogParent parent)
            : this(dlgControls, buttons, title, string.Empty, parent)
        { }

        public LogExtendingDialog(ILogicalControl dlgControls, DialogButtons buttons,
                                    string title)
            : this(dlgControls, buttons, title, null)
        { }

        protected override void  CreateLayout()
        {
            // Guards ExtensionVisible so the first hide during layout does not record or restore a
            // base size.
            m_init_layout = true;

            // Ensures an extension control exists before the area is laid out.
            SetDefaultExtension();
            ExtensionVisible = false;

            IControlLayout layout = ControlManager.Layout.AddGridPanel();
            layout.LayoutProperties.Dock = DockPosition.Fill;
            IControlLayoutItem child_layout = layout.AddControl(ChildControl);
            // Layout grid: row 0 child across both columns, row 1 button row then ButtonSet on the
            // right, row 2 extension across both columns.
            child_layout.CellProperties = new CellProperties(
                0, 0, 2, 1, AlignH.Stretch, AlignV.Fill, NWDirection.NWDir_Right);

            ButtonRowLayout = layout.AddFlowPanel(LayoutDirection.Horiz);
            ButtonRowLayout.CellProperties = new CellProperties(
                0, 1, 1, 1, AlignH.Stretch, AlignV.Centre, NWDirection.NWDir_Right);
            foreach (ILogicalControl button in ButtonRowControls)
            {
                // ButtonSet gets its own cell, so it is kept out of the flow panel.
                if (button != ButtonSet)
                {
                    IControlLayoutItem button_layout = ButtonRowLayout.AddControl(button);
                    button_layout.LayoutProperties.VerticalAlignment = AlignV.Bottom;
                }
            }
            if (ButtonSet != null)
            {
                IControlLayoutItem m_layout = layout.AddControl(ButtonSet);
                m_layout.CellProperties = new CellProperties(
                    1, 1, 1, 1, AlignH.Right, AlignV.Centre, NWDirection.NWDir_Up);
            }

            IControlLayoutItem extension_layout = layout.AddControl(ExtensionArea);
            extension_layout.CellProperties = new CellProperties(
                0, 2, 2, 1, AlignH.Stretch, AlignV.Fill, NWDirection.NWDir_Down);

            m_init_layout = false;
        }

        #endregion

        #region Controls

        private LogButton m_extension_button;
        /// <summary>
        /// The logical control for the button that controls the display of the
        /// extension control.
        /// </summary>
        private LogButton ExtensionButton
        {
            get
            {
                // Created lazily on first access; reading any button property adds it to the
                // button row.
                if (m_extension_button == null)
                {
                    m_extension_button = new LogButton();
                    m_extension_button.Clicked += OnExtensionButtonClick;
                    // Setting empty text still adds the direction symbol, giving " >>" or " <<".
                    ExtensionButtonText = string.Empty;

                    InsertButtonRowControl(m_extension_button);
                }
                return m_extension_button;
            }
        }
        /// <summary>
        /// Controls the display of the button that is used to bring the extension content in and out.
        /// </summary>
        public bool ExtensionButtonVisible
        {
            get
            {
                return !ExtensionButton.Hidden;
            }
            set
            {
                ExtensionButton.Hidden = !value;
            }
        }

        /// <summary>
        /// Controls the text displayed on the extension button.
        /// </summary>
        /// <remarks>
        /// The text may not be what is set, because a symbol is added showing whether the extension
        /// content will be brought in or out, depending on its current state.
        /// </remarks>
        public string ExtensionButtonText
        {
            get
            {
                // Strips both symbols so the caller gets back the text it set.
                string text = ExtensionButton.Text.Replace(ShowExtensionSymbol, "");
                text = text.Replace(HideExtensionSymbol, "");
                return text;
            }
            set
            {
                ExtensionButton.Text = value + (ExtensionVisible ? HideExtensionSymbol : ShowExtensionSymbol);

                // Layout is refreshed here only outside an open or close, which does its own
                // resize.
                if (IsInitialised && !m_opening_extension) { RefreshLayout(); }
            }
        }

        private bool m_opening_extension;
        private void OnExtensionButtonClick(object sender, EventArgs e)
        {
            ExtensionVisible = !ExtensionVisible;
        }

        private bool m_init_layout;
        /// <summary>
        /// Controls whether or not the extension content is displayed.
        /// </summary>
        public bool ExtensionVisible
        {
            get
            {
                return !ExtensionArea.Hidden;
            }
            set
            {
                // Hidden equal to value means the requested state differs from the current one;
                // otherwise nothing happens.
                if (ExtensionArea.Hidden == value)
                {
                    m_opening_extension = true;
                    if (value)
                    {
                        // Remembers the collapsed size so closing can restore it exactly.
                        if (!m_init_layout) { m_base_size = this.Size; }
                        ExtensionArea.Hidden = !value;
                        AllowResize = true;
                        // Grows by the extension height plus container padding, e.g. 300 + 100 +
                        // 10 gives 410 high.
                        Size = new Size(
                            Size.Width, Size.Height + ExtensionArea.Size.Height + PhysControl.ContainerPadding.Vertical);
                    }
                    else
                    {
                        // Restores the size recorded before opening; skipped during layout, when
                        // no size has been recorded.
                        if (!m_init_layout) { Size = m_base_size; }
                        ExtensionArea.Hidden = !value;
                        AllowResize = false;
                    }
                    // Reassigning the text refreshes the arrow symbol for the new state.
                    ExtensionButtonText = ExtensionButtonText;
                    m_opening_extension = false;
                }
            }
        }

        private Size m_base_size = Size.Empty;

        private LogTextBox m_default_extension;
        /// <summary>
        /// The text for the dialog's default extension text.
        /// </summary>
        /// <remarks>
        /// If an external extension control has been set in the dialog, this
        /// will set this object's instance of the default extension control,
        /// without affecting the external control.  However, if the dialog
        /// reverts to use the default extension, it will be used.
        /// </remarks>
        public string ExtensionText
        {
            get
            {
                return m_default_extension.Text;
            }
            set
            {
                // Installs the default extension only when no extension control is present; an
                // external control stays in place.
                if (m_extension_control == null)
                {
                    SetDefaultExtension();
                }
                m_default_extension.Text = value;
            }
        }

        private LogContainer m_extension_area;
        /// <summary>
        /// The logical container for the extension control.
        /// </summary>
        private LogContainer ExtensionArea
        {
            get
            {
                if (m_extension_area == null)
                {
                    m_extension_area = new LogContainer();
                    ControlManager.AddControl(m_extension_area);
                }
                return m_extension_area;
            }
        }

        private object m_extension_control;
        /// <summary>
        /// Creates the read-only multi-line default text box once and installs it unless another
        /// control is already present.
        /// </summary>
        private void SetDefaultExtension()
        {
            if (m_default_extension == null)
            {
                m_default_extension = new LogTextBox();
                m_default_extension.MultiLine = true;
                m_default_extension.ReadOnly = true;
                m_default_extension.AutoSize = false;
                m_default_extension.Size = new Size(50, 100);
            }

            // A different external control is removed and replaced by the default.
            if (m_extension_control != null &&
                !object.ReferenceEquals(m_extension_control, m_default_extension))
            {
                RemoveExtensionControl();
            }

            if (m_extension_control == null)
            {
                ExtensionArea.AddControl(m_default_extension);
                ExtensionArea.Layout.AddControl(m_default_extension).LayoutProperties.Dock = DockPosition.Fill;
                m_extension_control = m_default_extension;
            }
        }

        /// <summary>
        /// Sets the control that is displayed when the extension is shown.
        /// </summary>
        /// <param name="extension"></param>
        public void SetExtensionControl(Control extension)
        {
            if (extension == null)
            {
                SetDefaultExtension();
                return;
            }
            else if (object.ReferenceEquals(extension, m_extension_control))
            {
                return;
            }

            // Only one extension control is kept in the area at a time.
            RemoveExtensionControl();

            ExtensionArea.AddControl(extension);
            ExtensionArea.Layout.AddControl(extension).LayoutProperties.Dock = DockPosition.Fill;
            m_extension_control = extension;
        }

        /// <summary>
        /// Sets the control that is displayed when the extension is shown.
        /// </summary>
        /// <param name="extension"></param>
        public void SetExtensionControl(LogControl extension)
        {
            if (extension == null)
            {
                SetDefaultExtension();
                return;
            }
            else if (object.ReferenceEquals(extension, m_extension_control))
            {
                return;
            }

            RemoveExtensionControl();

            ExtensionArea.AddControl(extension);
            ExtensionArea.Layout.AddControl(extension).LayoutProperties.Dock = DockPosition.Fill;
            m_extension_control = extension;
        }

        private void RemoveExtensionControl()
        {
            // The stored control may be a Windows Forms control or a logical control, so removal
            // picks the matching overload.
            Control ext_winform = m_extension_control as Control;
            if (ext_winform != null)
            {
                ExtensionArea.RemoveControl(ext_winform);
            }
            else
            {
                ExtensionArea.RemoveControl(m_extension_control as ILogicalControl);
            }
            m_extension_control = null;
        }
        #endregion
    }
}
