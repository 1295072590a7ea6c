/*
 * Edits one selection keyframe's translation, rotation (angles, centre and axis), scale, colour
 * and transparency through a grid of entry bars. The constructor lays out the bars, ticks each
 * bar's capture box from the frame's element bitmask, fills the bars once with Refresh, and only
 * then attaches handlers. From then on, ticking or unticking a capture box re-runs Refresh, and
 * editing a bar writes that bar's value straight into Frame. When OK is pressed, every element
 * whose box is unticked is cleared from Frame. The colour and transparency fallbacks come from the
 * first fragment of the selection behind OrigFrame.
 */
using System;
using PelvoTor.CommonGUI;
using PelvoTor.clr;
using PelvoTor.OdViewDll;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui;
using System.ComponentModel;

namespace PelvoTor.Animator
{
    /// <summary>
    /// Each bar occupies its own grid row. Column 0 holds the label and column 1 the capture
    /// checkbox, if the bar adds one. Columns 2 to 7 hold label and field pairs for the three
    /// components, and column 8 holds the units.
    /// </summary>
    public class TransformDlg : KeyFrameDlg<LcAnSelectionKeyFrame>
    {
        TranslateBar m_translate;
        RotateBar m_rotate;
        ScaleBar m_scale;
        ColorBar m_color;
        TransparencyBar m_transparency;
        /// <summary>
        /// Whether the frame already had a rotation when the dialog opened; the OK handler reads it
        /// to decide whether an all-zero rotation should still be kept.
        /// </summary>
        bool m_had_rotate;

