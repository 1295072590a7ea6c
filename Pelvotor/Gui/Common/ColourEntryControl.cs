/*
 * Wraps a colour button that fills the control and reports the user's colour picks as a control
 * change.
 */
using System;
using Autodesk.Pelvotor.Gui.Logic;
using NWColor = Autodesk.Pelvotor.Api.Color;

namespace Autodesk.Pelvotor.Gui.Common
{
    public class ColourEntryControl : BarEntryControl
    {
        LogColorButton m_control;
        bool m_refreshing;
        public ColourEntryControl()
        {
            this.InternalSpacing = false;
            m_control = new LogColorButton();
            this.AddControl(m_control);
            var layout = this.Layout.AddControl(m_control);
            layout.LayoutProperties.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Fill;
            m_control.SelectedColorChanged += m_control_SelectedColorChanged;
        }
        public System.Drawing.Color Value
        {
            get { return m_control.SelectedColor; }
            // m_refreshing suppresses the change notification while the colour is set from code,
            // so a caller syncing the button cannot set off its own handler again.
            set { m_refreshing = true; m_control.SelectedColor = value; m_refreshing = false; }
        }

        void m_control_SelectedColorChanged(object sender, Autodesk.Pelvotor.Gui.Events.ColorChangeArgs e)
        {
            if (!m_refreshing)
                NotifyChanged(this, new EventArgs());
        }
    }
}
