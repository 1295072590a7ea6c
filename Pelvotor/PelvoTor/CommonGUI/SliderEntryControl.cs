/*
 * Presents an integer slider as a 0–1 value. The slider maximum is 1000 and Value scales by that
 * factor. User moves raise NotifyChanged, but values set through Value do not.
 */
using System;
using Logical = PelvoTor.Gui.Logic;
using Gui = PelvoTor.Gui;

namespace PelvoTor.CommonGUI
{
public class SliderEntryControl : BarEntryControl
{
public SliderEntryControl() {
    InternalSpacing = false;

    m_control = new Logical.LogSlider();
    AddControl(m_control);

    Gui.Interface.IControlLayoutItem layout =  Layout.AddControl(m_control);
    layout.LayoutProperties.Dock = Gui.Interface.DockPosition.eDOCK_CENTRE;

    m_control.ValueChanged += new Gui.Events.DoubleValueChangedArgs.Handler( m_control_ValueChanged );

    m_control.Maximum = SLIDER_MAX;
}

public double Value {
    get { return m_control.Value / SLIDER_MAX; }
    // m_refreshing suppresses the change notification during a programmatic set. The cast
    // truncates, so 0.4567 becomes 456 and reads back as 0.456.
    set { m_refreshing = true;  m_control.Value = (int)( value*SLIDER_MAX ); m_refreshing = false; }
}

void m_control_ValueChanged( double newValue )
{
    if( !m_refreshing )
        NotifyChanged( this, new EventArgs() );
}

const double SLIDER_MAX = 1000;
Logical.LogSlider m_control;
bool m_refreshing;

} //class SliderEntryControl

} //-- namespace PelvoTor.CommonGUI