        public TransformDlg(LcAnSelectionKeyFrame frame):
            base(frame)
        {
            // translate stuff
            m_translate = new TranslateBar(false);
            // Row 1 holds translation; only the value fields use ALIGN_FILL, while the labels and
            // units keep their natural width.
            AddGridCell(m_translate.LabelControl,
                new CellProperties(0, 1, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_translate.FloatControlLabel(0),
                new CellProperties(2, 1, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_translate.FloatControl(0),
                new CellProperties(3, 1, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_translate.FloatControlLabel(1),
                new CellProperties(4, 1, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_translate.FloatControl(1),
                new CellProperties(5, 1, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_translate.FloatControlLabel(2),
                new CellProperties(6, 1, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_translate.FloatControl(2),
                new CellProperties(7, 1, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_translate.UnitsControl,
                new CellProperties(8, 1, 1, 1, AlignH.ALIGN_RIGHT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));

            // rotate stuff
            m_rotate = new RotateBar(false);
            // The rotate bar shows both angles and a centre point, so it is given angular units
            // for the angles and linear units for the centre.
            m_rotate.SetUnitsAngular(AngularUnits);
            m_rotate.SetUnitsLinear(LinearUnits);

            // The centre row on row 2 gets a plain label from a resource string, because the label
            // the bar supplies is placed on the angle row below.
            LogLabel label2 = new LogLabel();
            label2.Text = NWString.GetResString("GenericGUI_Bar_Center");
            AddGridCell(label2,
                new CellProperties(0, 2, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.CentreFloatControlLabel(0),
                new CellProperties(2, 2, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.CentreFloatControl(0),
                new CellProperties(3, 2, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_rotate.CentreFloatControlLabel(1),
                new CellProperties(4, 2, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.CentreFloatControl(1),
                new CellProperties(5, 2, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_rotate.CentreFloatControlLabel(2),
                new CellProperties(6, 2, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.CentreFloatControl(2),
                new CellProperties(7, 2, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_rotate.CentreUnitsControl,
                new CellProperties(8, 2, 1, 1, AlignH.ALIGN_RIGHT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));

            // Row 3 holds the rotation angles under the bar's own label; row 4 holds the axis and
            // leaves column 0 empty.
            AddGridCell(m_rotate.LabelControl,
                new CellProperties(0, 3, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.RotateFloatControlLabel(0),
                new CellProperties(2, 3, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.RotateFloatControl(0),
                new CellProperties(3, 3, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_rotate.RotateFloatControlLabel(1),
                new CellProperties(4, 3, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.RotateFloatControl(1),
                new CellProperties(5, 3, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_rotate.RotateFloatControlLabel(2),
                new CellProperties(6, 3, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.RotateFloatControl(2),
                new CellProperties(7, 3, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_rotate.RotateUnitsControl,
                new CellProperties(8, 3, 1, 1, AlignH.ALIGN_RIGHT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));

            AddGridCell(m_rotate.AxisFloatControlLabel(0),
                new CellProperties(2, 4, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.AxisFloatControl(0),
                new CellProperties(3, 4, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_rotate.AxisFloatControlLabel(1),
                new CellProperties(4, 4, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.AxisFloatControl(1),
                new CellProperties(5, 4, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_rotate.AxisFloatControlLabel(2),
                new CellProperties(6, 4, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_rotate.AxisFloatControl(2),
                new CellProperties(7, 4, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_rotate.AxisUnitsControl,
                new CellProperties(8, 4, 1, 1, AlignH.ALIGN_RIGHT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));

            // scale stuff
            m_scale = new ScaleBar(false);
            // Scale on row 5 adds no units cell and no checkbox cell.
            AddGridCell(m_scale.LabelControl,
                new CellProperties(0, 5, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_scale.FloatControlLabel(0),
                new CellProperties(2, 5, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_scale.FloatControl(0),
                new CellProperties(3, 5, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_scale.FloatControlLabel(1),
                new CellProperties(4, 5, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_scale.FloatControl(1),
                new CellProperties(5, 5, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_scale.FloatControlLabel(2),
                new CellProperties(6, 5, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_scale.FloatControl(2),
                new CellProperties(7, 5, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            
            // color stuff
            m_color = new ColorBar();
            // Colour, unlike the bars above, adds its checkbox in column 1.
            AddGridCell(m_color.LabelControl,
                new CellProperties(0, 6, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_color.CheckBoxControl,
                new CellProperties(1, 6, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_color.FloatControlLabel(0),
                new CellProperties(2, 6, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_color.FloatControl(0),
                new CellProperties(3, 6, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_color.FloatControlLabel(1),
                new CellProperties(4, 6, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_color.FloatControl(1),
                new CellProperties(5, 6, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_color.FloatControlLabel(2),
                new CellProperties(6, 6, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_color.FloatControl(2),
                new CellProperties(7, 6, 1, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            // The colour picker takes its own row 7 and spans five columns, starting under the
            // first colour field.
            AddGridCell(m_color.ColorControl,
                new CellProperties(3, 7, 5, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));

            // transparency stuff
            m_transparency = new TransparencyBar();
            AddGridCell(m_transparency.LabelControl,
                new CellProperties(0, 8, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            AddGridCell(m_transparency.CheckBoxControl,
                new CellProperties(1, 8, 1, 1, AlignH.ALIGN_LEFT, AlignV.ALIGN_MIDDLE, NWDirection.HOR_ONLY));
            // Transparency has one value field spanning columns 3 to 4 and a slider spanning
            // columns 5 to 7.
            AddGridCell(m_transparency.FloatControl,
                new CellProperties(3, 8, 2, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));
            AddGridCell(m_transparency.SliderControl,
                new CellProperties(5, 8, 3, 1, AlignH.ALIGN_FILL, AlignV.ALIGN_MIDDLE, NWDirection.BOTH));

            // set controls up
            uint elements = frame.GetElementsUsed();// get whard used what bits
            // The frame reports which elements it holds as bits: 1 translate, 2 rotate, 4 scale, 8
            // colour, 16 transparency; for example, 5 ticks translate and scale only.
            m_translate.Capture = (elements & 1) != 0;
            m_had_rotate = (elements & 2) != 0;
            m_rotate.Capture = m_had_rotate; 
            m_scale.Capture = (elements & 4) != 0;
            m_color.Capture = (elements & 8) != 0;
            m_transparency.Capture = (elements & 16) != 0;

            // Refresh runs before any handler below is attached, so none of them runs during this
            // first fill.
            Refresh();

            // Re-running Refresh when a box is ticked writes default values into Frame for newly
            // captured elements and updates which colour and transparency fields are enabled.
            m_translate.CaptureChanged += delegate(object a, EventArgs b) { Refresh(); };
            m_rotate.CaptureChanged += delegate(object a, EventArgs b) { Refresh(); };
            m_scale.CaptureChanged += delegate(object a, EventArgs b) { Refresh(); };
            m_color.CaptureChanged += delegate(object a, EventArgs b) { Refresh(); };
            m_transparency.CaptureChanged += delegate(object a, EventArgs b) { Refresh(); };

            m_translate.ControlChanged += new EventHandler(m_translate_ControlChanged);
            m_rotate.ControlChanged += new EventHandler(m_rotate_ControlChanged);
            m_scale.ControlChanged += new EventHandler(m_scale_ControlChanged);
            m_color.ControlChanged += new EventHandler(m_color_ControlChanged);
            m_transparency.ControlChanged += new EventHandler(m_transparency_ControlChanged);

            AddInterpolate(9);

            // The OK handler prunes uncaptured elements from Frame before the dialog closes.
            OKClicked += new CancelEventHandler(TransformDlg_OKClicked);
        }

        void m_transparency_ControlChanged(object sender, EventArgs e)
        {
            // SetOpacity takes its value by ref, so the bar value is first copied into a local.
            double d = m_transparency.Value;
            Frame.SetOpacity(ref d);
        }

        void m_color_ControlChanged(object sender, EventArgs e)
        {
            LcLVec3f v = VecUtils.FromColor(m_color.Value);
            Frame.SetColor(v);
        }

        void m_scale_ControlChanged(object sender, EventArgs e)
        {
            Frame.SetScaleSize(m_scale.Value);
        }

        /// <summary>
        /// Any change to the rotate bar rewrites all three parts, angles, centre and axis, not just
        /// the field that changed.
        /// </summary>
        void m_rotate_ControlChanged(object sender, EventArgs e)
        {
            LcLVec3f v = m_rotate.Rotate;
            Frame.SetRotationAngle(VecUtils.RotationFromXYZ(v));
            Frame.SetCenter(m_rotate.Centre);
            Frame.SetRotationToolOrientation(VecUtils.RotationFromXYZ(m_rotate.Axis));
        }

        void m_translate_ControlChanged(object sender, EventArgs e)
        {
            LcLVec3f v = m_translate.Value;
            Frame.SetTranslation(v);
        }
        /// <summary>
        /// Pulls values from Frame into the bars. For translate, rotate and scale, only captured
        /// bars are touched, and a missing value is first written into Frame as a default:
        /// translation (0,0,0), rotation (0,0,0,1) with centre at the origin, and scale (1,1,1).
        /// Uncaptured bars of these three keep whatever they last showed.
        /// </summary>
        void Refresh()
        {
            LcAnSelectionKeyFrame frame = Frame;
            LcLVec3f v;
            if(m_translate.Capture)
            {
                v = frame.GetTranslation();
                if(v==null)
                {
                    v = new LcLVec3f();
                    v.SetValue(0, 0, 0);
                    frame.SetTranslation(v);
                }
                m_translate.Value = v;
            }
            if(m_rotate.Capture)
            {
                LcLRotation3f rot = frame.GetRotationAngle();
                if (rot == null)
                {
                    rot = new LcLRotation3f();
                    rot.SetValue(0, 0,0, 1);
                    frame.SetRotationAngle(rot);
                    LcLVec3f cen = new LcLVec3f();
                    cen.SetValue(0, 0, 0);
                    frame.SetCenter(cen);
                }
                // Angles and axis are read back from the frame rather than taken from rot, so the
                // bar shows what the frame now stores.
                m_rotate.Rotate = VecUtils.RotationXYZ(frame.GetRotationAngle());
                m_rotate.Centre = frame.GetCenter();
                m_rotate.Axis = VecUtils.RotationXYZ(frame.GetRotationToolOrientation());
            }
            if(m_scale.Capture)
            {
                v = frame.GetScaleSize();
                if(v==null)
                {
                    v = new LcLVec3f();
                    v.SetValue(1, 1, 1);
                    frame.SetScaleSize(v);
                }
                m_scale.Value = v;
            }

            // Clears the translation or scale vector left in v, so an uncaptured colour always
            // falls through to the fallback branch.
            v = null;

            // A captured colour stored in the frame wins. Otherwise the fragment's diffuse colour
            // is shown, and white if there is none. The fallback is only displayed and is never
            // written to Frame.
            if (m_color.Capture)
                v = frame.GetColor();
            if (v == null)
            {
                v = Bridge.GetDiffuse(GetFrameFragment());
                if (v == null)
                    v = new LcLVec3f(1, 1, 1);
            }
            // The vector is read as colour components in the 0 to 1 range.
            m_color.Value = VecUtils.FromColorVec_0to1(v);            
                
            // Uncaptured colour stays visible but cannot be edited.
            m_color.FloatControl(0).Enabled=m_color.Capture;
            m_color.FloatControl(1).Enabled=m_color.Capture;
            m_color.FloatControl(2).Enabled=m_color.Capture;
            m_color.ColorControl.Enabled=m_color.Capture;

            // GetOpacity reports through its return value whether the frame holds an opacity. When
            // it does not, or the box is unticked, the fragment's transparency is shown instead,
            // again without being stored.
            bool b = false;
            double d = 0;
            if(m_transparency.Capture)
                b=frame.GetOpacity(ref d);
            if(!b)
                d = Bridge.GetTransparency(GetFrameFragment());
            m_transparency.Value = d;

            m_transparency.SliderControl.Enabled = m_transparency.Capture;
            m_transparency.FloatControl.Enabled = m_transparency.Capture;
        }

        /// <summary>
        /// Finds the fragment the keyframe animates by walking OrigFrame, its parent selection
        /// animation, that animation's selection and the first fragment path under the current
        /// roamer state. It returns null as soon as any link is missing.
        /// </summary>
        LcOaFragment GetFrameFragment()
        {
            LcAnSelectionKeyFrame sel_frame= OrigFrame;
            if (sel_frame == null)
                return null;
            LcAnSelectionAnim sel_anim = sel_frame.GetParent() as LcAnSelectionAnim;
            if (sel_anim == null)
                return null;
            LcOpFindSelection sel = sel_anim.GetSelection();
            if(sel == null)
                return null;
            return FragUtils.GetFirstFrag(FragUtils.GetFirstFragPath(sel, Bridge.GetRoamerState()));
        }

        /// <summary>
        /// Never sets Cancel, so OK always proceeds; it only removes elements that were not ticked.
        /// </summary>
        void TransformDlg_OKClicked(object sender, CancelEventArgs e)
        {
            if(!m_translate.Capture)
                Frame.ClearTranslation();

            if(!m_scale.Capture)
                Frame.ClearScale();

            if(!m_color.Capture)
                Frame.ClearColor();

            if(!m_transparency.Capture)
                Frame.ClearOpacity();

            // Rotation is also cleared when the frame had none at open and axis, centre and angles
            // all read zero. For example, ticking rotate on a frame without rotation and touching
            // nothing leaves no rotation behind.
            if (!m_rotate.Capture ||
                (!m_had_rotate && m_rotate.Axis.IsZero() && m_rotate.Centre.IsZero() && m_rotate.Rotate.IsZero()))
                Frame.ClearRotation();
        }
    }
}
