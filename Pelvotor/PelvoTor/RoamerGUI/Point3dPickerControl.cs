/*
 * Edits a 3D point option through a pair of controls: an XYZ entry field on the left and a pick
 * button on the right. Refresh reads the current linear unit preference and shows the option's
 * value in that unit. Edits typed in the fields are written back using the unit saved by the last
 * Refresh. A point picked in the view is scaled between the partition's linear units and meters,
 * then stored.
 */
using System;


namespace PelvoTor.RoamerGUI
{
    public class Point3dPickerControl : CommonGUI.OptionsEditor.ControlHandleT<Gui.Logic.LogControlPairT<CommonGUI.VecEntryControl, Gui.Logic.LogButton>>
    {
        /// <summary>
        /// Unit used to show and read the XYZ fields; it starts as snap until the first Refresh
        /// replaces it.
        /// </summary>
        private clr.LcOaUnit.Linear m_unit = clr.LcOaUnit.Linear.snap;
        public Point3dPickerControl(CommonGUI.OptionsEditor.Option data, CommonGUI.OptionsEditor.CreateSettings settings)
            : base(data, settings)
        {
            MyControl.LeftControl.SetCaptions(CommonGUI.VecEntryControl.XYZLabels);
            MyControl.LeftControl.ControlChanged += new EventHandler(this.MyControl_ControlChanged);

            // Keeps the fields out of file units, so the unit in use is the one passed with
            // m_unit.
            MyControl.LeftControl.UseFileUnits = false;

            MyControl.RightControl.Text = Gui.NWString.GetResString("RoamerGUI_Point3dPick");
            MyControl.RightControl.Clicked += new EventHandler(RightControl_Clicked);
        }

        public override void Refresh(CommonGUI.OptionsEditor.CreateSettings settings, CommonGUI.OptionsEditor.RefreshState stateSettings)
        {
            // The preference is read again on every Refresh, and later edits are converted with
            // the unit saved here.
            m_unit = clr.LcOaUnitProps.GetLinearUnitPref(); 
            CommonGUI.OptionsEditor.Point3dControl.UpdateVec(MyControl.LeftControl, Option, m_unit, settings.Lock);
        }

        private void MyControl_ControlChanged(object sender, System.EventArgs e)
        {
            CommonGUI.OptionsEditor.Point3dControl.ControlChanged(MyControl.LeftControl, Option, ChangeManager, this, m_unit);
        }

        private void RightControl_Clicked(object sender, System.EventArgs e)
        {
            // A null result means no point was picked, and the option is then left as it was.
            clr.LcLPos3f point = OdViewDll.Bridge.PickPoint();
            if (point != null)
            {
                clr.LcLVec3f pos = point.Vec();
                // Scales the picked position from the partition's linear units to meters before it
                // is stored in the option.
                CommonGUI.VecUtils.ScaleUnits(ref pos,OdViewDll.Bridge.GetRoamerState().GetPartition().GetLinearUnits(), clr.LcOaUnit.Linear.meters);
                CommonGUI.OptionsEditor.Point3dControl.SetPoint(pos, Option, ChangeManager, this);
            }
        }
    }
}
