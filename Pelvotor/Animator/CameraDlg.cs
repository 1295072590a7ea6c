/*
 * Builds the editing dialog for one camera keyframe, with position and look-at rows of three float
 * fields each, then vertical field of view, horizontal field of view and roll as single angle
 * rows, all placed on the base dialog's grid, followed by the interpolation control in row 6.
 * Changing position, either field of view or roll writes the value into the base class's Frame
 * straight away. Look-at has no change handler and is only turned into a focal distance and a
 * PointAt call when OK is clicked with its bar captured. Refresh runs once, at the end of the
 * constructor, after every bar exists and the handlers are hooked up, and fills each bar from
 * Frame if that bar is captured or from the constructor's frame if not.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Common;
    using Autodesk.Pelvotor.Gui.Interface;
    using Autodesk.Pelvotor.Gui.Logic;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// A camera keyframe's dialog
    /// </summary>
    public class CameraDlg : KeyFrameDlg<LcAnCameraKeyFrame>
    {
        /// <summary>
        /// Its Value is converted with ToPos when written to the frame, and is filled from
        /// GetPosition().ToVector3D() in Refresh.
        /// </summary>
        private TranslateBar m_position;
        /// <summary>
        /// Filled in Refresh only while captured and read only in the OK handler; nothing is
        /// subscribed to its ControlChanged.
        /// </summary>
        private TranslateBar m_look_at;
        /// <summary>
        /// Each angle bar maps to one frame getter and setter pair: VFOV, HFOV and Roll.
        /// </summary>
        private AngleBar m_vfov;
        private AngleBar m_hfov;
        private AngleBar m_rot;
        /// <summary>
        /// Kept as the source of values for uncaptured bars in Refresh.
        /// </summary>
        private LcAnCameraKeyFrame m_original_frame;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="frame"></param>
        public CameraDlg(LcAnCameraKeyFrame frame)
          : base(frame)
        {
            m_original_frame = frame;
            //
            // position control
            //
            m_position = new TranslateBar();
            // Leading spaces indent the position axis labels, which are laid out in their own grid
            // columns.
            m_position.FloatControlLabel(0).Text = "  " + m_position.FloatControlLabel(0).Text;
            m_position.FloatControlLabel(1).Text = "  " + m_position.FloatControlLabel(1).Text;
            m_position.FloatControlLabel(2).Text = "  " + m_position.FloatControlLabel(2).Text;
            // Row 1 layout: the label goes in column 0, the label and field pairs in columns 2-3,
            // 4-5 and 6-7, and units in column 8, leaving column 1 empty. Label and units cells
            // grow in X, while the float fields grow in Y.
            AddGridCell(m_position.LabelControl, new CellProperties(
              0, 1, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_position.FloatControlLabel(0), new CellProperties(
              2, 1, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_position.FloatControl(0), new CellProperties(
              3, 1, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.Y));
            AddGridCell(m_position.FloatControlLabel(1), new CellProperties(
              4, 1, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_position.FloatControl(1), new CellProperties(
              5, 1, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.Y));
            AddGridCell(m_position.FloatControlLabel(2), new CellProperties(
              6, 1, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_position.FloatControl(2), new CellProperties(
              7, 1, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.Y));
            AddGridCell(m_position.UnitsControl, new CellProperties(
              8, 1, 1, 1,
              AlignH.Expand, AlignV.Top, NWDirection.X));
            //
            // look at control
            //
            m_look_at = new TranslateBar();
            // Row 2 repeats the position row's column pattern, but its axis labels are not padded
            // with leading spaces.
            AddGridCell(m_look_at.LabelControl, new CellProperties(
              0, 2, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_look_at.FloatControlLabel(0), new CellProperties(
              2, 2, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_look_at.FloatControl(0), new CellProperties(
              3, 2, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.Y));
            AddGridCell(m_look_at.FloatControlLabel(1), new CellProperties(
              4, 2, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_look_at.FloatControl(1), new CellProperties(
              5, 2, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.Y));
            AddGridCell(m_look_at.FloatControlLabel(2), new CellProperties(
              6, 2, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_look_at.FloatControl(2), new CellProperties(
              7, 2, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.Y));
            AddGridCell(m_look_at.UnitsControl, new CellProperties(
              8, 2, 1, 1,
              AlignH.Expand, AlignV.Top, NWDirection.X));
            //
            // vertical field of view
            //
            m_vfov = new AngleBar();
            // An angle row puts its one field in column 3, under the first axis field of the rows
            // above, and its units control spans six columns from column 4, reaching past column 8
            // where the translate rows end.
            AddGridCell(m_vfov.LabelControl, new CellProperties(
              0, 3, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_vfov.FloatControl, new CellProperties(
              3, 3, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.Y));
            AddGridCell(m_vfov.UnitsControl, new CellProperties(
              4, 3, 6, 1,
              AlignH.Expand, AlignV.Top, NWDirection.X));
            //
            // horizontal field of view
            //
            m_hfov = new AngleBar();
            AddGridCell(m_hfov.LabelControl, new CellProperties(
              0, 4, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_hfov.FloatControl, new CellProperties(
              3, 4, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.Y));
            AddGridCell(m_hfov.UnitsControl, new CellProperties(
              4, 4, 6, 1,
              AlignH.Expand, AlignV.Top, NWDirection.X));
            //
            // rotation
            //
            m_rot = new AngleBar();
            AddGridCell(m_rot.LabelControl, new CellProperties(
              0, 5, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.X));
            AddGridCell(m_rot.FloatControl, new CellProperties(
              3, 5, 1, 1,
              AlignH.Right, AlignV.Top, NWDirection.Y));
            AddGridCell(m_rot.UnitsControl, new CellProperties(
              4, 5, 6, 1,
              AlignH.Expand, AlignV.Top, NWDirection.X));
            //
            // titles
            //
            m_position.Label = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_Bar_Position");
            // Labels are set only after all cells are placed, each from a resource key looked up
            // through GetStringSafe.
            m_look_at.Label = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_Bar_LookAt");
            m_vfov.Label = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_Bar_VFov");
            m_hfov.Label = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_Bar_HFov");
            m_rot.Label = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_Bar_Roll");
            //
            // event hookup
            //
            m_position.ControlChanged += new System.EventHandler(m_position_ControlChanged);
            // m_look_at gets no handler, so typing a look-at point changes nothing on the frame
            // until OK.
            m_vfov.ControlChanged += new System.EventHandler(m_vfov_ControlChanged);
            m_hfov.ControlChanged += new System.EventHandler(m_hfov_ControlChanged);
            m_rot.ControlChanged += new System.EventHandler(m_rot_ControlChanged);
            //
            // activation
            //
            OKClicked += new CancelEventHandler(CameraDlg_OKClicked);
            //
            // interpolation control
            //
            AddInterpolate(6);
            //
            // initialise
            //
            Refresh();
        }

        /// <summary>
        /// Subscribed to the base dialog's OKClicked event; it never sets Cancel on the event
        /// arguments.
        /// </summary>
        private void CameraDlg_OKClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Look-at is only applied when its bar is captured; otherwise OK leaves the camera's
            // aim as the edits left it.
            if (m_look_at.Capture)
            {
                // Position is read from the bar rather than from the frame, so the distance uses
                // exactly what the dialog shows.
                Point3D pos = m_position.Value.ToPos();
                Point3D look_at = m_look_at.Value.ToPos();
                // The focal distance becomes the distance from position to look-at, e.g. position
                // (0,0,0) and look-at (3,4,0) give 5.
                double focal = look_at.DistanceTo(pos);
                // Set before PointAt so the stored focal distance matches the new look-at point.
                Frame.SetFocalDistance(focal);
                Frame.GetCamera().PointAt(look_at);
            }
        }

        /// <summary>
        /// Each change handler writes straight into the frame, so edits take effect before OK is
        /// clicked.
        /// </summary>
        private void m_rot_ControlChanged(object sender, EventArgs e)
        {
            Frame.SetRoll(m_rot.Value);
        }

        private void m_hfov_ControlChanged(object sender, EventArgs e)
        {
            Frame.SetHFOV(m_hfov.Value);
        }

        private void m_vfov_ControlChanged(object sender, EventArgs e)
        {
            Frame.SetVFOV(m_vfov.Value);
        }

        private void m_position_ControlChanged(object sender, EventArgs e)
        {
            // The bar holds a vector, which ToPos turns into the point type that SetPosition
            // takes.
            Frame.SetPosition(m_position.Value.ToPos());
        }

        /// <summary>
        /// Pushes frame values into the bars; the only call in this file is at the end of the
        /// constructor.
        /// </summary>
        private void Refresh()
        {
            // Frame is read once into a local so that the look-at calculation below uses the same
            // object throughout.
            LcAnCameraKeyFrame cam_frame = Frame;
            // Uncaptured bars show the values of the frame passed to the constructor rather than
            // the frame being edited.
            m_position.Value = (m_position.Capture ? cam_frame.GetPosition() : m_original_frame.GetPosition()).ToVector3D();
            if (m_look_at.Capture)
            {
                // A frame without a focal distance takes the edit state's, so the look-at point
                // below can always be derived. This writes to the frame during refresh.
                if (!cam_frame.HasFocalDistance())
                    cam_frame.SetFocalDistance(EditState.GetFocalDistance());
                // Look-at is position plus view direction scaled by focal distance, e.g. position
                // (1,0,0), view (0,1,0), focal 10 gives (1,10,0).
                Vector3D look_at = cam_frame.GetCamera().ViewDir() * cam_frame.GetFocalDistance();
                // Adding the position turns the scaled direction into a point in the same space as
                // the position; without it the bar would show an offset relative to the camera.
                look_at += cam_frame.GetPosition().ToVector3D();
                m_look_at.Value = look_at;
            }
            // Each angle bar chooses its source independently, so a mix of captured and uncaptured
            // bars shows values from both frames at once.
            m_vfov.Value = m_vfov.Capture ? cam_frame.GetVFOV() : m_original_frame.GetVFOV();
            m_hfov.Value = m_hfov.Capture ? cam_frame.GetHFOV() : m_original_frame.GetHFOV();
            m_rot.Value = m_rot.Capture ? cam_frame.GetRoll() : m_original_frame.GetRoll();
        }
    }
}
