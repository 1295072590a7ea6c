/*
 * Edits a 3D point option, kept as a set of linear floats named "x", "y" and "z", through a
 * three-field vector entry. Refresh reads the user's linear unit preference and loads the fields.
 * Each edit submits a new set holding all three values to the change manager and marks the control
 * invalid when submission fails.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;

    public class Point3dControl : SetControlHandle<VecEntryControl>
    {
        public Point3dControl(Option data, CreateSettings settings) : base(data, settings)
        {
            MyControl.SetCaptions(VecEntryControl.XYZLabels);
            MyControl.ControlChanged += new EventHandler(this.MyControl_ControlChanged);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // Kept in m_unit for later edits; before the first refresh it holds the default value
            // of Units.
            m_unit = (Units)LcOaUnitProps.GetLinearUnitPref();
            Point3dControl.UpdateVec(this.MyControl, this.Option, m_unit, settings.Lock);
        }

        public static void UpdateVec(VecEntryControl vecControl, Option option, Units unit, LcUOptionLock olock)
        {
            vecControl.SetUnitsLinear(unit);
            LcUOptionSet opSet = option.GetAsSet(olock);
            Api.Vector3D v = new Api.Vector3D(
                opSet.GetLinearFloat("x"),
                opSet.GetLinearFloat("y"),
                opSet.GetLinearFloat("z"));
            vecControl.Value = v;
        }

        public static void ControlChanged(VecEntryControl vecControl, Option option, ChangeManager changeManager, ControlHandle control, Units unit)
        {
            Api.Vector3D value = vecControl.Value;
            Point3dControl.SetPoint(value, option, changeManager, control);
        }

        public static void SetPoint(Api.Vector3D value, Option option, ChangeManager changeManager, ControlHandle control)
        {
            // All three components are defined together, so one edit replaces x, y and z in a
            // single submit.
            LcUExOptionSet n_val = new LcUExOptionSet();
            n_val.DefineLinearFloat("x", value[0]);
            n_val.DefineLinearFloat("y", value[1]);
            n_val.DefineLinearFloat("z", value[2]);
            // Submission counts as successful only when SubmitSet returns a positive number.
            var success = (changeManager.SubmitSet(option, n_val) > 0);
            changeManager.SetIsInvalid(control, !success);
        }

        private void MyControl_ControlChanged(object sender, EventArgs e)
        {
            Point3dControl.ControlChanged(this.MyControl, this.Option, this.ChangeManager, this, m_unit);
        }

        private Units m_unit;
    }
}
