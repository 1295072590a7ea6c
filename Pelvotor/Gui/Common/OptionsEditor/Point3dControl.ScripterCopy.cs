/*
 * Edits a three-component point option with an X/Y/Z vector entry control. Refresh reads the
 * linear unit preference, then loads the option set's x, y and z linear floats into the control.
 * An edit in the control writes all three values back as one set, submitted through the change
 * manager. The public static helpers are also used by Point3dPickerControl.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Controls;
    using Autodesk.Pelvotor.Api.Interop;
    using System;

    public class Point3dControl : SetControlHandle<VecEntryControl>
    {
        /// <summary>
        /// Assigned on each Refresh. Before the first refresh it holds the enum's default value.
        /// </summary>
        private Autodesk.Pelvotor.Api.Units m_unit;

        public Point3dControl(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option data, CreateSettings settings) : base(data, settings)
        {
            base.MyControl.SetCaptions(VecEntryControl.XYZLabels);
            base.MyControl.ControlChanged += new EventHandler(this.MyControl_ControlChanged);
        }

        /// <summary>
        /// Pushes the control's current vector to the option through SetPoint.
        /// </summary>
        public static void ControlChanged(VecEntryControl vecControl, Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option option, ChangeManager changeManager, ControlHandle control, Autodesk.Pelvotor.Api.Units unit)
        {
            SetPoint(vecControl.Value, option, changeManager, control);
        }

        private void MyControl_ControlChanged(object sender, EventArgs e)
        {
            ControlChanged(base.MyControl, this.Option, this.ChangeManager, this, this.m_unit);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // The unit preference is read again on every refresh.
            this.m_unit = Autodesk.Pelvotor.Api.Interop.LcOaUnitProps.GetLinearUnitPref();
            // stateSettings is not touched, so the label and enabled state stay as the caller
            // seeded them.
            UpdateVec(base.MyControl, this.Option, this.m_unit, settings.Lock);
        }

        /// <summary>
        /// All three coordinates go into one set, so they are submitted together. Any result other
        /// than CHANGE_SUCCEEDED marks the control invalid.
        /// </summary>
        public static void SetPoint(Vector3D value, Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option option, ChangeManager changeManager, ControlHandle control)
        {
            Autodesk.Pelvotor.Api.Interop.LcUExOptionSet set = new Autodesk.Pelvotor.Api.Interop.LcUExOptionSet();
            set.DefineLinearFloat("x", value[0]);
            set.DefineLinearFloat("y", value[1]);
            set.DefineLinearFloat("z", value[2]);
            bool flag = changeManager.SubmitSet(option, set) == ChangeManager.eRESOLVE_STATUS.CHANGE_SUCCEEDED;
            changeManager.SetIsInvalid(control, !flag);
        }

        public static void UpdateVec(VecEntryControl vecControl, Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option option, Autodesk.Pelvotor.Api.Units unit, LcUOptionLock olock)
        {
            // Sets the control's linear unit first, then reads x, y and z from the option set and
            // shows them as one vector.
            vecControl.SetUnitsLinear(unit);
            LcUOptionSet set = option.GetAsSet(olock);
            Vector3D vectord = new Vector3D(set.GetLinearFloat("x"), set.GetLinearFloat("y"), set.GetLinearFloat("z"));
            vecControl.Value = vectord;
        }
    }
}
