/*
 * Two option editors that bind an Option to a GUI control. TimeControl converts the option's time,
 * counted in microseconds since 1970, to and from a date-time picker. Point3dControl reads the x,
 * y and z linear floats into a vector entry and writes edits back as an option set. Both fill the
 * control on Refresh. On a user edit, each submits through ChangeManager and marks the control
 * invalid if the submission fails.
 */
using PelvoTor.clr;
using Logical = PelvoTor.Gui.Logic;

namespace PelvoTor.CommonGUI.OptionsEditor
{

public class TimeControl : OptionDataHandle<Logical.LogDateTimePicker>
{
public TimeControl( Option data, CreateSettings settings ) : base( data, settings ) {
    MyControl.ValueChanged += new System.EventHandler(MyControl_ValueChanged);
}

public override bool ShouldStretch()
{
    return false;
}

/// <summary>
/// Epoch used for both directions of the conversion. Its kind is unspecified, so no time-zone shift
/// is applied.
/// </summary>
static System.DateTime s_ninteen_seventy = new System.DateTime(1970,1,1,0,0,0);
public static long TicksNinteenSeventy
{
    get { return s_ninteen_seventy.Ticks; }
}

public override void Refresh(CreateSettings settings, RefreshState stateSettings)
{
    LcUData tdata = Option.GetAsData(settings.Lock, stateSettings);
    long time = tdata.GetSafeTime();
    // A tick is 100 ns, so one microsecond is 10 ticks. For example, time = 1,000,000 gives
    // 10,000,000 ticks past the epoch, which is 00:00:01 on 1 Jan 1970.
    System.DateTime tnet = new System.DateTime(time*10+s_ninteen_seventy.Ticks);
    MyControl.Value = tnet;
}

private void MyControl_ValueChanged(object sender, System.EventArgs e)
{
    System.DateTime tdata = MyControl.Value;
    // Integer division drops sub-microsecond ticks; 15 ticks past the epoch gives 1.
    long ttime = (tdata.Ticks - TicksNinteenSeventy)/10;
    LcUData data = new LcUData();
    data.SetTime( ttime );
    // A rejected value leaves the control flagged invalid until a later change is accepted.
    bool OK = ChangeManager.SetDataAt(Option, data);
    ChangeManager.SetIsInvalid(this, !OK );
}
}


public class Point3dControl : SetControlHandle<VecEntryControl>
{
public Point3dControl( Option data, CreateSettings settings ) : base( data, settings)
{
    MyControl.SetCaptions(VecEntryControl.XYZLabels);
    MyControl.ControlChanged += MyControl_ControlChanged;
}

LcOaUnit.Linear m_unit = LcOaUnit.Linear.uLINEAR_RAW;

public override void Refresh(CreateSettings settings, RefreshState stateSettings)
{
    // The unit preference is re-read on every refresh and kept in m_unit for later change
    // handling.
    m_unit = LcOaUnitProps.GetLinearUnitPref();
    UpdateVec(MyControl, Option, m_unit, settings.Lock);
}

public static void UpdateVec(VecEntryControl vecControl, Option option, LcOaUnit.Linear unit, LcUOptionLock olock)
{
    vecControl.SetUnitsLinear(unit);
    LcUOptionSet view = option.GetAsSet(olock);
    LcLVec3f vec = new LcLVec3f(view.GetLinearFloat("x"),
                                view.GetLinearFloat("y"),
                                view.GetLinearFloat("z"));
    vecControl.Value = vec;
}

public static void ControlChanged(VecEntryControl vecControl, Option option, ChangeManager changeManager, ControlHandle control, LcOaUnit.Linear unit)
{
    LcLVec3f vec = vecControl.Value;
    SetPoint(vec, option, changeManager, control);
}

/// <summary>
/// Defines the same x, y and z keys that UpdateVec reads, so a refresh reads back what was
/// submitted.
/// </summary>
public static void SetPoint(LcLVec3f value, Option option, ChangeManager changeManager, ControlHandle control)
{
    LcUExOptionSet set = new LcUExOptionSet();
    set.DefineLinearFloat("x", value.GetValue(0) );
    set.DefineLinearFloat("y", value.GetValue(1) );
    set.DefineLinearFloat("z", value.GetValue(2) );
    // SubmitSet returns how many options it set; only none set (a rejected point) marks the control invalid.
    bool OK = changeManager.SubmitSet(option, set ) > 0;
    changeManager.SetIsInvalid(control, !OK );
}

void MyControl_ControlChanged( object sender, System.EventArgs e )
{
    ControlChanged(MyControl, Option, ChangeManager, this, m_unit);
}
}



}
