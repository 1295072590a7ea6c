//analysis disable 




namespace Autodesk.Pelvotor.Animator {
using PelvoTor.clr;
using System;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Drawing;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common.Fonts;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Panels;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Roamer;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// A dialog for editing one selection keyframe's transform and appearance: translation, rotation
/// with its centre and axis, scale, colour and transparency. The constructor lays the bars out on a
/// grid, decides colour and transparency capture from the frame's flags, and loads the frame's
/// current values into the bars through GetValues. It then wires each bar's change event to a
/// handler that writes straight back to the base class's Frame. A value equal to its neutral
/// default clears that property instead of storing it. On OK, colour and opacity are cleared from
/// Frame when their capture box is off.
/// </summary>
public class TransformDlg : KeyFrameDlg <LcAnSelectionKeyFrame> {
	// The resize directions of the dialog's cells under the names it uses: labels across, fields both ways.
	private static class NWDirection {
		/// <summary>
		/// Inside TransformDlg, the name NWDirection resolves to this nested class rather than the
		/// interface enum, so the enum has to be written out in full here.
		/// </summary>
		public const Autodesk.Pelvotor.Gui.Interface.NWDirection NWDirRight = Autodesk.Pelvotor.Gui.Interface.NWDirection.Horizontal, NWDirLeft = Autodesk.Pelvotor.Gui.Interface.NWDirection.Both;
	}

