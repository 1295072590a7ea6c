/*
 * Pairs an X/Y/Z entry with a pick button for a point option. Typed edits and refreshes reuse
 * Point3dControl's static helpers. The button asks the view for a picked point, scales it from the
 * document's linear units to meters, and submits it the same way as a typed value.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Controls;
    using Autodesk.Pelvotor.Api.Interop;
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Gui.Logic;
    using System;

    public class Point3dPickerControl : ControlHandleT<LogControlPairT<VecEntryControl, LogButton>>
    {
        private Autodesk.Pelvotor.Api.Units m_unit;

        public Point3dPickerControl(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option data, CreateSettings settings) : base(data, settings)
        {
            base.MyControl.LeftControl.SetCaptions(VecEntryControl.XYZLabels);
            base.MyControl.LeftControl.ControlChanged += new EventHandler(this.MyControl_ControlChanged);
            // Turns off file units for the entry control.
            base.MyControl.LeftControl.UseFileUnits = false;
            base.MyControl.RightControl.Text = Application.Resources.GetStringSafe("RoamerGUI_Point3dPick");
            base.MyControl.RightControl.Clicked += new EventHandler(this.RightControl_Clicked);
        }

        private void MyControl_ControlChanged(object sender, EventArgs e)
        {
            Point3dControl.ControlChanged(base.MyControl.LeftControl, this.Option, this.ChangeManager, this, this.m_unit);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // Reads the unit preference through the PelvoTor.clr layer and casts it to Units.
            this.m_unit = (Units)PelvoTor.clr.LcOaUnitProps.GetLinearUnitPref();
            Point3dControl.UpdateVec(base.MyControl.LeftControl, this.Option, this.m_unit, settings.Lock);
        }

        private void RightControl_Clicked(object sender, EventArgs e)
        {
            Point3D point = PelvoTor.OdViewDll.Bridge.PickPoint();
            // When no point comes back, nothing is submitted and the option is left as it was.
            if (point != null)
            {
                LcOwDocument state = Application.MainDocument.State;
                Vector3D vector = point.ToVector3D();
                // The picked point is scaled from the document partition's linear units to meters
                // before it is stored. For example, with centimeters, 100 becomes 1.
                Vector3D scaled = VecUtils.ScaleUnits(vector, (Units)state.GetPartition().GetLinearUnits(), Units.Meters);
                Point3dControl.SetPoint(scaled, this.Option, this.ChangeManager, this);
            }
        }
    }
}
