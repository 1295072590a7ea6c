
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Api.Interop;
	/// <summary>
	/// Animation transform bar for rotation about the chosen centre of rotation.
	/// </summary>
	public class AnimRotateBar : TransCompositeBar<RotateBar>
	{
		protected override void UpdateFromComponents(SelectedAnimState state,
													 Transform3DComponents components)
		{
			// Units are set before the angles so the values are shown in the preferred angular
			// unit.
			BarT.SetUnitsAngular(LcOaUnitProps.GetAngularUnitPref());

			Vector3D angles = VecUtils.RotationXYZ(components.Rotation);
			BarT.Rotate = angles;
		}

		protected override void ChangeComponents(SelectedAnimState state,
			 ref Transform3DComponents components)
		{
			// The rotation is rebuilt from the XYZ angles typed in the bar and replaces the
			// rotation in the components.
			Rotation3D rot = VecUtils.RotationFromXYZ(BarT.Rotate);
			components.Rotation = rot;
		}

		override protected void ToolUpdate(Transform3DComponents parts)
		{
			if (parts != null)
			{
				// Only the centre row takes the linear unit (the caller writes the tool's centre
				// into it); the axis keeps the angular unit of the rotation fields.
				BarT.SetUnitsLinear(  (Autodesk.Pelvotor.Api.Units)LcOaUnitProps.GetLinearUnitPref());
				BarT.Axis = VecUtils.RotationXYZ(parts.Rotation);
			}
		}

		protected override VecEntryControl CenterBar { get { return BarT.CentreControl;}}
	}
}
