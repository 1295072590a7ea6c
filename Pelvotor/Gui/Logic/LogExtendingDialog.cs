/*
 * Builds a dialog whose content area sits above a row of buttons, with an extra panel below that a
 * toggle button shows or hides. CreateLayout first makes sure the panel holds a control, then
 * places the child control, the button-row controls, the button set and the panel in a grid.
 * Opening the panel grows the dialog by the panel height plus padding, and closing it shrinks the
 * dialog back to the size saved before it grew. Resizing is allowed only while the panel is open.
 * The panel holds either a read-only text box, kept for reuse, or one control supplied by the
 * caller, tracked in a single field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Physical;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace Autodesk.Pelvotor.Gui.Logic
{
  public class LogExtendingDialog : LogDialog
  {
    // Constructors

    /// <summary>
    /// Base constructor requiring buttons in a specified order.
    /// </summary>
    public LogExtendingDialog(ILogicalControl dlgControls, DialogButtons buttons, string title, string uniqueName, IDialogParent parent)
      : base(dlgControls, buttons, title, uniqueName, parent)
    {
      // Resizing stays off while the extension is closed; the ExtensionVisible setter turns it on
      // only when the area is shown.
      AllowResize = false;
    }

    public LogExtendingDialog(ILogicalControl dlgControls, DialogButtons buttons, string title, IDialogParent parent)
      : this(dlgControls, buttons, title, string.Empty, parent)
    { }

    public LogExtendingDialog(ILogicalControl dlgControls, DialogButtons buttons, string title)
      : this(dlgControls, buttons, title, null)
    { }

    // Implementation of LogDialog members

    protected override void CreateLayout()
    {
      // Set for the whole of layout creation so ExtensionVisible neither saves nor restores
      // m_base_size; restoring here would apply a size that may still be Size.Empty.
      m_init_layout = true;
      // SetDefaultExtension also replaces any control passed earlier to SetExtensionControl with
      // the default text box.
      SetDefaultExtension(); // Make sure we have a control
      ExtensionVisible = false;

      IControlLayout root = ControlManager.Layout.AddGridPanel();
      root.LayoutProperties.Dock = DockPosition.Fill;

      // Add child
      IControlLayoutItem cl = root.AddControl(ChildControl);
      // By their cell positions, the child spans the top row across both columns, the flow panel
      // and ButtonSet share the next row, and the extension area takes the row after that.
      cl.CellProperties = new CellProperties(0, 0, 2, 1, AlignH.None, AlignV.None, NWDirection.Vertical);

      ButtonRowLayout = root.AddFlowPanel(LayoutDirection.LeftToRight, false);
      ButtonRowLayout.CellProperties = new CellProperties(0, 1, 1, 1, AlignH.None, AlignV.Bottom, NWDirection.Vertical);

      foreach (ILogicalControl control in ButtonRowControls)
      {
        // ButtonSet is skipped here because it gets its own right-aligned cell beside the flow
        // panel.
        if (control != ButtonSet)
        {
          IControlLayoutItem temp = ButtonRowLayout.AddControl(control);
          temp.LayoutProperties.VerticalAlignment = AlignV.Center;
        }
      }

      if (ButtonSet != null)
      {
        IControlLayoutItem ButtonsLayout = root.AddControl(ButtonSet);
        ButtonsLayout.CellProperties = new CellProperties(1, 1, 1, 1, AlignH.Right, AlignV.Bottom, NWDirection.Horizontal);
      }

      IControlLayoutItem extensionLayout = root.AddControl(ExtensionArea);
      extensionLayout.CellProperties = new CellProperties(0, 2, 2, 1, AlignH.None, AlignV.None, NWDirection.Vertical);
      m_init_layout = false;
    }

    // Public access to extension features

    /// <summary>
    /// Exposes the extension's accompanying button.
    /// </summary>
    private LogButton ExtensionButton
    {
      get
      {
        if (m_extension_button == null)
        {
          // The field is assigned before the text is set because the ExtensionButtonText setter
          // reads ExtensionButton again; that nested call finds the field already set and returns
          // it instead of recursing.
          m_extension_button = new LogButton();
          m_extension_button.Clicked += OnExtensionButtonClick;
          // Going through the setter appends the " >>" or " <<" suffix that matches the current
          // state.
          ExtensionButtonText = "";
          InsertButtonRowControl(m_extension_button);
        }
        return m_extension_button;
      }
    }

    /// <summary>
    /// Enable or disable extension button.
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
    /// Adjust the text that appears on the extension expand button.
    /// </summary>
    public string ExtensionButtonText
    {
      get
      {
        // Removes both suffixes wherever they appear, so "Details >>" yields "Details".
        string s = ExtensionButton.Text.Replace(ShowExtensionSymbol, "");
        s = s.Replace(HideExtensionSymbol, "");
        return s;
      }
      set
      {
        // The suffix reflects the state: " >>" while the area is hidden, " <<" while it is shown.
        ExtensionButton.Text = value + ((!ExtensionVisible) ? ShowExtensionSymbol : HideExtensionSymbol);
        // Refresh is skipped before initialisation and while ExtensionVisible is toggling, because
        // that setter rewrites the text in the middle of its own change.
        if (IsInitialised && !m_opening_extension)
        {
          RefreshLayout();
        }
      }
    }

    private void OnExtensionButtonClick(object sender, EventArgs e)
    {
      ExtensionVisible = !ExtensionVisible;
    }

    /// <summary>
    /// Get or set if the extension area is displayed.
    /// </summary>
    public bool ExtensionVisible
    {
      get
      {
        return !ExtensionArea.Hidden;
      }
      set
      {
        // Hidden equals value exactly when the requested state differs from the current one, so
        // setting the same state again does nothing.
        if (ExtensionArea.Hidden == value)
        {
          m_opening_extension = true;
          if (value)
          {
            // The base size is saved only outside layout creation, so a later hide returns to the
            // size the dialog had just before it grew.
            if (!m_init_layout)
            {
              m_base_size = Size;
            }
            ExtensionArea.Hidden = !value;
            AllowResize = true;
            // For example, a 400x300 dialog with a 100-high area and 10 of vertical padding
            // becomes 400x410, and hiding restores 400x300.
            Size = new Size(Size.Width, Size.Height + ExtensionArea.Size.Height + PhysControl.ContainerPadding.Vertical); // Enlarge dialog
          }
          else
          {
            if (!m_init_layout)
            {
              // Skipped during layout, when m_base_size may still be Size.Empty.
              Size = m_base_size; // Shrink back
            }
            ExtensionArea.Hidden = !value;
            AllowResize = false;
          }
          ExtensionButtonText = ExtensionButtonText; // Force updating of symbol;
          m_opening_extension = false;
        }
      }
    }

    /// <summary>
    /// Get or set the text displayed in the extension area.
    /// </summary>
    public string ExtensionText
    {
      get
      {
        return m_default_extension.Text;
      }
      set
      {
        // A custom control replaces the text box, so setting text first swaps the default box back
        // in.
        if (m_extension_control != m_default_extension)
        {
          SetDefaultExtension();
        }
        m_default_extension.Text = value;
      }
    }

    LogContainer ExtensionArea
    {
      get
      {
        // Created and registered with the control manager on first use; layout, visibility and the
        // extension setters all reach the area through this property.
        if (m_extension_area == null)
        {
          m_extension_area = new LogContainer();
          ControlManager.AddControl(m_extension_area);
        }
        return m_extension_area;
      }
    }

    /// <summary>
    /// Creates the read-only multi-line text box once and reuses it, removes any other control from
    /// the area, then docks the box to fill it. Nothing changes if the box is already installed.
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

      if (m_extension_control != null && m_extension_control != m_default_extension)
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
    /// Sets the custom extension control.
    /// </summary>
    /// <param name="extension">if set to <c>null</c> the default control will be used</param>
    public void SetExtensionControl(Control extension)
    {
      // A null argument falls back to the default text box, and passing the control already
      // installed does nothing.
      if (extension == null)
      {
        SetDefaultExtension();
        return;
      }
      else if (extension == m_extension_control)
      {
        return;
      }

      RemoveExtensionControl();
      ExtensionArea.AddControl(extension);
      ExtensionArea.Layout.AddControl(extension).LayoutProperties.Dock = DockPosition.Fill;
      m_extension_control = extension;
    }

    /// <summary>
    /// Sets the custom extension control.
    /// </summary>
    /// <param name="extension">if set to <c>null</c> the default control will be used</param>
    public void SetExtensionControl(LogControl extension)
    {
      // Same flow as the Control overload, for logical controls.
      if (extension == null)
      {
        SetDefaultExtension();
        return;
      }
      else if (extension == m_extension_control)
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
      // The slot holds either a WinForms Control or a logical control, so the RemoveControl
      // overload is chosen by runtime type.
      if (m_extension_control is Control control)
      {
        ExtensionArea.RemoveControl(control);
      }
      else
      {
        ExtensionArea.RemoveControl(m_extension_control as ILogicalControl);
      }
      m_extension_control = null;
    }

    private static readonly string ShowExtensionSymbol = " >>";
    private static readonly string HideExtensionSymbol = " <<";

    private LogButton m_extension_button;
    private LogContainer m_extension_area;
    /// <summary>
    /// Holds a Control, a LogControl or the default text box. It is null before the first install
    /// and between a removal and the next install.
    /// </summary>
    private object m_extension_control;
    private LogTextBox m_default_extension;
    /// <summary>
    /// True while ExtensionVisible toggles, so that ExtensionButtonText does not refresh layout
    /// mid-change.
    /// </summary>
    private bool m_opening_extension;
    private bool m_init_layout;
    /// <summary>
    /// Dialog size from before the extension was last opened; it stays Size.Empty until the first
    /// open outside layout creation.
    /// </summary>
    private Size m_base_size = Size.Empty;
  }
}
