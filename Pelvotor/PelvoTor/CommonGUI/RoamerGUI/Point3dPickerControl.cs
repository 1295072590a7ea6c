/*
 * Edits a 3D point option through X, Y and Z number boxes paired with a button that lets the user
 * pick the point in the scene. Both typed edits and picked points go through Point3dControl
 * helpers, using the option and the change manager. Refresh re-reads the preferred linear unit so
 * the boxes show and read values in that unit.
 */
using PelvoTor.CommonGUI;
using PelvoTor.CommonGUI.OptionsEditor;
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.ToolkitWrappers;

using PelvoTor.OdViewDll;
using PelvoTor.clr;


namespace PelvoTor.CommonGUI.RoamerGUI
{

	public class Point3dPickerControl : SetControlHandle<LogControlPairT<VecEntryControl, LogButton>>
	{
		/// <summary>
		/// Constructs a Point3dPickerControl object.  
		/// </summary>
		public Point3dPickerControl(Option data, CreateSettings settings)
			: base(data, settings)
		{
			m_unit = LcOaUnit.Linear.Meters;

			// Set the entry boxes for the basic vector
			((MultiEntryControlT<LogNumericBox>)MyControl.LeftControl).SetCaptions(VecEntryControl.XYZLabels);
			((BarEntryControl)MyControl.LeftControl).ControlChanged += new System.EventHandler(MyControl_ControlChanged);
			MyControl.LeftControl.UseFileUnits = false;


			MyControl.RightControl.Text = NWString.GetResString("RoamerGUI_Point3dPick");
			MyControl.RightControl.Clicked += new System.EventHandler(RightControl_Clicked);
		}

		LcOaUnit.Linear m_unit;

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			// m_unit stays meters from the constructor until the first Refresh replaces it with
			// the preferred linear unit; MyControl_ControlChanged then reads typed values in
			// whatever unit was set last.
			m_unit = LcOaUnitProps.GetLinearUnitPref();
			Point3dControl.UpdateVec(MyControl.LeftControl, Option, m_unit, settings.Lock);
		}


		void MyControl_ControlChanged(object sender, System.EventArgs e)
		{
			Point3dControl.ControlChanged(MyControl.LeftControl, Option, ChangeManager, this, m_unit);
		}

		void RightControl_Clicked(object sender, System.EventArgs e)
		{
			LcLPos3f pos = Bridge.PickPoint();

			if (pos != null)
			{
				LcLVec3f v = pos.Vec();
				// The picked position comes in the partition's linear units and is scaled into
				// meters before it is passed to SetPoint, which takes no unit argument.
				VecUtils.ScaleUnits(ref v, Bridge.GetRoamerState().GetPartition().GetLinearUnits(), LcOaUnit.Linear.Meters);
				Point3dControl.SetPoint(v, Option, ChangeManager, this);
			}
		}
	}

}
