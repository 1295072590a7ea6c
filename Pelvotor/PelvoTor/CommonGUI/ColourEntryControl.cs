/*
 * Wraps a colour button docked left in the entry's layout. It reports changes through
 * NotifyChanged only for colours the user picks; setting Value holds m_refreshing so that its own
 * assignment goes unreported.
 */
using System;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;
namespace PelvoTor.CommonGUI {
  public class ColourEntryControl : BarEntryControl {
    public System.Drawing.Color Value {
      get {
        return m_control.SelectedColor;
      }
      set {
        m_refreshing = true;
        m_control.SelectedColor = value;
        m_refreshing = false;
      }
    }
    public ColourEntryControl() {
      InternalSpacing = false;
      m_control = new PelvoTor.Gui.Logic.LogColorButton();
      AddControl(m_control);
      var control_item = Layout.AddControl(m_control);
      control_item.LayoutProperties.Dock = Gui.Interface.DockPosition.LEFT;
      m_control.SelectedColorChanged+= m_control_SelectedColorChanged;
    }
    /// <summary>
    /// Suppressed while the Value setter is assigning the colour.
    /// </summary>
    void m_control_SelectedColorChanged(object sender, ColorChangeArgs e) {
      if (!m_refreshing) {
        NotifyChanged(this, new EventArgs());
      }
    }
    PelvoTor.Gui.Logic.LogColorButton m_control;
    bool m_refreshing;
  }
}
