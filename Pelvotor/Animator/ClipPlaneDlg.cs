/*
 * Builds the sheet for editing a clipping plane keyframe by laying out the controls of a
 * ClipPlaneBar inside a group box. The bar is filled from the frame's EditPlanes result when the
 * sheet is built, and when OK is clicked its ClipPlanes are written back through SetPlanes. The
 * m_clip_bar field carries the edited planes between construction and the OK handler. Each control
 * is added to its container and then to a layout, which gives it its cell placement.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Common;
    using Autodesk.Pelvotor.Gui.Interface;
    using Autodesk.Pelvotor.Gui.Logic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// A sheet control for editing clipping plane keyframes
    /// </summary>
    public class ClipPlaneDlg : KeyFrameDlg<LcAnClipKeyFrame>
    {
        /// <summary>
        /// Construct a clip plane dialogue
        /// </summary>
        /// <param name="frame"></param>
        public ClipPlaneDlg(LcAnClipKeyFrame frame)
          : base(frame)
        {
            // add the plane controls
            m_clip_bar = new ClipPlaneBar();
            AddGridCell(new LogLabel(), new CellProperties(2, 0, 1, 1, AlignH.Left, AlignV.Top, NWDirection.X));
            LogGroupBox gb = new LogGroupBox();
            gb.Text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_SectionPlanes");
            AddGridCell(gb, new CellProperties(0, 2, 9, 1, AlignH.Left, AlignV.Top, NWDirection.XY));
            // This inner grid belongs to the group box contents, so the cell values given to it
            // position controls inside the box, not in the sheet's own grid.
            IControlLayout layout = gb.Contents.Layout.AddGridPanel();
            //
            gb.Contents.AddControl(m_clip_bar.List);
            // The list is added twice: as a child of the contents, and to the layout so that it
            // can take CellProperties.
            layout.AddControl(m_clip_bar.List).CellProperties = new CellProperties(
              0, 0, 4, 1,
              AlignH.Left, AlignV.Top, NWDirection.XY);
            //
            LogContainer button_box = new LogContainer();
            // Spacing is turned off both on this box and on each button placed in it.
            button_box.InternalSpacing = false;
            gb.Contents.AddControl(button_box);
            layout.AddControl(button_box).CellProperties = new CellProperties(
              0, 1, 1, 1,
              AlignH.Left, AlignV.Top, NWDirection.XY);
            // A horizontal flow panel puts the Add and Delete buttons in a row, in the order they
            // are added.
            IControlLayout button_layout = button_box.Layout.AddFlowPanel(LayoutDirection.Horizontal, false);
            button_box.AddControl(m_clip_bar.AddButton);
            button_layout.AddControl(m_clip_bar.AddButton);
            m_clip_bar.AddButton.ExternalSpacing = false;
            button_box.AddControl(m_clip_bar.DeleteButton);
            button_layout.AddControl(m_clip_bar.DeleteButton);
            m_clip_bar.DeleteButton.ExternalSpacing = false;
            //
            AddGridCellOther(m_clip_bar.DistControlLabel,
              new CellProperties(
                0, 2, 1, 1,
                AlignH.Right, AlignV.Top, NWDirection.X),
                gb.Contents, layout);
            // AddGridCellOther places the control in the group box contents and its grid rather
            // than the sheet's grid. Each label and its control share the same second
            // CellProperties value; the label uses 0 and right alignment, the control uses 3 and
            // left alignment.
            AddGridCellOther(m_clip_bar.DistControl,
              new CellProperties(
                3, 2, 1, 1,
                AlignH.Left, AlignV.Top, NWDirection.XY),
                gb.Contents, layout);
            //
            AddGridCellOther(m_clip_bar.PlaneControlLabel,
              new CellProperties(
                0, 3, 1, 1,
                AlignH.Right, AlignV.Top, NWDirection.X),
                gb.Contents, layout);
            AddGridCellOther(m_clip_bar.PlaneControl,
              new CellProperties(
                3, 3, 1, 1,
                AlignH.Left, AlignV.Top, NWDirection.XY),
                gb.Contents, layout);
            //
            AddGridCellOther(m_clip_bar.EnableControlLabel,
              new CellProperties(
                0, 4, 1, 1,
                AlignH.Right, AlignV.Top, NWDirection.X),
                gb.Contents, layout);
            AddGridCellOther(m_clip_bar.EnableControl,
              new CellProperties(
                3, 4, 1, 1,
                AlignH.Left, AlignV.Top, NWDirection.XY),
                gb.Contents, layout);

            // interpolation control
            AddInterpolate(3);
            //
            m_clip_bar.ClipPlanes = frame.EditPlanes();
            //
            OKClicked += new CancelEventHandler(ClipPlaneDlg_OKClicked);
        }

        /// <summary>
        /// Holds the plane list being edited until OK writes it back.
        /// </summary>
        private ClipPlaneBar m_clip_bar;

        /// <summary>
        /// The event args are never changed, so OK is never cancelled here.
        /// </summary>
        private void ClipPlaneDlg_OKClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Writes the planes edited in the bar back to the keyframe.
            Frame.SetPlanes(m_clip_bar.ClipPlanes);
        }
    }
}
