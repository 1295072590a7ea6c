/*
 * Pairs three numeric RGB text fields with a colour picker and keeps the two in step. Editing the
 * text fields raises the base ControlChanged, which pushes the fields' colour into the picker.
 * Changing the picker writes its colour back to the fields through Value and then calls
 * SendChanged. Value reads the fields as 0–255 numbers and scales them to 0–1.
 */
using System;
using Gui = PelvoTor.Gui;

namespace PelvoTor.CommonGUI
{
public class ColorBar : EntryControlBar
{
public ColorBar() : base(Gui.NWString.GetResString("GenericGUI_Bar_Color"), true) {
    Init();
}

/// <summary>
/// index follows the order of the RGB labels given to AddVecBar.
/// </summary>
public Gui.Interface.ILogicalControl FloatControlLabel(int index) {
    return m_color_bar.Captions[index];
}

public Gui.Interface.ILogicalControl FloatControl(int index) {
    return m_color_bar.Controls[index];
}

public Gui.Interface.ILogicalControl ColorControl {
    get { return m_color_control; }
}

private VecEntryControl m_color_bar;
private ColourEntryControl m_color_control;

private void Init() {

    m_color_bar = AddVecBar(VecEntryControl.RGBLabels);

    m_color_control = new ColourEntryControl();
    AddBar(m_color_control, false);

    m_color_control.ControlChanged += new EventHandler(m_color_control_ControlChanged);
    ControlChanged += new EventHandler(base_ControlChanged);
}

public System.Drawing.Color Value {
    get {
        clr.LcLVec3f vec = new clr.LcLVec3f();
        // Each of the three components is parsed on its own, so one bad field leaves the other two
        // intact.
        for (int o = 0; o != 3; ++o) {
            double val = 0;
            try {
                // Text such as "abc", or a number too large for a double, is caught and leaves the
                // component at 0. An entry of "127.5" becomes 0.5.
                val = double.Parse( ((Gui.Logic.LogTextBox) m_color_bar.Controls[o] ).Text);
                val /= 255;
            } catch (FormatException) {
            } catch (OverflowException) {
            }
            vec.Set(o, val);
        }
        return VecUtils.FromColorVec_0to1( vec );
    }
    set {
        clr.LcLVec3f vec = VecUtils.FromColor( value );
        // Each 0–1 component is scaled back to 0–255 text, so a component of 0.5 shows as 127.5.
        for (int o = 0; o != 3; ++o) {
            ((Gui.Logic.LogTextBox)m_color_bar.Controls[o]).Text = ( ((clr.LcLBaseVec3f) vec).GetValue(o) * 255).ToString();
        }
        m_color_control.Value = value;
    }
}


void base_ControlChanged( object sender, EventArgs e )
{
    m_color_control.Value = VecUtils.FromColorVec_0to255(m_color_bar.Value);
}

void m_color_control_ControlChanged( object sender, EventArgs e )
{
    // Setting Value here rewrites the text fields. SendChanged then notifies listeners of this
    // bar.
    Value = m_color_control.Value;
    SendChanged();
}
}



}
