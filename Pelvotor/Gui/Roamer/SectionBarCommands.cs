/*
 * Backs the sectioning commands: each command's CanExecute sets its Enabled, On, Visible, Value or
 * DisplayText from the clip plane set of the main document's current viewpoint, and its OnExecute
 * changes that set. Clip plane changes follow one sequence: BeginEdit with a localized name, copy
 * the current viewpoint, edit the copy's ClipPlanes, CopyFrom the copy back, then EndEdit, so each
 * action is one named edit. Most changing methods do nothing until m_state_watcher is set on main
 * window load; it is cleared on close. Viewpoint changes are compared with a snapshot to refresh
 * the section command group, and three gizmo handlers are registered for the window's lifetime.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Roamer.Interop;
    /// <summary>
    /// Public methods come in CanExecute and OnExecute pairs whose prefixes match command names
    /// such as those in m_enable_command_names; the last instance built is kept in m_instance.
    /// </summary>
    public class SectionBarCommands : NWCommandHandler
    {
        /// <summary>
        /// Stores itself as the shared instance and hooks two handlers to the main window's Load
        /// event. Both remove themselves from Load when they run, so watching and gizmo setup
        /// happen once, after the window exists. Until BeginWatch runs, m_state_watcher stays false
        /// and the editing methods that check it return without changes.
        /// </summary>
        public SectionBarCommands()
        {
            SectionBarCommands.m_instance = this;
            NWForm.ApplicationMainWnd.Load += new EventHandler(BeginWatch);
            NWForm.ApplicationMainWnd.Load += new EventHandler(SetupGizmoHandler);
        }

        /// <summary>
        /// Returns the most recently constructed instance, or null once the main window has closed
        /// and MainWindowClosed has cleared it.
        /// </summary>
        public static SectionBarCommands Instance => SectionBarCommands.m_instance;

        /// <summary>
        /// False for a clear document, when there is no clip plane set or current plane, or when
        /// the current plane is disabled; the set's own Enabled flag is not consulted here.
        /// </summary>
        public static bool CurrentPlaneEnabled()
        {
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear)
                return false;
            ClipPlane currentPlane = SectionBarCommands.GetCurrentPlane();
            return currentPlane != null && currentPlane.Enabled;
        }

        /// <summary>
        /// Returns null when the current viewpoint has no clip plane set; otherwise the set's
        /// current plane, which may itself be null.
        /// </summary>
        public static ClipPlane GetCurrentPlane()
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            return clipPlaneSet == null ? null : clipPlaneSet.CurrentPlane;
        }

        /// <summary>
        /// Looks up a plane by index in the live set; the index is passed through unchecked, and
        /// the shown callers pass 0 to 5 or the set's current index.
        /// </summary>
        private static ClipPlane GetPlane(int plane_idx)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            return clipPlaneSet == null ? null : clipPlaneSet.Get(plane_idx);
        }

        /// <summary>
        /// Maps an alignment to localized text for the alignment command. The map is built on the
        /// first call with the six axis alignments and reused afterwards; any alignment not in it,
        /// such as View, FromFaceNormal, FromPlaneNormal or None, gets the Custom text, which is
        /// looked up on every such call.
        /// </summary>
        private static string GetAlignmentDisplayText(ClipPlaneAlignment alignment)
        {
            if (SectionBarCommands.m_alignment_displaytext_map == null)
            {
                SectionBarCommands.m_alignment_displaytext_map = new Dictionary<ClipPlaneAlignment, string>();
                SectionBarCommands.m_alignment_displaytext_map.Add(ClipPlaneAlignment.ClipPlaneAlignmentTop, LcUResource.FindString("RoamerGUI_PlaneAlignmentNameTop"));
                SectionBarCommands.m_alignment_displaytext_map.Add(ClipPlaneAlignment.ClipPlaneAlignmentBottom, LcUResource.FindString("RoamerGUI_PlaneAlignmentNameBottom"));
                SectionBarCommands.m_alignment_displaytext_map.Add(ClipPlaneAlignment.ClipPlaneAlignmentLeft, LcUResource.FindString("RoamerGUI_PlaneAlignmentNameLeft"));
                SectionBarCommands.m_alignment_displaytext_map.Add(ClipPlaneAlignment.ClipPlaneAlignmentRight, LcUResource.FindString("RoamerGUI_PlaneAlignmentNameRight"));
                SectionBarCommands.m_alignment_displaytext_map.Add(ClipPlaneAlignment.ClipPlaneAlignmentBack, LcUResource.FindString("RoamerGUI_PlaneAlignmentNameBack"));
                SectionBarCommands.m_alignment_displaytext_map.Add(ClipPlaneAlignment.ClipPlaneAlignmentFront, LcUResource.FindString("RoamerGUI_PlaneAlignmentNameFront"));
            }
            return SectionBarCommands.m_alignment_displaytext_map.ContainsKey(alignment) ? SectionBarCommands.m_alignment_displaytext_map[alignment] : LcUResource.FindString("RoamerGUI_PlaneAlignmentNameCustom");
        }

        /// <summary>
        /// Null when the document has no state; the partition supplies the up and front vectors
        /// that the axis alignments use.
        /// </summary>
        public static LcOaPartition GetPartition()
        {
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            return state == null ? null : ((LcOpState)state).GetPartition();
        }

        /// <summary>
        /// Reads the clip planes of the current viewpoint's Value for inspection. The editing
        /// methods in this class never modify what this returns; they change a CreateCopy of the
        /// viewpoint and write it back with CopyFrom.
        /// </summary>
        public static ClipPlaneSet GetClipPlaneSet()
        {
            return Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.Value.ClipPlanes;
        }

        /// <summary>
        /// Null when the document has no state.
        /// </summary>
        private static LcOaViewer GetViewer()
        {
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            return state == null ? null : ((LcOpState)state).GetViewer();
        }

        /// <summary>
        /// Gives the box that new planes are placed in. With no clip plane set it returns the unit
        /// cube from (0,0,0) to (1,1,1); otherwise the set's Range, or, when that Range is empty,
        /// the navigator's bounding box, which may still be empty.
        /// </summary>
        private static BoundingBox3D GetCurrentRange()
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (clipPlaneSet == null)
                return new BoundingBox3D(new Point3D(0.0, 0.0, 0.0), new Point3D(1.0, 1.0, 1.0));
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            BoundingBox3D range = clipPlaneSet.Range;
            if (range.IsEmpty)
                range = ((LcNvNavBase)((LcOpState)state).GetViewer().GetNavigator()).GetBoundingBox();
            return range;
        }

        /// <summary>
        /// Centre of the clip box, read from the document state's current clip plane set rather
        /// than through the viewpoint; ResizeBox keeps this point fixed.
        /// </summary>
        private static Point3D GetClipVolLocation()
        {
            return ((LcOpState)Autodesk.Pelvotor.Api.Application.MainDocument.State).GetCurrentClipPlaneSet().Box.Center;
        }

        /// <summary>
        /// Edge lengths of the clip box, from the same source as GetClipVolLocation; used to fill
        /// the size fields and the axes a resize leaves unchanged.
        /// </summary>
        private static Vector3D GetClipVolSize()
        {
            return ((LcOpState)Autodesk.Pelvotor.Api.Application.MainDocument.State).GetCurrentClipPlaneSet().Box.Size;
        }

        /// <summary>
        /// Largest value of n·p over the eight corners of the box spanned by min and max: per axis
        /// it takes max where the normal component is positive and min otherwise, which maximizes
        /// each term. Swapping the two points gives the smallest value. Example: n = (0.6, 0, 0.8),
        /// min (0,0,0), max (10,5,2) gives 0.6·10 + 0 + 0.8·2 = 7.6; swapped it gives 0.
        /// </summary>
        private static double calc_max_dist(UnitVector3D n, Point3D min, Point3D max)
        {
            double dotX = (n[0] > 0.0 ? max[0] : min[0]) * n[0];
            double dotXY = dotX + (n[1] > 0.0 ? max[1] : min[1]) * n[1];
            return dotXY + (n[2] > 0.0 ? max[2] : min[2]) * n[2];
        }

        /// <summary>
        /// Gives the band of plane Distance values, along the given normal, over which a plane
        /// still cuts the section range. The range is the live set's Range or, when that is empty,
        /// the navigator's bounding box; with no viewer, or when both are empty, both limits are 0.
        /// </summary>
        public static void GetPlaneDistanceLimits(
          UnitVector3D normal,
          out double min_dist,
          out double max_dist)
        {
            LcOaViewer viewer = SectionBarCommands.GetViewer();
            if (viewer == null)
            {
                max_dist = min_dist = 0.0;
            }
            else
            {
                BoundingBox3D range = SectionBarCommands.GetClipPlaneSet().Range;
                if (range.IsEmpty)
                    range = ((LcNvNavBase)viewer.GetNavigator()).GetBoundingBox();
                if (range.IsEmpty)
                {
                    max_dist = min_dist = 0.0;
                }
                else
                {
                    // farthest is the largest signed distance of the range along the normal and
                    // nearest the smallest. Example: normal (0,0,1), range z from 2 to 10 gives
                    // farthest = 10 and nearest = 2.
                    double farthest = SectionBarCommands.calc_max_dist(normal, range.Min, range.Max);
                    double nearest = SectionBarCommands.calc_max_dist(normal, range.Max, range.Min);
                    // The band is widened by 0.1% about its centre so a plane lying exactly on a
                    // face of the box is strictly inside. Continuing the example: mid 6, halfSpan
                    // 4, widened 4.004, so max_dist 10.004 and min_dist 1.996.
                    double mid = (farthest + nearest) * 0.5;
                    double halfSpan = (farthest - nearest) * 0.5;
                    double widenedHalfSpan = halfSpan * 1.001;
                    max_dist = mid + widenedHalfSpan;
                    min_dist = mid - widenedHalfSpan;
                }
            }
        }

        /// <summary>
        /// Makes plane_idx current and enables it in one edit named by
        /// RoamerGUI_OM_SECTION_CURRENT. Returns false without editing when there is no set, the
        /// document is clear, or the plane is already current and enabled; an already current but
        /// disabled plane is still enabled. Unlike most editors here it does not check
        /// m_state_watcher itself; the combo handler that calls it does.
        /// </summary>
        public bool SetCurrentPlane(int plane_idx)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (clipPlaneSet == null || Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || (clipPlaneSet.CurrentPlaneIndex == plane_idx && clipPlaneSet.CurrentPlane.Enabled))
                return false;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(LcUResource.FindString("RoamerGUI_OM_SECTION_CURRENT"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            clipPlanes.CurrentPlaneIndex = plane_idx;
            ClipPlane plane = clipPlanes.Get(plane_idx);
            // Initialisation comes before enabling so a plane still in its initial state gets an
            // alignment and position before it starts to cut.
            SectionBarCommands.EnsurePlaneInitialised(plane);
            plane.Enabled = true;
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
            return true;
        }

        /// <summary>
        /// Moves a plane so its Distance becomes move_to, translating along its normal by the
        /// difference read from the live set. Example: Distance 3, move_to 5, normal (0,0,1) gives
        /// a translation of (0,0,2). When the set is Linked the whole set is transformed, so every
        /// plane shifts by that same vector; otherwise only this plane moves, after initialisation.
        /// </summary>
        private void MovePlanesByPlane(double move_to, int plane_idx)
        {
            if (!this.m_state_watcher)
                return;
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (clipPlaneSet == null)
                return;
            ClipPlane clipPlane = clipPlaneSet.Get(plane_idx);
            double offset = move_to - clipPlane.Distance;
            UnitVector3D normal = clipPlane.Normal;
            Vector3D v = normal.Multiply(offset);
            Transform3D translation = Transform3D.CreateTranslation(v);
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(LcUResource.FindString("RoamerGUI_SECTION_SectionPlaneMove"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            if (clipPlanes.Linked)
            {
                clipPlanes.Transform(translation);
            }
            else
            {
                ClipPlane plane = clipPlanes.Get(plane_idx);
                SectionBarCommands.EnsurePlaneInitialised(plane);
                plane.ApplyTransform(translation);
            }
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Applies the same move to whichever plane is current; does nothing when there is no set.
        /// </summary>
        private void MovePlanesByCurrent(double move_to)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (clipPlaneSet == null)
                return;
            this.MovePlanesByPlane(move_to, clipPlaneSet.CurrentPlaneIndex);
        }

        /// <summary>
        /// Shifts the clip box by translation in one edit named by RoamerGUI_SECTION_UndoBoxMove,
        /// leaving its size unchanged.
        /// </summary>
        private void MoveBoxBy(Vector3D translation)
        {
            if (!this.m_state_watcher)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(LcUResource.FindString("RoamerGUI_SECTION_UndoBoxMove"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            BoundingBox3D box = clipPlanes.Box;
            box = box.Translate(translation);
            clipPlanes.Box = box;
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Resizes the clip box around its current centre. Each non-positive component is replaced
        /// by the current size on that axis, and if a component is still non-positive nothing
        /// changes. Example: current size (4,6,8), centre (0,0,0), request (10,0,-1) becomes
        /// (10,6,8), giving a box from (-5,-3,-4) to (5,3,4).
        /// </summary>
        private void ResizeBox(Vector3D new_size)
        {
            if (!this.m_state_watcher)
                return;
            Vector3D clipVolSize = SectionBarCommands.GetClipVolSize();
            // This equality test runs before the substitution below, so a request that only
            // matches the current size after its zeros are replaced still goes through as an edit.
            if (new_size == clipVolSize)
                return;
            if (new_size.X <= 0.0)
                new_size = new Vector3D(clipVolSize.X, new_size.Y, new_size.Z);
            if (new_size.Y <= 0.0)
                new_size = new Vector3D(new_size.X, clipVolSize.Y, new_size.Z);
            if (new_size.Z <= 0.0)
                new_size = new Vector3D(new_size.X, new_size.Y, clipVolSize.Z);
            if (new_size.X <= 0.0 || new_size.Y <= 0.0 || new_size.Z <= 0.0)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_SECTION_UndoSizeBox"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            Point3D clipVolLocation = SectionBarCommands.GetClipVolLocation();
            // Half the new size on either side of the old centre keeps the centre fixed while the
            // extents change.
            Point3D min = clipVolLocation - new_size / 2.0;
            Point3D max = clipVolLocation + new_size / 2.0;
            clipPlanes.Box = new BoundingBox3D(min, max);
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Converts a stored integer to a mode: 1 is Box, while 0 and every other value is
        /// Unlimited.
        /// </summary>
        private static ClipPlaneSetMode PlaneModeFromInt(int i)
        {
            switch (i)
            {
                case 0:
                    return ClipPlaneSetMode.ClipPlaneSetModeUnlimited;
                case 1:
                    return ClipPlaneSetMode.ClipPlaneSetModeBox;
                default:
                    return ClipPlaneSetMode.ClipPlaneSetModeUnlimited;
            }
        }

        /// <summary>
        /// Inverse of PlaneModeFromInt: Box gives 1 and every other mode gives 0, so Box and
        /// Unlimited both survive a round trip.
        /// </summary>
        private static int PlaneModeToInt(ClipPlaneSetMode mode)
        {
            if (mode != ClipPlaneSetMode.ClipPlaneSetModeUnlimited)
            {
                if (mode == ClipPlaneSetMode.ClipPlaneSetModeBox)
                    return 1;
            }
            else
                return 0;
            return 0;
        }

        /// <summary>
        /// Shared state logic for the alignment toggles: disabled for a clear document, no set, box
        /// mode, sectioning switched off, or no current plane; otherwise enabled and shown on only
        /// when the current plane's alignment equals a.
        /// </summary>
        private static void AlignmentCanExecute(ToggleCommand cmd, ClipPlaneAlignment a)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox || !clipPlaneSet.Enabled)
            {
                cmd.Enabled = false;
            }
            else
            {
                ClipPlane currentPlane = clipPlaneSet.CurrentPlane;
                if (currentPlane == null)
                {
                    cmd.Enabled = false;
                }
                else
                {
                    cmd.On = currentPlane.Alignment == a;
                    cmd.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Aligns a plane to the view through the camera's focal point, which is the camera
        /// position plus the view direction times the focal distance; for example position
        /// (0,0,10), direction (0,0,-1) and distance 4 give (0,0,6). The camera is read from the
        /// live viewer before the edit starts, and the plane is then pulled into the distance band
        /// by AdjustPlaneToRange.
        /// </summary>
        private void ApplyAlignView(int plane_idx, UnitVector3D normal)
        {
            if (!this.m_state_watcher)
                return;
            LcOaViewer viewer = SectionBarCommands.GetViewer();
            if (viewer == null)
                return;
            LcNvCamera camera = ((LcNvNavBase)viewer.GetNavigator()).GetViewPoint().GetCamera();
            double focalDistance = LcRmUtils.GetFocalDistance(viewer);
            Point3D focalPoint = camera.GetPosition().Add(camera.ViewDir().Multiply(focalDistance));
            string undoName = LcUResource.FindString("RoamerGUI_UNDO_SECTION_PLANE_TYPE_CHANGE");
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(undoName);
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            ClipPlane plane = clipPlanes.Get(plane_idx);
            SectionBarCommands.EnsurePlaneInitialised(plane);
            plane.AlignToPick(ClipPlaneAlignment.ClipPlaneAlignmentView, focalPoint, normal);
            SectionBarCommands.AdjustPlaneToRange(plane);
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Aligns a plane to one of the six axis orientations, taken relative to the partition's up
        /// and front vectors, then clamps it into the distance band so it still cuts the model.
        /// </summary>
        private void ApplyAlign(int plane_idx, ClipPlaneAlignment a)
        {
            if (!this.m_state_watcher)
                return;
            string undoName = LcUResource.FindString("RoamerGUI_UNDO_SECTION_PLANE_TYPE_CHANGE");
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(undoName);
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            ClipPlane plane = clipPlanes.Get(plane_idx);
            SectionBarCommands.EnsurePlaneInitialised(plane);
            UnitVector3D upVector = ((LcOpState)state).GetPartition().GetUpVector();
            UnitVector3D frontVector = ((LcOpState)state).GetPartition().GetFrontVector();
            plane.AlignToOrientation(a, upVector, frontVector);
            SectionBarCommands.AdjustPlaneToRange(plane);
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Places a plane from a pick result. The direction is flipped when it does not point along
        /// selectvec, so facingDir·selectvec is positive unless the two are perpendicular. The
        /// picked point is then pushed along facingDir by one hundred-thousandth of the picked
        /// fragment's local box diagonal, e.g. 0.0005 for a diagonal of 50, so the plane sits just
        /// off the picked point rather than on it.
        /// </summary>
        private void ApplySectionPick(
          int plane_idx,
          UnitVector3D pickdir,
          Point3D pt,
          ClipPlaneAlignment align,
          LcOaFragment frag,
          UnitVector3D selectvec)
        {
            if (!this.m_state_watcher)
                return;
            UnitVector3D facingDir = pickdir.Dot((Vector3D)selectvec) <= 0.0 ? pickdir.Negate() : pickdir;
            double length = frag.GetLocalBox().Size.Length;
            Vector3D v = facingDir * (length / 100000.0);
            Point3D p = pt + v;
            string undoName = LcUResource.FindString("RoamerGUI_UNDO_SECTION_PLANE_TYPE_CHANGE");
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(undoName);
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            BoundingBox3D range = clipPlanes.Range;
            // An explicit range is grown to contain the new point; an empty range stays empty,
            // which elsewhere means the navigator's bounding box is used. Unlike the view and axis
            // alignments, no clamp to the distance band follows.
            if (!range.IsEmpty)
            {
                range = range.Extend(p);
                clipPlanes.Range = range;
            }
            ClipPlane plane = clipPlanes.Get(plane_idx);
            SectionBarCommands.EnsurePlaneInitialised(plane);
            plane.AlignToPick(align, p, facingDir);
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Clamps a plane's Distance into the band from GetPlaneDistanceLimits by translating along
        /// its normal by the shortfall or excess. Example: band 1.996 to 10.004 and Distance 12
        /// give d = -1.996, leaving Distance 10.004. The band is computed from the live set's
        /// range, not from the copy being edited; when both limits are 0, any non-zero Distance is
        /// moved to 0.
        /// </summary>
        private static void AdjustPlaneToRange(ClipPlane edit_cp)
        {
            UnitVector3D normal = edit_cp.Normal;
            double min_dist;
            double max_dist;
            SectionBarCommands.GetPlaneDistanceLimits(normal, out min_dist, out max_dist);
            double distance = edit_cp.Distance;
            double d = 0.0;
            if (distance < min_dist)
                d = min_dist - distance;
            else if (distance > max_dist)
                d = max_dist - distance;
            if (d == 0.0)
                return;
            Vector3D v = normal.Multiply(d);
            Transform3D translation = Transform3D.CreateTranslation(v);
            edit_cp.ApplyTransform(translation);
        }

        /// <summary>
        /// Routes an alignment request: the six axis alignments go to ApplyAlign; FromFaceNormal
        /// and FromPlaneNormal take a line or plane pick from the kernel and return without change
        /// when the pick has no viewer; View uses the current camera's view direction as the
        /// normal. Any other alignment, such as None, falls through the switch and does nothing.
        /// </summary>
        public void AlignPlane(int plane_idx, ClipPlaneAlignment a)
        {
            switch (a)
            {
                case ClipPlaneAlignment.ClipPlaneAlignmentTop:
                case ClipPlaneAlignment.ClipPlaneAlignmentBottom:
                case ClipPlaneAlignment.ClipPlaneAlignmentBack:
                case ClipPlaneAlignment.ClipPlaneAlignmentFront:
                case ClipPlaneAlignment.ClipPlaneAlignmentLeft:
                case ClipPlaneAlignment.ClipPlaneAlignmentRight:
                    this.ApplyAlign(plane_idx, a);
                    break;
                case ClipPlaneAlignment.ClipPlaneAlignmentFromFaceNormal:
                    // The line pick supplies a direction and the plane pick below a normal; both
                    // also give the point, fragment and away vector that ApplySectionPick uses to
                    // orient and place the plane.
                    LcRmSectionPickReturn sectionLinePick = LcRmUtils.GetSectionLinePick((LcOpKernel)Autodesk.Pelvotor.Api.Application.MainDocument.State);
                    if (sectionLinePick.GetViewer() == null)
                        break;
                    this.ApplySectionPick(plane_idx, sectionLinePick.GetDirection(), sectionLinePick.GetPoint(), ClipPlaneAlignment.ClipPlaneAlignmentFromFaceNormal, sectionLinePick.GetFragment(), sectionLinePick.GetAwayVec());
                    break;
                case ClipPlaneAlignment.ClipPlaneAlignmentFromPlaneNormal:
                    LcRmSectionPickReturn sectionPlanePick = LcRmUtils.GetSectionPlanePick((LcOpKernel)Autodesk.Pelvotor.Api.Application.MainDocument.State);
                    if (sectionPlanePick.GetViewer() == null)
                        break;
                    this.ApplySectionPick(plane_idx, sectionPlanePick.GetNormal(), sectionPlanePick.GetPoint(), ClipPlaneAlignment.ClipPlaneAlignmentFromPlaneNormal, sectionPlanePick.GetFragment(), sectionPlanePick.GetAwayVec());
                    break;
                case ClipPlaneAlignment.ClipPlaneAlignmentView:
                    LcOwDocument state3 = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                    // The normal comes from the camera of the current viewpoint, while
                    // ApplyAlignView takes the focal point from the live viewer's camera.
                    ApplyAlignView(plane_idx, new UnitVector3D(Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.Value.InternalViewpoint.GetCamera().ViewDir()));
                    break;
            }
        }

        /// <summary>
        /// An empty range, which comes from an empty selection, falls back to the default clip
        /// volume near the focal point; otherwise the set is fitted to the selection's box. Only
        /// the copy passed in is changed, inside the caller's edit.
        /// </summary>
        private void SetSectionToSelection(ClipPlaneSet edit_cps, BoundingBox3D newRange)
        {
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            if (newRange.IsEmpty)
                this.SetDefaultClipVolume(edit_cps);
            else
                edit_cps.FitToBox(newRange);
        }

        /// <summary>
        /// Disabled when the document is clear, there is no set, or sectioning is off. Otherwise
        /// enabled and shown on only when a plane exists at plane_idx and is enabled; On is reset
        /// to false first so a missing plane shows off.
        /// </summary>
        private void SectionEnableCanExecuteImpl(ToggleCommand cmd, int plane_idx)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || !clipPlaneSet.Enabled)
            {
                cmd.Enabled = false;
            }
            else
            {
                cmd.Enabled = true;
                ClipPlane plane = SectionBarCommands.GetPlane(plane_idx);
                cmd.On = false;
                if (!(plane != null))
                    return;
                cmd.On = plane.Enabled;
            }
        }

        /// <summary>
        /// Flips one plane's enabled state through SetSectionEnable, which supplies the watcher
        /// check and the undo name; plane_idx must name an existing plane in the live set.
        /// </summary>
        private void ToggleSectionEnable(int plane_idx)
        {
            ClipPlane plane = SectionBarCommands.GetPlane(plane_idx);
            this.SetSectionEnable(plane_idx, !plane.Enabled);
        }

        /// <summary>
        /// True when the active gizmo is the section rotate or translate gizmo, or the section
        /// scale gizmo when allow_scale is set. The scale test uses &amp; on bools, which binds
        /// tighter than || and looser than ==, so it reads as (scale gizmo) and allow_scale.
        /// </summary>
        private static bool IsOurGizmo(bool allow_scale)
        {
            LcOpKernelToolGizmoType gizmoType = ((LcOpKernelTool)Autodesk.Pelvotor.Api.Application.MainDocument.State).GetGizmoType();
            return gizmoType == LcOpKernelToolGizmoType.eSECTION_GIZMO_ROTATE || gizmoType == LcOpKernelToolGizmoType.eSECTION_GIZMO_SCALE & allow_scale || gizmoType == LcOpKernelToolGizmoType.eSECTION_GIZMO_TRANSLATE;
        }

        /// <summary>
        /// Places a plane that is still in its initial state: its alignment, or Front when it has
        /// none, at the look-at point pulled into the current range shrunk by 10% of its size on
        /// each side. Example: range (0,0,0) to (10,20,30) shrinks to (1,2,3) to (9,18,27), so
        /// look-at (15,5,-4) becomes (9,5,3). Planes already placed are left untouched, so every
        /// editor can call this before changing a plane.
        /// </summary>
        private static void EnsurePlaneInitialised(ClipPlane edit_cp)
        {
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            if (edit_cp.State != ClipPlaneState.ClipPlaneStateInitial)
                return;
            ClipPlaneAlignment a = edit_cp.Alignment;
            if (a == ClipPlaneAlignment.ClipPlaneAlignmentNone)
                a = ClipPlaneAlignment.ClipPlaneAlignmentFront;
            UnitVector3D upVector = ((LcOpState)state).GetPartition().GetUpVector();
            UnitVector3D frontVector = ((LcOpState)state).GetPartition().GetFrontVector();
            LcOaViewer viewer = SectionBarCommands.GetViewer();
            Point3D lookAtPoint;
            // Without a viewer the origin is used as the look-at point; with an empty range that
            // point is used unclamped.
            if (viewer != null)
                lookAtPoint = LcRmUtils.GetLookAtPoint(viewer);
            else
                lookAtPoint = new Point3D(0.0, 0.0, 0.0);
            Point3D pt = lookAtPoint;
            BoundingBox3D currentRange = SectionBarCommands.GetCurrentRange();
            if (!currentRange.IsEmpty)
            {
                Point3D min = currentRange.Min;
                Point3D max = currentRange.Max;
                Vector3D v = currentRange.Size * 0.1;
                BoundingBox3D innerBox = new BoundingBox3D(min + v, max - v);
                pt = innerBox.ClosestPoint(lookAtPoint);
            }
            edit_cp.Initialize(a, pt, upVector, frontVector);
            // Then, unless the translate or rotate section gizmo is already active, the translate
            // gizmo is activated; an active scale gizmo does not count here, unlike in
            // SetDefaultClipVolume.
            if (SectionBarCommands.IsOurGizmo(false))
                return;
            GizmoUtils.SetGizmoActive(LcOpKernelToolGizmoType.eSECTION_GIZMO_TRANSLATE, true);
        }

        /// <summary>
        /// Sets one plane's enabled state in an edit whose name says enable or disable. Returns
        /// without editing when the state already matches; a plane being enabled for the first time
        /// is placed by EnsurePlaneInitialised before it is switched on.
        /// </summary>
        public void SetSectionEnable(int plane_idx, bool enable)
        {
            if (!this.m_state_watcher)
                return;
            bool enabled = SectionBarCommands.GetPlane(plane_idx).Enabled;
            if (enabled == enable)
                return;
            string undoName = LcUResource.FindString("RoamerGUI_UNDO_SECTION_PLANE_ENABLE");
            if (!enable)
                undoName = LcUResource.FindString("RoamerGUI_UNDO_SECTION_PLANE_DISABLE");
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(undoName);
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            ClipPlane plane = clipPlanes.Get(plane_idx);
            SectionBarCommands.EnsurePlaneInitialised(plane);
            plane.Enabled = enable;
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Sets whether the planes move together; MovePlanesByPlane transforms the whole set when
        /// Linked is true.
        /// </summary>
        public void LinkSectionPlanes(bool new_value)
        {
            if (!this.m_state_watcher)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(LcUResource.FindString("RoamerGUI_UNDO_SECTION_PLANE_LINK"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            clipPlanes.Linked = new_value;
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Sets a cubic clip box near the focal point and clears the range. The cube is centred at
        /// the point of the navigator's bounding box closest to the focal point; its side is 40% of
        /// a width found by interpolating the front and back values from GetFrustumParameters by
        /// where the focal distance lies between near and far. Example: near 1, far 101, focal 26
        /// give fraction 0.25; front 2, back 42 give width 12 and side 4.8.
        /// </summary>
        private void SetDefaultClipVolume(ClipPlaneSet clipVol)
        {
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            LcOaViewer viewer = ((LcOpState)state).GetViewer();
            LcNvCamera camera = ((LcNvNavBase)viewer.GetNavigator()).GetViewPoint().GetCamera();
            BoundingBox3D boundingBox = ((LcNvNavBase)((LcOpState)state).GetViewer().GetNavigator()).GetBoundingBox();
            double focalDistance = LcRmUtils.GetFocalDistance(viewer);
            Vector3D v = camera.ViewDir() * focalDistance;
            Point3D point = camera.GetPosition() + v;
            Point3D p = boundingBox.ClosestPoint(point);
            double front = 0.0;
            double back = 0.0;
            double near = camera.GetNear();
            double far = camera.GetFar();
            double depthRange = far - near;
            LcRmUtils.GetFrustumParameters(viewer, ref front, ref back);
            double fraction = (focalDistance - near) / depthRange;
            double width = front + (back - front) * fraction;
            Vector3D size = boundingBox.Size;
            double largestExtent = Math.Max(size[0], Math.Max(size[1], size[2]));
            // A bounding box with no positive extent on any axis leaves the set unchanged.
            if (largestExtent <= 0.0)
                return;
            // A non-positive width, or one wider than the model's largest extent, is replaced by
            // that extent; for example a largest extent of 30 and a width of 50 give side 12.
            if (width <= 0.0 || width > largestExtent)
                width = largestExtent;
            double side = width * 0.4;
            Vector3D halfSize = new Vector3D(side / 2.0, side / 2.0, side / 2.0);
            Point3D max = p + halfSize;
            Point3D min = p - halfSize;
            clipVol.Box = new BoundingBox3D(min, max);
            // An empty range makes later range lookups, such as GetCurrentRange and
            // GetPlaneDistanceLimits, fall back to the navigator's bounding box.
            clipVol.Range = BoundingBox3D.Empty;
            // Here an active scale gizmo counts as a section gizmo and is kept; otherwise the
            // translate gizmo is activated.
            if (SectionBarCommands.IsOurGizmo(true))
                return;
            GizmoUtils.SetGizmoActive(LcOpKernelToolGizmoType.eSECTION_GIZMO_TRANSLATE, true);
        }

        /// <summary>
        /// Counts the enabled planes over all Size() entries of the given set.
        /// </summary>
        private int CountActiveClipPlanes(ClipPlaneSet cps)
        {
            int count = 0;
            for (int index = 0; index < cps.Size(); ++index)
            {
                if (cps.Get(index).Enabled)
                    ++count;
            }
            return count;
        }

        /// <summary>
        /// In plane mode with no plane enabled, makes plane 0 current, places it if new and enables
        /// it, so turning sectioning on cuts something. Box mode and sets with any enabled plane
        /// are left as they are.
        /// </summary>
        private void SetOptionalDefaults(ClipPlaneSet edit_cps)
        {
            if (edit_cps.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox || this.CountActiveClipPlanes(edit_cps) != 0)
                return;
            edit_cps.CurrentPlaneIndex = 0;
            ClipPlane currentPlane = edit_cps.CurrentPlane;
            SectionBarCommands.EnsurePlaneInitialised(currentPlane);
            currentPlane.Enabled = true;
        }

        /// <summary>
        /// Position shown in the X, Y and Z fields and used as the rotation pivot: the clip box
        /// centre in box mode, otherwise the current plane's origin.
        /// </summary>
        private static Point3D GetCurrentPlaneBoxPos()
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            return clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox ? SectionBarCommands.GetClipVolLocation() : ((Autodesk.Pelvotor.Api.ClipPlane)SectionBarCommands.GetCurrentPlane()).Origin;
        }

        /// <summary>
        /// Moves the current plane or box so one coordinate of its position reaches e.NewValue; the
        /// other two axes get zero offset. Example: position (2,3,4), ord_idx 1 and new value 10
        /// give v = (0,7,0). The undo name depends on box or plane mode, and the translation is
        /// applied to the copy's current plane index in either mode.
        /// </summary>
        private void PlaneVolCoordOnExecute(
          FloatCommand cmd,
          FloatCommandEventArgs e,
          int ord_idx)
        {
            if (!this.m_state_watcher)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            if (state == null)
                return;
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            Point3D currentPlaneBoxPos = SectionBarCommands.GetCurrentPlaneBoxPos();
            Vector3D v = new Vector3D(ord_idx == 0 ? e.NewValue - currentPlaneBoxPos[0] : 0.0, ord_idx == 1 ? e.NewValue - currentPlaneBoxPos[1] : 0.0, ord_idx == 2 ? e.NewValue - currentPlaneBoxPos[2] : 0.0);
            ((LcOpKernel)state).BeginEdit(LcUResource.FindString(clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox ? "RoamerGUI_Section_Undo_Box_Translate" : "RoamerGUI_Section_Undo_Plane_Translate"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            int currentPlaneIndex = viewpoint.ClipPlanes.CurrentPlaneIndex;
            viewpoint.ClipPlanes.Translate(currentPlaneIndex, v);
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Disabled for a clear document or no set; otherwise shows coordinate ord_idx of the plane
        /// or box position as a linear value.
        /// </summary>
        private void PlaneVolCoordCanExecute(FloatCommand cmd, int ord_idx)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null)
            {
                cmd.Enabled = false;
            }
            else
            {
                cmd.UnitMode = UnitType.Linear;
                cmd.Enabled = true;
                cmd.Value = SectionBarCommands.GetCurrentPlaneBoxPos()[ord_idx];
            }
        }

        /// <summary>
        /// Factors the transform and returns only its rotation as X, Y, Z Euler angles; translation
        /// and scale are dropped.
        /// </summary>
        private Vector3D FactorTransformToEulerAngles(Transform3D trans)
        {
            Rotation3D rotation = trans.Factor().Rotation;
            EulerAngleResult eulerAngles = rotation.ToEulerAngles();
            return new Vector3D(eulerAngles.X, eulerAngles.Y, eulerAngles.Z);
        }

        /// <summary>
        /// Sets one Euler angle of the current plane or box transform to e.NewValue. The delta is
        /// taken on that axis only, e.g. a shown X of 30 and an entered 45 give (15,0,0), and
        /// turned into a rotation. The transform is shifted so the pivot from GetCurrentPlaneBoxPos
        /// sits at the origin, the rotation is composed, and the shift is undone, so the plane or
        /// box turns about its own position.
        /// </summary>
        private void PlaneVolRotOnExecute(
          FloatCommand cmd,
          FloatCommandEventArgs e,
          int ord_idx)
        {
            if (!this.m_state_watcher)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            if (state == null)
                return;
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            Transform3D transform = clipPlaneSet.GetTransform(clipPlaneSet.CurrentPlaneIndex);
            Vector3D currentAngles = this.FactorTransformToEulerAngles(transform);
            Vector3D v = new Vector3D(ord_idx == 0 ? e.NewValue - currentAngles[0] : 0.0, ord_idx == 1 ? e.NewValue - currentAngles[1] : 0.0, ord_idx == 2 ? e.NewValue - currentAngles[2] : 0.0);
            Rotation3D rotation = VecUtils.RotationFromXYZ(v);
            Transform3D rotationTransform = new Transform3D(rotation);
            Transform3D currentTransform = new Transform3D(transform);
            Vector3D pivot = SectionBarCommands.GetCurrentPlaneBoxPos().ToVector3D();
            Transform3D atOrigin = Transform3D.TranslateRight(pivot.Negate(), currentTransform);
            Transform3D rotatedAtOrigin = Transform3D.Multiply(atOrigin, rotationTransform);
            Transform3D newTransform = Transform3D.TranslateRight(pivot, rotatedAtOrigin);
            ((LcOpKernel)state).BeginEdit(LcUResource.FindString(clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox ? "RoamerGUI_Section_Undo_Box_Rotate" : "RoamerGUI_Section_Undo_Plane_Rotate"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            clipPlanes.SetTransform(clipPlanes.CurrentPlaneIndex, newTransform);
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Disabled for a clear document or no set; otherwise shows angle ord_idx of the current
        /// transform's rotation as an angular value.
        /// </summary>
        private void PlaneVolRotCanExecute(FloatCommand cmd, int ord_idx)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null)
            {
                cmd.Enabled = false;
            }
            else
            {
                cmd.UnitMode = UnitType.Angular;
                cmd.Enabled = true;
                Transform3D transform = clipPlaneSet.GetTransform(clipPlaneSet.CurrentPlaneIndex);
                cmd.Value = this.FactorTransformToEulerAngles(transform)[ord_idx];
            }
        }

        /// <summary>
        /// Replaces one axis of the current box size with e.NewValue and hands the result to
        /// ResizeBox, e.g. size (4,6,8), ord_idx 2 and value 12 give (4,6,12). A non-positive entry
        /// is turned back into the current size by ResizeBox.
        /// </summary>
        private void VolSizeOnExecute(FloatCommand cmd, FloatCommandEventArgs e, int ord_idx)
        {
            Vector3D clipVolSize = SectionBarCommands.GetClipVolSize();
            Vector3D new_size = new Vector3D(ord_idx == 0 ? e.NewValue : clipVolSize[0], ord_idx == 1 ? e.NewValue : clipVolSize[1], ord_idx == 2 ? e.NewValue : clipVolSize[2]);
            this.ResizeBox(new_size);
        }

        /// <summary>
        /// Size fields apply only to box mode: in plane mode, or with no set or a clear document,
        /// they are disabled and show 0.
        /// </summary>
        private void VolSizeCanExecute(FloatCommand cmd, int ord_idx)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeUnlimited)
            {
                cmd.Enabled = false;
                cmd.Value = 0.0;
            }
            else
            {
                cmd.UnitMode = UnitType.Linear;
                cmd.Enabled = true;
                cmd.Value = SectionBarCommands.GetClipVolSize()[ord_idx];
            }
        }

        /// <summary>
        /// When the current plane's position lies outside the view frustum, moves the plane to the
        /// fetch centre that LcRmUtils computes for the viewer and the plane, in one edit. Nothing
        /// happens when the position is already in view or no fetch centre is returned.
        /// </summary>
        private static void OptionalFetchPlaneGizmo()
        {
            Point3D plane_pos = SectionBarCommands.GetCurrentPlaneBoxPos();
            LcOaViewer viewer = SectionBarCommands.GetViewer();
            if (LcRmUtils.IsPointInViewFrustum(viewer, plane_pos))
                return;
            ClipPlane currentPlane = SectionBarCommands.GetCurrentPlane();
            Point3D fetchPlaneCentre = LcRmUtils.GetFetchPlaneCentre(viewer, currentPlane.Plane);
            if (fetchPlaneCentre == null)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            if (state == null)
                return;
            ((LcOpKernel)state).BeginEdit(LcUResource.FindString("RoamerGUI_Section_Undo_Find_Gizmo"));
            // The offset is fetch centre minus current position, so translating by it brings the
            // plane's position onto the fetch centre.
            Vector3D v = fetchPlaneCentre - SectionBarCommands.GetCurrentPlaneBoxPos();
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            int currentPlaneIndex = viewpoint.ClipPlanes.CurrentPlaneIndex;
            viewpoint.ClipPlanes.Translate(currentPlaneIndex, v);
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// In an animation sheet the toggle is disabled but still shows whether sectioning is on;
        /// for a clear document or no set it is disabled and off; otherwise it is enabled and shows
        /// the set's Enabled flag.
        /// </summary>
        public void RoamerGUI_OM_SECTION_MASTER_ENABLE_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheetType == SheetType.Animation)
                cmd.Enabled = false;
            else if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null)
            {
                cmd.Enabled = false;
                cmd.On = false;
                return;
            }
            else
                cmd.Enabled = true;
            cmd.On = clipPlaneSet.Enabled;
        }

        /// <summary>
        /// Flips sectioning for the current viewpoint in one edit, named for disabling when the set
        /// is on and for enabling when it is off. Turning on also runs SetOptionalDefaults on the
        /// copy and switches the ribbon to the sectioning tab.
        /// </summary>
        public void RoamerGUI_OM_SECTION_MASTER_ENABLE_OnExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null)
                return;
            string undoName = LcUResource.FindString("RoamerGUI_UNDO_SECTION_PLANE_MASTER_ENABLE");
            if (clipPlaneSet.Enabled)
                undoName = LcUResource.FindString("RoamerGUI_UNDO_SECTION_PLANE_MASTER_DISABLE");
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(undoName);
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            bool enabled = clipPlanes.Enabled;
            clipPlanes.Enabled = !enabled;
            if (!enabled)
            {
                this.SetOptionalDefaults(clipPlanes);
                MainWindow.SetActiveTab("ID_RibbonTab_SectioningTools");
            }
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Fills the plane combo with the six enable command names the first time it has no items;
        /// later calls leave the items alone. It is enabled only in plane mode and selects the
        /// current plane index, and its text is the resource RoamerGUI_PlaneSelectionComboText{0}
        /// used as a format string with the text of the matching enable command. The current index
        /// indexes m_enable_command_names, so it must lie between 0 and 5.
        /// </summary>
        public void RoamerGUI_OM_SECTION_CURRENT_CanExecute(ComboCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || !clipPlaneSet.Enabled)
            {
                cmd.Enabled = false;
            }
            else
            {
                if (cmd.GetValidValues().Count == 0)
                {
                    foreach (string enableCommandName in SectionBarCommands.m_enable_command_names)
                        cmd.AddItem(enableCommandName);
                }
                cmd.Enabled = clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeUnlimited;
                int currentPlaneIndex = clipPlaneSet.CurrentPlaneIndex;
                IToggleCommand toggleCommand = CommandManager.FindCommand(SectionBarCommands.m_enable_command_names[currentPlaneIndex]) as IToggleCommand;
                cmd.DisplayText = string.Format(LcUResource.FindString("RoamerGUI_PlaneSelectionComboText{0}"), ((IBaseCommand)toggleCommand).Text);
                cmd.CurrentItem = currentPlaneIndex;
            }
        }

        /// <summary>
        /// The combo's item index serves as the plane index, since items were added in plane order;
        /// SetCurrentPlane ignores a choice that is already current and enabled.
        /// </summary>
        public void RoamerGUI_OM_SECTION_CURRENT_OnExecute(
          ComboCommand cmd,
          ComboCommandEventArgs e)
        {
            if (!this.m_state_watcher)
                return;
            this.SetCurrentPlane(e.NewValue);
        }

        /// <summary>
        /// The six numbered enable commands map to plane indices 0 to 5, each with one CanExecute
        /// and one OnExecute.
        /// </summary>
        public void RoamerGUI_OM_SECTION_ENABLE_1_CanExecute(ToggleCommand cmd)
        {
            this.SectionEnableCanExecuteImpl(cmd, 0);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_1_OnExecute(ToggleCommand cmd)
        {
            this.ToggleSectionEnable(0);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_2_CanExecute(ToggleCommand cmd)
        {
            this.SectionEnableCanExecuteImpl(cmd, 1);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_2_OnExecute(ToggleCommand cmd)
        {
            this.ToggleSectionEnable(1);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_3_CanExecute(ToggleCommand cmd)
        {
            this.SectionEnableCanExecuteImpl(cmd, 2);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_3_OnExecute(ToggleCommand cmd)
        {
            this.ToggleSectionEnable(2);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_4_CanExecute(ToggleCommand cmd)
        {
            this.SectionEnableCanExecuteImpl(cmd, 3);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_4_OnExecute(ToggleCommand cmd)
        {
            this.ToggleSectionEnable(3);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_5_CanExecute(ToggleCommand cmd)
        {
            this.SectionEnableCanExecuteImpl(cmd, 4);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_5_OnExecute(ToggleCommand cmd)
        {
            this.ToggleSectionEnable(4);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_6_CanExecute(ToggleCommand cmd)
        {
            this.SectionEnableCanExecuteImpl(cmd, 5);
        }

        public void RoamerGUI_OM_SECTION_ENABLE_6_OnExecute(ToggleCommand cmd)
        {
            this.ToggleSectionEnable(5);
        }

        /// <summary>
        /// Shows the current plane's alignment as text, Custom for anything other than the six axis
        /// directions. GetCurrentPlane must return a plane whenever sectioning is on, since its
        /// Alignment is read directly.
        /// </summary>
        public void RoamerGUI_OM_SECTION_ALIGNMENT_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || !clipPlaneSet.Enabled)
            {
                cmd.Enabled = false;
            }
            else
            {
                cmd.Enabled = true;
                ClipPlaneAlignment alignment = SectionBarCommands.GetCurrentPlane().Alignment;
                cmd.DisplayText = SectionBarCommands.GetAlignmentDisplayText(alignment);
            }
        }

        /// <summary>
        /// Shown on in plane (unlimited) mode; disabled when sectioning is off.
        /// </summary>
        public void RoamerGUI_OM_SECTION_Mode_Planes_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || !clipPlaneSet.Enabled)
            {
                cmd.Enabled = false;
            }
            else
            {
                cmd.Enabled = true;
                cmd.On = clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeUnlimited;
            }
        }

        /// <summary>
        /// Switches the set to plane mode in one edit; ignored before watching starts, for a clear
        /// document, with no set, or when already in plane mode.
        /// </summary>
        public void RoamerGUI_OM_SECTION_Mode_Planes_OnExecute(ToggleCommand cmd)
        {
            if (!this.m_state_watcher || Autodesk.Pelvotor.Api.Application.MainDocument.IsClear)
                return;
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (clipPlaneSet == null || clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeUnlimited)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_SECTION_SetPlanesMode"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            clipPlanes.Mode = ClipPlaneSetMode.ClipPlaneSetModeUnlimited;
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Shown on in box mode; disabled when sectioning is off.
        /// </summary>
        public void RoamerGUI_OM_SECTION_Mode_Box_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || !clipPlaneSet.Enabled)
            {
                cmd.Enabled = false;
            }
            else
            {
                cmd.Enabled = true;
                cmd.On = clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox;
            }
        }

        /// <summary>
        /// Switches to box mode in one edit; when the set has no box yet, a default cube near the
        /// focal point is created in the same edit.
        /// </summary>
        public void RoamerGUI_OM_SECTION_Mode_Box_OnExecute(ToggleCommand cmd)
        {
            if (!this.m_state_watcher || Autodesk.Pelvotor.Api.Application.MainDocument.IsClear)
                return;
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (clipPlaneSet == null || ClipPlaneSetMode.ClipPlaneSetModeBox == clipPlaneSet.Mode)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ((LcOpKernel)state).BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_SECTION_SetBoxMode"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            clipPlanes.Mode = ClipPlaneSetMode.ClipPlaneSetModeBox;
            if (clipPlanes.Box.IsEmpty)
                this.SetDefaultClipVolume(clipPlanes);
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Flips Linked through LinkSectionPlanes, which carries the watcher check.
        /// </summary>
        public void RoamerGUI_OM_SECTION_LINK_PLANES_OnExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (clipPlaneSet == null)
                return;
            this.LinkSectionPlanes(!clipPlaneSet.Linked);
        }

        /// <summary>
        /// Linking is offered only in plane mode; the toggle reflects the set's Linked flag.
        /// </summary>
        public void RoamerGUI_OM_SECTION_LINK_PLANES_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || !clipPlaneSet.Enabled)
            {
                cmd.Enabled = false;
            }
            else
            {
                cmd.Enabled = clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeUnlimited;
                cmd.On = clipPlaneSet.Linked;
            }
        }

        /// <summary>
        /// Aligns the current plane to the view; its state comes from AlignmentCanExecute like the
        /// other alignment commands, so it shows on only when the current plane's alignment is
        /// View.
        /// </summary>
        public void RoamerGUI_OM_SECTION_ALIGN_OnExecute(ToggleCommand cmd)
        {
            int currentPlaneIndex = SectionBarCommands.GetClipPlaneSet().CurrentPlaneIndex;
            this.AlignPlane(currentPlaneIndex, ClipPlaneAlignment.ClipPlaneAlignmentView);
        }

        public void RoamerGUI_OM_SECTION_ALIGN_CanExecute(ToggleCommand cmd)
        {
            SectionBarCommands.AlignmentCanExecute(cmd, ClipPlaneAlignment.ClipPlaneAlignmentView);
        }

        /// <summary>
        /// Top, bottom, front, back, left and right each align the current plane to that axis
        /// through AlignPlane and share AlignmentCanExecute for their checked state.
        /// </summary>
        public void RoamerGUI_OM_SECTION_TOP_OnExecute(ToggleCommand cmd)
        {
            int currentPlaneIndex = SectionBarCommands.GetClipPlaneSet().CurrentPlaneIndex;
            this.AlignPlane(currentPlaneIndex, ClipPlaneAlignment.ClipPlaneAlignmentTop);
        }

        public void RoamerGUI_OM_SECTION_TOP_CanExecute(ToggleCommand cmd)
        {
            SectionBarCommands.AlignmentCanExecute(cmd, ClipPlaneAlignment.ClipPlaneAlignmentTop);
        }

        public void RoamerGUI_OM_SECTION_BOTTOM_OnExecute(ToggleCommand cmd)
        {
            int currentPlaneIndex = SectionBarCommands.GetClipPlaneSet().CurrentPlaneIndex;
            this.AlignPlane(currentPlaneIndex, ClipPlaneAlignment.ClipPlaneAlignmentBottom);
        }

        public void RoamerGUI_OM_SECTION_BOTTOM_CanExecute(ToggleCommand cmd)
        {
            SectionBarCommands.AlignmentCanExecute(cmd, ClipPlaneAlignment.ClipPlaneAlignmentBottom);
        }

        public void RoamerGUI_OM_SECTION_FRONT_OnExecute(ToggleCommand cmd)
        {
            int currentPlaneIndex = SectionBarCommands.GetClipPlaneSet().CurrentPlaneIndex;
            this.AlignPlane(currentPlaneIndex, ClipPlaneAlignment.ClipPlaneAlignmentFront);
        }

        public void RoamerGUI_OM_SECTION_FRONT_CanExecute(ToggleCommand cmd)
        {
            SectionBarCommands.AlignmentCanExecute(cmd, ClipPlaneAlignment.ClipPlaneAlignmentFront);
        }

        public void RoamerGUI_OM_SECTION_BACK_OnExecute(ToggleCommand cmd)
        {
            int currentPlaneIndex = SectionBarCommands.GetClipPlaneSet().CurrentPlaneIndex;
            this.AlignPlane(currentPlaneIndex, ClipPlaneAlignment.ClipPlaneAlignmentBack);
        }

        public void RoamerGUI_OM_SECTION_BACK_CanExecute(ToggleCommand cmd)
        {
            SectionBarCommands.AlignmentCanExecute(cmd, ClipPlaneAlignment.ClipPlaneAlignmentBack);
        }

        public void RoamerGUI_OM_SECTION_LEFT_OnExecute(ToggleCommand cmd)
        {
            int currentPlaneIndex = SectionBarCommands.GetClipPlaneSet().CurrentPlaneIndex;
            this.AlignPlane(currentPlaneIndex, ClipPlaneAlignment.ClipPlaneAlignmentLeft);
        }

        public void RoamerGUI_OM_SECTION_LEFT_CanExecute(ToggleCommand cmd)
        {
            SectionBarCommands.AlignmentCanExecute(cmd, ClipPlaneAlignment.ClipPlaneAlignmentLeft);
        }

        public void RoamerGUI_OM_SECTION_RIGHT_OnExecute(ToggleCommand cmd)
        {
            int currentPlaneIndex = SectionBarCommands.GetClipPlaneSet().CurrentPlaneIndex;
            this.AlignPlane(currentPlaneIndex, ClipPlaneAlignment.ClipPlaneAlignmentRight);
        }

        public void RoamerGUI_OM_SECTION_RIGHT_CanExecute(ToggleCommand cmd)
        {
            SectionBarCommands.AlignmentCanExecute(cmd, ClipPlaneAlignment.ClipPlaneAlignmentRight);
        }

        /// <summary>
        /// FROMLINE and FROMPLANE take the alignment from a pick in the view: a line pick's
        /// direction or a plane pick's normal respectively.
        /// </summary>
        public void RoamerGUI_OM_SECTION_FROMLINE_OnExecute(ToggleCommand cmd)
        {
            int currentPlaneIndex = SectionBarCommands.GetClipPlaneSet().CurrentPlaneIndex;
            this.AlignPlane(currentPlaneIndex, ClipPlaneAlignment.ClipPlaneAlignmentFromFaceNormal);
        }

        public void RoamerGUI_OM_SECTION_FROMLINE_CanExecute(ToggleCommand cmd)
        {
            SectionBarCommands.AlignmentCanExecute(cmd, ClipPlaneAlignment.ClipPlaneAlignmentFromFaceNormal);
        }

        public void RoamerGUI_OM_SECTION_FROMPLANE_OnExecute(ToggleCommand cmd)
        {
            int currentPlaneIndex = SectionBarCommands.GetClipPlaneSet().CurrentPlaneIndex;
            this.AlignPlane(currentPlaneIndex, ClipPlaneAlignment.ClipPlaneAlignmentFromPlaneNormal);
        }

        public void RoamerGUI_OM_SECTION_FROMPLANE_CanExecute(ToggleCommand cmd)
        {
            SectionBarCommands.AlignmentCanExecute(cmd, ClipPlaneAlignment.ClipPlaneAlignmentFromPlaneNormal);
        }

        /// <summary>
        /// The unit label commands only set their text to the current linear or angular unit
        /// abbreviation.
        /// </summary>
        public void RoamerGUI_OM_SECTION_LinearUnitsLabel_CanExecute(ToggleCommand cmd)
        {
            cmd.DisplayText = UnitWatcher.LinearUnitAbbreviation;
        }

        public void RoamerGUI_OM_SECTION_AngularUnitsLabel_CanExecute(ToggleCommand cmd)
        {
            cmd.DisplayText = UnitWatcher.AngularUnitAbbreviation;
        }

        /// <summary>
        /// Position fields: ord_idx 0, 1 and 2 stand for X, Y and Z throughout the float commands
        /// below.
        /// </summary>
        public void RoamerGUI_OM_SECTION_X_POS_CanExecute(FloatCommand cmd)
        {
            this.PlaneVolCoordCanExecute(cmd, 0);
        }

        public void RoamerGUI_OM_SECTION_X_POS_OnExecute(FloatCommand cmd, FloatCommandEventArgs e)
        {
            this.PlaneVolCoordOnExecute(cmd, e, 0);
        }

        public void RoamerGUI_OM_SECTION_Y_POS_CanExecute(FloatCommand cmd)
        {
            this.PlaneVolCoordCanExecute(cmd, 1);
        }

        public void RoamerGUI_OM_SECTION_Y_POS_OnExecute(FloatCommand cmd, FloatCommandEventArgs e)
        {
            this.PlaneVolCoordOnExecute(cmd, e, 1);
        }

        public void RoamerGUI_OM_SECTION_Z_POS_CanExecute(FloatCommand cmd)
        {
            this.PlaneVolCoordCanExecute(cmd, 2);
        }

        public void RoamerGUI_OM_SECTION_Z_POS_OnExecute(FloatCommand cmd, FloatCommandEventArgs e)
        {
            this.PlaneVolCoordOnExecute(cmd, e, 2);
        }

        /// <summary>
        /// Rotation fields each edit one Euler angle, turning about the plane or box position.
        /// </summary>
        public void RoamerGUI_OM_SECTION_X_ROT_CanExecute(FloatCommand cmd)
        {
            this.PlaneVolRotCanExecute(cmd, 0);
        }

        public void RoamerGUI_OM_SECTION_X_ROT_OnExecute(FloatCommand cmd, FloatCommandEventArgs e)
        {
            this.PlaneVolRotOnExecute(cmd, e, 0);
        }

        public void RoamerGUI_OM_SECTION_Y_ROT_CanExecute(FloatCommand cmd)
        {
            this.PlaneVolRotCanExecute(cmd, 1);
        }

        public void RoamerGUI_OM_SECTION_Y_ROT_OnExecute(FloatCommand cmd, FloatCommandEventArgs e)
        {
            this.PlaneVolRotOnExecute(cmd, e, 1);
        }

        public void RoamerGUI_OM_SECTION_Z_ROT_CanExecute(FloatCommand cmd)
        {
            this.PlaneVolRotCanExecute(cmd, 2);
        }

        public void RoamerGUI_OM_SECTION_Z_ROT_OnExecute(FloatCommand cmd, FloatCommandEventArgs e)
        {
            this.PlaneVolRotOnExecute(cmd, e, 2);
        }

        /// <summary>
        /// Size fields edit one edge length of the clip box each.
        /// </summary>
        public void RoamerGUI_OM_SECTION_X_SIZE_CanExecute(FloatCommand cmd)
        {
            this.VolSizeCanExecute(cmd, 0);
        }

        public void RoamerGUI_OM_SECTION_X_SIZE_OnExecute(FloatCommand cmd, FloatCommandEventArgs e)
        {
            this.VolSizeOnExecute(cmd, e, 0);
        }

        public void RoamerGUI_OM_SECTION_Y_SIZE_CanExecute(FloatCommand cmd)
        {
            this.VolSizeCanExecute(cmd, 1);
        }

        public void RoamerGUI_OM_SECTION_Y_SIZE_OnExecute(FloatCommand cmd, FloatCommandEventArgs e)
        {
            this.VolSizeOnExecute(cmd, e, 1);
        }

        public void RoamerGUI_OM_SECTION_Z_SIZE_CanExecute(FloatCommand cmd)
        {
            this.VolSizeCanExecute(cmd, 2);
        }

        public void RoamerGUI_OM_SECTION_Z_SIZE_OnExecute(FloatCommand cmd, FloatCommandEventArgs e)
        {
            this.VolSizeOnExecute(cmd, e, 2);
        }

        /// <summary>
        /// Enable toggle for the current plane: hidden in box mode, visible but disabled when
        /// sectioning is off or unavailable, and otherwise handled like the numbered enable
        /// commands for the current index.
        /// </summary>
        public void RoamerGUI_OM_SECTION_ENABLE_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || !clipPlaneSet.Enabled)
            {
                cmd.Visible = true;
                cmd.Enabled = false;
            }
            else
            {
                if (clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox)
                {
                    cmd.Visible = false;
                    return;
                }
                else
                    cmd.Visible = true;
                int currentPlaneIndex = clipPlaneSet.CurrentPlaneIndex;
                this.SectionEnableCanExecuteImpl(cmd, currentPlaneIndex);
            }
        }

        /// <summary>
        /// Flips the current plane's enabled state; ignored in box mode, for a clear document or
        /// with no set.
        /// </summary>
        public void RoamerGUI_OM_SECTION_ENABLE_OnExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || ClipPlaneSetMode.ClipPlaneSetModeBox == clipPlaneSet.Mode)
                return;
            this.ToggleSectionEnable(clipPlaneSet.CurrentPlaneIndex);
        }

        /// <summary>
        /// Fits the section to the bounding box of the selected items in one edit; with nothing
        /// selected the default clip volume near the focal point is used instead. The fitting
        /// itself is done by the set's FitToBox.
        /// </summary>
        public void RoamerGUI_OM_SECTION_FIT_SELECTION_OnExecute(ToggleCommand command)
        {
            if (!this.m_state_watcher)
                return;
            Document mainDocument = Autodesk.Pelvotor.Api.Application.MainDocument;
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            BoundingBox3D newRange;
            ModelItemCollection selectedItems = mainDocument.CurrentSelection.SelectedItems;
            if (selectedItems.IsEmpty)
                newRange = BoundingBox3D.Empty;
            else
                newRange = selectedItems.BoundingBox(true);
            ((LcOpKernel)state).BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_FIT_SELECTION"));
            Viewpoint viewpoint = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
            ClipPlaneSet clipPlanes = viewpoint.ClipPlanes;
            this.SetSectionToSelection(clipPlanes, newRange);
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(viewpoint);
            ((LcOpKernel)state).EndEdit();
        }

        /// <summary>
        /// Enabled when sectioning is on and the document state has a partition; when sectioning is
        /// off it is shown but disabled.
        /// </summary>
        public void RoamerGUI_OM_SECTION_FIT_SELECTION_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || !clipPlaneSet.Enabled)
            {
                cmd.Visible = true;
                cmd.Enabled = false;
            }
            else
                cmd.Enabled = SectionBarCommands.GetPartition() != null;
        }

        /// <summary>
        /// Opens a modal dialog prefilled with the current box size and resizes the box to the
        /// entered vector on OK; any other result leaves the box as it is. Non-positive components
        /// keep their current size through ResizeBox.
        /// </summary>
        public void RoamerGUI_SECTION_ClipVol_Size_OnExecute(ToggleCommand command)
        {
            if (!this.m_state_watcher)
                return;
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            ClipPlaneSet currentClipPlaneSet = ((LcOpState)state).GetCurrentClipPlaneSet();
            Vector3D clipVolSize = SectionBarCommands.GetClipVolSize();
            VecEntryDialog vecEntryDialog = VecEntryDialog.CreateDialog(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_SECTION_SizeBoxDlg"), (IDialogParent)NWForm.ApplicationMainWnd);
            vecEntryDialog.CurrentValue = clipVolSize;
            if (vecEntryDialog.ShowModal() != NWDialogResult.OK)
                return;
            this.ResizeBox(vecEntryDialog.CurrentValue);
        }

        /// <summary>
        /// Shown only in box mode with sectioning on; hidden and disabled otherwise.
        /// </summary>
        public void RoamerGUI_SECTION_ClipVol_Size_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null || !clipPlaneSet.Enabled)
            {
                cmd.Visible = false;
                cmd.Enabled = false;
            }
            else
            {
                cmd.Visible = clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox;
                cmd.Enabled = clipPlaneSet.Enabled;
            }
        }

        /// <summary>
        /// Runs once on main window load: subscribes to the current viewpoint's Changed event, sets
        /// m_state_watcher so edits are accepted, arranges cleanup on close, and unhooks itself
        /// from Load.
        /// </summary>
        private void BeginWatch(object sender, EventArgs e)
        {
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.Changed += new EventHandler<EventArgs>(this.OnCurrentViewpointChanged);
            this.m_state_watcher = true;
            NWForm.ApplicationMainWnd.Closed += new EventHandler(this.MainWindowClosed);
            NWForm.ApplicationMainWnd.Load -= new EventHandler(this.BeginWatch);
        }

        /// <summary>
        /// Refreshes the section command group only when the clip plane set differs from the last
        /// snapshot, so viewpoint changes that leave the planes alone cause no refresh. The
        /// snapshot starts as a new ClipPlaneSet and is updated by copying after each refresh.
        /// </summary>
        public void OnCurrentViewpointChanged(object sender, EventArgs args)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (clipPlaneSet.ValueEquals(this.m_previous_value))
                return;
            CommandManager.InvokeCommandGroupChanged("RoamerGUI_Section");
            this.m_previous_value.CopyFrom(clipPlaneSet);
        }

        /// <summary>
        /// Clears m_state_watcher first so later calls into the editing methods do nothing, then
        /// unsubscribes from viewpoint changes and drops the shared instance.
        /// </summary>
        private void MainWindowClosed(object sender, EventArgs e)
        {
            this.m_state_watcher = false;
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.Changed -= new EventHandler<EventArgs>(this.OnCurrentViewpointChanged);
            SectionBarCommands.m_instance = null;
        }

        /// <summary>
        /// Runs once on main window load: starts the base gizmo watch, creates and registers the
        /// translate, rotate and scale handlers, and hooks ShutdownGizmoHandler to the window's
        /// Closed event.
        /// </summary>
        private void SetupGizmoHandler(object sender, EventArgs e)
        {
            BaseSectionGizmoHandler.BeginWatch();
            this.m_trans_handler = new SectionGizmoTranslateHandler();
            this.m_trans_handler.RegisterGizmo();
            this.m_rot_handler = new SectionGizmoRotateHandler();
            this.m_rot_handler.RegisterGizmo();
            this.m_scale_handler = new SectionGizmoScaleHandler();
            this.m_scale_handler.RegisterGizmo();
            NWForm.ApplicationMainWnd.Closed += new EventHandler(this.ShutdownGizmoHandler);
            NWForm.ApplicationMainWnd.Load -= new EventHandler(this.SetupGizmoHandler);
        }

        /// <summary>
        /// Deregisters and releases each handler that still exists, ends the base watch and unhooks
        /// itself from Closed, reversing SetupGizmoHandler.
        /// </summary>
        public void ShutdownGizmoHandler(object sender, EventArgs e)
        {
            if (this.m_trans_handler != null)
            {
                this.m_trans_handler.DeregisterGizmo();
                this.m_trans_handler = null;
            }
            if (this.m_rot_handler != null)
            {
                this.m_rot_handler.DeregisterGizmo();
                this.m_rot_handler = null;
            }
            if (this.m_scale_handler != null)
            {
                this.m_scale_handler.DeregisterGizmo();
                this.m_scale_handler = null;
            }
            BaseSectionGizmoHandler.EndWatch();
            NWForm.ApplicationMainWnd.Closed -= new EventHandler(this.ShutdownGizmoHandler);
        }

        /// <summary>
        /// Translate gizmo toggle: enabled when sectioning is on and either the current plane is
        /// enabled or the set is in box mode; shown on while the translate gizmo is active.
        /// </summary>
        public void RoamerGUI_OM_SECTION_TRANSLATE_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null)
            {
                cmd.Enabled = false;
                cmd.On = false;
            }
            else
            {
                cmd.Enabled = clipPlaneSet.Enabled && (SectionBarCommands.GetCurrentPlane().Enabled || clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox);
                cmd.On = ((LcOpKernelTool)Autodesk.Pelvotor.Api.Application.MainDocument.State).GetGizmoType() == LcOpKernelToolGizmoType.eSECTION_GIZMO_TRANSLATE;
            }
        }

        /// <summary>
        /// Toggles the translate gizmo. If no section gizmo was active before and the set is in
        /// plane mode, the current plane is then brought into view by OptionalFetchPlaneGizmo; the
        /// earlier gizmo state is read before toggling because the toggle changes it.
        /// </summary>
        public void RoamerGUI_OM_SECTION_TRANSLATE_OnExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            bool wasOurGizmo = SectionBarCommands.IsOurGizmo(true);
            GizmoUtils.ToggleGizmo(LcOpKernelToolGizmoType.eSECTION_GIZMO_TRANSLATE);
            if (clipPlaneSet != null && clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeUnlimited && !wasOurGizmo)
                SectionBarCommands.OptionalFetchPlaneGizmo();
        }

        /// <summary>
        /// Rotate gizmo toggle, enabled under the same rule as translate and shown on while the
        /// rotate gizmo is active.
        /// </summary>
        public void RoamerGUI_OM_SECTION_ROTATE_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null)
            {
                cmd.Enabled = false;
                cmd.On = false;
            }
            else
            {
                cmd.Enabled = clipPlaneSet.Enabled && (SectionBarCommands.GetCurrentPlane().Enabled || clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox);
                cmd.On = ((LcOpKernelTool)Autodesk.Pelvotor.Api.Application.MainDocument.State).GetGizmoType() == LcOpKernelToolGizmoType.eSECTION_GIZMO_ROTATE;
            }
        }

        /// <summary>
        /// Toggles the rotate gizmo, with the same plane fetch as translate when no section gizmo
        /// was active in plane mode.
        /// </summary>
        public void RoamerGUI_OM_SECTION_ROTATE_OnExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            bool wasOurGizmo = SectionBarCommands.IsOurGizmo(true);
            GizmoUtils.ToggleGizmo(LcOpKernelToolGizmoType.eSECTION_GIZMO_ROTATE);
            if (clipPlaneSet != null && clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeUnlimited && !wasOurGizmo)
                SectionBarCommands.OptionalFetchPlaneGizmo();
        }

        /// <summary>
        /// The scale gizmo is offered only in box mode with sectioning on.
        /// </summary>
        public void RoamerGUI_OM_SECTION_SCALE_CanExecute(ToggleCommand cmd)
        {
            ClipPlaneSet clipPlaneSet = SectionBarCommands.GetClipPlaneSet();
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || clipPlaneSet == null)
            {
                cmd.Enabled = false;
                cmd.On = false;
            }
            else
            {
                cmd.Enabled = clipPlaneSet.Enabled && clipPlaneSet.Mode == ClipPlaneSetMode.ClipPlaneSetModeBox;
                cmd.On = ((LcOpKernelTool)Autodesk.Pelvotor.Api.Application.MainDocument.State).GetGizmoType() == LcOpKernelToolGizmoType.eSECTION_GIZMO_SCALE;
            }
        }

        /// <summary>
        /// Toggles the scale gizmo without any plane fetch; its CanExecute enables it only in box
        /// mode.
        /// </summary>
        public void RoamerGUI_OM_SECTION_SCALE_OnExecute(ToggleCommand cmd)
        {
            GizmoUtils.ToggleGizmo(LcOpKernelToolGizmoType.eSECTION_GIZMO_SCALE);
        }

        /// <summary>
        /// Enable command names in plane index order: entry i controls plane i, and the plane combo
        /// lists them in this order.
        /// </summary>
        private static string[] m_enable_command_names = new string[6]
        {
      "RoamerGUI_OM_SECTION_ENABLE_1",
      "RoamerGUI_OM_SECTION_ENABLE_2",
      "RoamerGUI_OM_SECTION_ENABLE_3",
      "RoamerGUI_OM_SECTION_ENABLE_4",
      "RoamerGUI_OM_SECTION_ENABLE_5",
      "RoamerGUI_OM_SECTION_ENABLE_6"
        };
        /// <summary>
        /// Alignment display text, built on first use by GetAlignmentDisplayText.
        /// </summary>
        private static Dictionary<ClipPlaneAlignment, string> m_alignment_displaytext_map = (Dictionary<ClipPlaneAlignment, string>)null;
        /// <summary>
        /// Set by the constructor and cleared in MainWindowClosed.
        /// </summary>
        private static SectionBarCommands m_instance = null;
        /// <summary>
        /// True from BeginWatch until MainWindowClosed; the editing methods that check it return
        /// early while it is false.
        /// </summary>
        private bool m_state_watcher = false;
        /// <summary>
        /// Gizmo handlers, each non-null between SetupGizmoHandler and ShutdownGizmoHandler.
        /// </summary>
        private SectionGizmoTranslateHandler m_trans_handler;
        private SectionGizmoRotateHandler m_rot_handler;
        private SectionGizmoScaleHandler m_scale_handler;
        /// <summary>
        /// Copy of the clip plane set as last seen by OnCurrentViewpointChanged, used to detect
        /// real changes.
        /// </summary>
        private ClipPlaneSet m_previous_value = new ClipPlaneSet();
    }
}