	public TransformDlg (LcAnSelectionKeyFrame frame)
		: base (frame)
	{
		m_translate = new TranslateBar ();
		// Grid scheme used by every row: column 0 holds the bar label and column 1 a capture box.
		// Columns 2 to 7 alternate a component label with its field for the three components, and
		// column 8 holds units.
		AddGridCell (m_translate.LabelControl, new CellProperties (0, 1, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_translate.FloatControlLabel (0), new CellProperties (2, 1, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_translate.FloatControl (0), new CellProperties (3, 1, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_translate.FloatControlLabel (1), new CellProperties (4, 1, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_translate.FloatControl (1), new CellProperties (5, 1, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_translate.FloatControlLabel (2), new CellProperties (6, 1, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_translate.FloatControl (2), new CellProperties (7, 1, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_translate.UnitsControl, new CellProperties (8, 1, 1, 1, AlignH.CENTRE, AlignV.MIDDLE, NWDirection.NWDirRight));

		m_rotate = new RotateBar ();
		// The rotate bar is the only bar given both angular and linear units from the base dialog,
		// because it shows a centre vector next to two angle rows.
		m_rotate.SetUnitsAngular (AngularUnits);
		m_rotate.SetUnitsLinear (LinearUnits);
		// Row 2 needs its own label from resources, because the rotate bar's LabelControl goes on
		// row 3 next to the rotation angles.
		LogLabel l = new LogLabel ();
		l.Text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe ("GenericGUI_Bar_Center");
		AddGridCell (l, new CellProperties (0, 2, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.CentreFloatControlLabel (0), new CellProperties (2, 2, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.CentreFloatControl (0), new CellProperties (3, 2, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_rotate.CentreFloatControlLabel (1), new CellProperties (4, 2, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.CentreFloatControl (1), new CellProperties (5, 2, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_rotate.CentreFloatControlLabel (2), new CellProperties (6, 2, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.CentreFloatControl (2), new CellProperties (7, 2, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_rotate.CentreUnitsControl, new CellProperties (8, 2, 1, 1, AlignH.CENTRE, AlignV.MIDDLE, NWDirection.NWDirRight));

		AddGridCell (m_rotate.LabelControl, new CellProperties (0, 3, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.RotateFloatControlLabel (0), new CellProperties (2, 3, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.RotateFloatControl (0), new CellProperties (3, 3, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_rotate.RotateFloatControlLabel (1), new CellProperties (4, 3, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.RotateFloatControl (1), new CellProperties (5, 3, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_rotate.RotateFloatControlLabel (2), new CellProperties (6, 3, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.RotateFloatControl (2), new CellProperties (7, 3, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_rotate.RotateUnitsControl, new CellProperties (8, 3, 1, 1, AlignH.CENTRE, AlignV.MIDDLE, NWDirection.NWDirRight));

		// Row 4, the axis, has no label in column 0 and sits under the rotation row.
		AddGridCell (m_rotate.AxisFloatControlLabel (0), new CellProperties (2, 4, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.AxisFloatControl (0), new CellProperties (3, 4, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_rotate.AxisFloatControlLabel (1), new CellProperties (4, 4, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.AxisFloatControl (1), new CellProperties (5, 4, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_rotate.AxisFloatControlLabel (2), new CellProperties (6, 4, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_rotate.AxisFloatControl (2), new CellProperties (7, 4, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_rotate.AxisUnitsControl, new CellProperties (8, 4, 1, 1, AlignH.CENTRE, AlignV.MIDDLE, NWDirection.NWDirRight));

		m_scale = new ScaleBar ();
		AddGridCell (m_scale.LabelControl, new CellProperties (0, 5, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_scale.FloatControlLabel (0), new CellProperties (2, 5, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_scale.FloatControl (0), new CellProperties (3, 5, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_scale.FloatControlLabel (1), new CellProperties (4, 5, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_scale.FloatControl (1), new CellProperties (5, 5, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_scale.FloatControlLabel (2), new CellProperties (6, 5, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_scale.FloatControl (2), new CellProperties (7, 5, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));

		m_color = new ColorBar ();
		AddGridCell (m_color.LabelControl, new CellProperties (0, 6, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_color.CheckBoxControl, new CellProperties (1, 6, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_color.FloatControlLabel (0), new CellProperties (2, 6, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_color.FloatControl (0), new CellProperties (3, 6, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_color.FloatControlLabel (1), new CellProperties (4, 6, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_color.FloatControl (1), new CellProperties (5, 6, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_color.FloatControlLabel (2), new CellProperties (6, 6, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_color.FloatControl (2), new CellProperties (7, 6, 1, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		// The colour picker gets its own row 7 and spans columns 3 to 7, under the three colour
		// component fields.
		AddGridCell (m_color.ColorControl, new CellProperties (3, 7, 5, 1, AlignH.CENTRE, AlignV.MIDDLE, NWDirection.NWDirRight));

		m_transparency = new TransparencyBar ();
		AddGridCell (m_transparency.LabelControl, new CellProperties (0, 8, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		AddGridCell (m_transparency.CheckBoxControl, new CellProperties (1, 8, 1, 1, AlignH.RIGHT, AlignV.MIDDLE, NWDirection.NWDirRight));
		// Transparency is a single value, so its field spans columns 3 and 4 and the slider spans
		// 5 to 7, with no component labels.
		AddGridCell (m_transparency.FloatControl, new CellProperties (3, 8, 2, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));
		AddGridCell (m_transparency.SliderControl, new CellProperties (5, 8, 3, 1, AlignH.LEFT, AlignV.MIDDLE, NWDirection.NWDirLeft));

		// Bit values 8 and 16 of the frame's used-elements flags decide whether colour and
		// transparency start captured.
		uint flags = frame.GetElementsUsed ();
		m_color.Capture = (flags & 8u) != 0;
		m_transparency.Capture = (flags & 16u) != 0;

		// Capture must be set before GetValues, which reads colour and opacity from the frame only
		// when they are captured. Handlers are subscribed only after this call, so setting the
		// bars' values here cannot reach them.
		GetValues ();
		// Calling the capture handlers by hand sets the enabled state of the fields. When capture
		// is on, they also push the loaded colour or opacity back to Frame. The handlers ignore
		// their arguments, so null is passed.
		m_color_CaptureChanged (this, null);
		m_transparency_CaptureChanged (this, null);

		m_color.CaptureChanged += new EventHandler (this.m_color_CaptureChanged);
		m_transparency.CaptureChanged += new EventHandler (this.m_transparency_CaptureChanged);

		m_translate.ControlChanged += new EventHandler (this.m_translate_ControlChanged);
		m_rotate.ControlChanged += new EventHandler (this.m_rotate_ControlChanged);
		m_scale.ControlChanged += new EventHandler (this.m_scale_ControlChanged);
		m_color.ControlChanged += new EventHandler (this.m_color_ControlChanged);
		m_transparency.ControlChanged += new EventHandler (this.m_transparency_ControlChanged);

		// interpolate
		AddInterpolate (9);

		this.OKClicked += new CancelEventHandler (this.TransformDlg_OKClicked);
	}

	/// <summary>
	/// Enables the colour fields and picker only while captured. Turning capture on writes the
	/// current colour to Frame at once; turning it off leaves Frame unchanged until OK clears it.
	/// </summary>
	private void m_color_CaptureChanged (System.Object sender, System.EventArgs e)
	{
		m_color.FloatControl (0).Enabled = m_color.Capture;
		m_color.FloatControl (1).Enabled = m_color.Capture;
		m_color.FloatControl (2).Enabled = m_color.Capture;
		m_color.ColorControl.Enabled = m_color.Capture;
		if (m_color.Capture) {
			m_color_ControlChanged (sender, e);
		}
	}

	private void m_transparency_CaptureChanged (System.Object sender, System.EventArgs e)
	{
		m_transparency.FloatControl.Enabled = m_transparency.Capture;
		m_transparency.SliderControl.Enabled = m_transparency.Capture;
		if (m_transparency.Capture) {
			m_transparency_ControlChanged (sender, e);
		}
	}

	/// <summary>
	/// Opacity is written as is, with no neutral value that clears it, unlike the transform rows.
	/// </summary>
	private void m_transparency_ControlChanged (object sender, EventArgs e)
	{
		double it = m_transparency.Value;
		Frame.SetOpacity (it);
	}

	private void m_color_ControlChanged (object sender, EventArgs e)
	{
		// The bar's vector is converted back to a Color before storing, the reverse of the
		// FromColorVec_0to1 conversion in GetValues.
		Color col = VecUtils.FromColor (m_color.Value);
		Frame.SetColor (col);
	}

	/// <summary>
	/// A scale of (1,1,1) means no scaling and clears it. For example, (1,1,1) calls ClearScale,
	/// while (2,1,1) stores that size.
	/// </summary>
	private void m_scale_ControlChanged (object sender, EventArgs e)
	{
		Vector3D size = m_scale.Value;
		if (size == new Vector3D (1, 1, 1)) {
			Frame.ClearScale ();
		} else {
			Frame.SetScaleSize (size);
		}
	}

	/// <summary>
	/// Rotation angles, centre and axis are each checked on their own, so one zero part is cleared
	/// while the others are still set. The angle triples are turned into rotations before storing.
	/// </summary>
	private void m_rotate_ControlChanged (object sender, EventArgs e)
	{
		Vector3D rot = m_rotate.Rotate;
		if (rot.IsZero) {
			Frame.ClearRotation ();
		} else {
			Frame.SetRotation (VecUtils.RotationFromXYZ (rot));
		}
		Vector3D cen = m_rotate.Centre;
		if (cen.IsZero) {
			Frame.ClearCenter ();
		} else {
			Frame.SetCenter (cen);
		}
		Vector3D axs = m_rotate.Axis;
		if (axs.IsZero) {
			Frame.ClearRotationToolOrientation ();
		} else {
			Frame.SetRotationToolOrientation (VecUtils.RotationFromXYZ (axs));
		}
	}

	private void m_translate_ControlChanged (object sender, EventArgs e)
	{
		Vector3D translation = m_translate.Value;
		if (translation.IsZero) {
			Frame.ClearTranslation ();
		} else {
			Frame.SetTranslation (translation);
		}
	}

	/// <summary>
	/// Reads Frame into the bars, using defaults that match what the change handlers clear. A
	/// missing translation or centre becomes zero and a missing scale becomes (1,1,1). A missing
	/// rotation or axis becomes the (0,0,0,1) rotation before conversion to angles.
	/// </summary>
	private void GetValues ()
	{
		LcAnSelectionKeyFrame frame = Frame;
		// translation
		Vector3D translation = frame.GetTranslation ();
		if (translation == null) {
			translation = new Vector3D (0, 0, 0);
		}
		m_translate.Value = translation;
		// rotation
		Rotation3D rotation = frame.GetRotation ();
		if (rotation == null) {
			rotation = new Rotation3D (0, 0, 0, 1);
		}
		m_rotate.Rotate = VecUtils.RotationXYZ (rotation);
		Vector3D centre = frame.GetCenter ();
		if (centre == null) {
			centre = new Vector3D (0, 0, 0);
		}
		m_rotate.Centre = centre;
		Rotation3D axis = frame.GetRotationToolOrientation ();
		if (axis == null) {
			axis = new Rotation3D (0, 0, 0, 1);
		}
		m_rotate.Axis = VecUtils.RotationXYZ (axis);
		// scale
		Vector3D scale = frame.GetScaleSize ();
		if (scale == null) {
			scale = new Vector3D (1, 1, 1);
		}
		m_scale.Value = scale;

		// Colour comes from the frame only when captured. Otherwise, or when the frame has none,
		// the selection geometry's PermanentColor is used, or black when no geometry is found.
		Color col = null;
		if (m_color.Capture) {
			col = frame.GetColor ();
		}
		if (col == null) {
			ModelGeometry geom = GetFrameGeometry ();
			col = geom != null ? geom.PermanentColor : Color.Black;
		}
		m_color.Value = VecUtils.FromColorVec_0to1 (col);

		// GetOpacity reports success through its return value and writes through the ref argument.
		// On failure or without capture, the geometry's PermanentTransparency is used, or 0 when
		// no geometry is found.
		bool ok = false;
		double opac = 0;
		if (m_transparency.Capture) {
			ok = frame.GetOpacity (ref opac);
		}
		if (!ok) {
			ModelGeometry geom = GetFrameGeometry ();
			opac = geom != null ? geom.PermanentTransparency : 0;
		}
		m_transparency.Value = opac;

	}

	/// <summary>
	/// Finds the geometry for the frame being edited by going through OrigFrame, its parent
	/// selection animation, that animation's selection, and the first fragment path in the main
	/// document. It returns null as soon as any step is missing.
	/// </summary>
	private ModelGeometry GetFrameGeometry ()
	{
		LcAnSelectionKeyFrame frame = OrigFrame;
		if (frame == null) {
			return null;
		}
		LcAnSelectionAnim anim = frame.Parent as LcAnSelectionAnim;
		if (anim == null) {
			return null;
		}
		Selection sel = anim.GetSelection ();
		if (sel == null) {
			return null;
		}
		ModelGeometry path = FragUtils.GetFirstFragPath (sel, Autodesk.Pelvotor.Api.Application.MainDocument);
		return path;
	}

	/// <summary>
	/// Uncaptured colour and opacity may have been written to Frame while capture was on, so they
	/// are removed here. The event is never cancelled, so OK always proceeds.
	/// </summary>
	private void TransformDlg_OKClicked (object sender, System.ComponentModel.CancelEventArgs e)
	{
		if (!m_color.Capture) {
			Frame.ClearColor ();
		}
		if (!m_transparency.Capture) {
			Frame.ClearOpacity ();
		}
	}

	/// <summary>
	/// Each bar is created once in the constructor and both feeds and receives the Frame values for
	/// its property.
	/// </summary>
	private TranslateBar m_translate;
	private RotateBar m_rotate;
	private ScaleBar m_scale;
	private ColorBar m_color;
	private TransparencyBar m_transparency;
} // TransformDlg
} // namespace
