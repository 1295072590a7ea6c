/*
 * Runs an interactive two-corner rectangle tool for 2D takeoff markup, with status text taken from
 * the Linear rectangle resource strings. A left click creates a RectPolylineCommand holding the
 * first corner. The rectangle then finishes on either a second left click or the release of a drag
 * that the command recognised. Each mouse event snaps the point when the snap tool finds a target,
 * passes it to the command as the live cursor position and marks the overlay dirty, and Render
 * draws the command's preview markup. Escape, database changes and EndToolHandle end the command,
 * and RemoveCommand drops it so the next click starts over.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using Keys = System.Windows.Forms.Keys;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.TakeoffPlugin.VM;

    public class RectPolyLineToolHandle : Takeoff2DToolHandle
    {
        /// <summary>
        /// Set only in MouseDrag, once the command reports a real drag, and reset by MouseDown,
        /// MouseMove, MouseUp, Escape and EndToolHandle. It decides whether MouseUp finishes the
        /// rectangle and whether ForceRefreshMouseStatus replays a drag or a move.
        /// </summary>
        private bool m_mouse_drag;

        /// <summary>
        /// Null while no rectangle is in progress. HasOngoingCommand and every mouse handler branch
        /// on it, and RemoveCommand sets it back to null.
        /// </summary>
        private RectPolylineCommand m_polyline_command;

        public RectPolyLineToolHandle(MarkupToolMode mode)
            : base(mode)
        {
        }

        public override Cursor GetCursor(View view, KeyModifiers modifier)
        {
            return Cursor.Area;
        }

        public override bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            this.m_mouse_drag = false;

            if (button == (ushort)MouseButtons.Left)
            {
                // A left click with Shift held is reported as handled but adds no point.
                if (modifiers.HasFlag(KeyModifiers.ShiftKeyIsDown))
                {
                    return true;
                }

                // The previous snap is cleared first so that a stale snap marker does not survive
                // a click that fails to snap; a snapped point replaces the raw camera-space point.
                this.SnapResult = null;
                var point2d = this.WindowToCameraSpace(view, x, y);
                if (this.SnapTool.Snap(view, modifiers, x, y, timeOffset))
                {
                    this.SnapResult = this.SnapTool.GetSnapResult();
                    point2d = this.SnapResult.SnapPoint;
                }

                this.OverlayDirty = true;

                // On the first click the new command receives the first corner, and
                // BeginDragCursor records the press position in window coordinates, which
                // MouseDrag later checks through IsMouseDragging.
                if (this.m_polyline_command is null)
                {
                    this.m_polyline_command = new RectPolylineCommand(
                        this,
                        TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                    this.m_polyline_command.AddPoint(point2d);
                    this.m_polyline_command.BeginDragCursor(x, y);

                    var status_string = Application.Resources.TryGetString("TakeoffPlugin_Linear_Rectangle_Status_Creation");
                    TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(status_string));
                }
                else
                {
                    // On the second click the corner is added and the command is ended as
                    // completed. For example, a click at A, a release without a drag, then a click
                    // at B ends the command with points A and B.
                    this.m_polyline_command.AddPoint(point2d);
                    this.m_polyline_command.EndCommand(true);
                }

                return true;
            }

            // Right clicks are reported as handled but change nothing.
            if (button == (ushort)MouseButtons.Right)
            {
                return true;
            }

            return false;
        }

        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            // A release counts only after MouseDrag has marked a drag. After a plain click it
            // returns false, and the command keeps waiting for a second click.
            if (!this.m_mouse_drag)
            {
                return false;
            }

            this.m_mouse_drag = false;

            if (this.m_polyline_command is null)
            {
                return false;
            }

            this.SnapResult = null;

            // The flag is already cleared at this point, so a non-left release still ends the drag
            // but adds no point.
            if (button != (ushort)MouseButtons.Left)
            {
                return false;
            }

            var point2d = this.WindowToCameraSpace(view, x, y);
            if (this.SnapTool.Snap(view, modifiers, x, y, timeOffset))
            {
                this.SnapResult = this.SnapTool.GetSnapResult();
                point2d = this.SnapResult.SnapPoint;
            }

            // Releasing a drag supplies the second corner and ends the command, just as a second
            // click would.
            this.m_polyline_command.AddPoint(point2d);
            this.m_polyline_command.EndCommand(true);
            this.OverlayDirty = true;

            return true;
        }

        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            this.SnapResult = null;
            this.m_mouse_drag = false;
            // Positions outside the view are rejected before any snapping. The bounds are
            // inclusive, so x equal to view.Width still passes.
            if (x < 0 || x > view.Width || y < 0 || y > view.Height)
            {
                return false;
            }

            // Auto-pan runs only while drawing, and it may shift x and y through ref before they
            // are converted.
            if (this.m_polyline_command is not null)
            {
                this.AutoPanOnMouseReachViewBoundary(view, modifiers, ref x, ref y);
            }

            var point2d = this.WindowToCameraSpace(view, x, y);
            if (this.SnapTool.Snap(view, modifiers, x, y, timeOffset))
            {
                this.SnapResult = this.SnapTool.GetSnapResult();
                point2d = this.SnapResult.SnapPoint;
            }

            this.OverlayDirty = true;

            // With no command the move still updates the snap result and the overlay, so the snap
            // marker follows the cursor before the first click, yet the method returns false.
            if (this.m_polyline_command is null)
            {
                return false;
            }

            string status_string;
            if (this.m_mouse_drag)
            {
                status_string = Application.Resources.TryGetString("TakeoffPlugin_Linear_Rectangle_Status_Creation");
            }
            else
            {
                status_string = Application.Resources.TryGetString("TakeoffPlugin_Linear_Rectangle_Status_Click");
            }

            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(status_string));

            // Moves the free corner of the preview to the snapped or raw cursor point.
            this.m_polyline_command.SetCursorPos(point2d);

            return true;
        }

        public override bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            this.SnapResult = null;
            if (this.m_polyline_command is null)
            {
                return false;
            }

            // Drag events that the command does not yet count as a drag are left unhandled and
            // keep the flag false.
            if (!this.m_polyline_command.IsMouseDragging(x, y))
            {
                return false;
            }

            this.m_mouse_drag = true;

            this.AutoPanOnMouseReachViewBoundary(view, modifiers, ref x, ref y);

            var point2d = this.WindowToCameraSpace(view, x, y);
            if (this.SnapTool.Snap(view, modifiers, x, y, timeOffset))
            {
                this.SnapResult = this.SnapTool.GetSnapResult();
                point2d = this.SnapResult.SnapPoint;
            }

            this.m_polyline_command.SetCursorPos(point2d);
            this.OverlayDirty = true;

            return true;
        }

        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            // Escape cancels a rectangle in progress by ending the command with false. With no
            // command, Escape falls through to base.KeyDown.
            if (this.m_polyline_command is not null && ((int)Keys.Escape) == key)
            {
                this.m_mouse_drag = false;
                this.m_polyline_command.EndCommand(false);
                this.OverlayDirty = true;
                return true;
            }
            else if ((int)Keys.Delete == key && !this.HasOngoingCommand)
            {
                // Delete acts only when nothing is being drawn, and it removes the current
                // selection through a DeleteSelectCommand ended as completed.
                var delete_select_command = new DeleteSelectCommand(
                    this,
                    TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                delete_select_command.EndCommand(true);

                return true;
            }

            return base.KeyDown(view, modifier, key, timeOffset);
        }

        public override void Render(ITakeoffGraphics graphics)
        {
            if (this.m_polyline_command is not null)
            {
                var markup = this.m_polyline_command.GetRenderMarkup();

                if (markup is not null)
                {
                    // The HighlightVertex pass draws only the vertex backgrounds, and every other
                    // level draws the whole preview markup.
                    if (graphics.RenderLevel != OverlayRenderLevel.HighlightVertex)
                    {
                        markup.Draw(graphics, true, false);
                    }
                    else
                    {
                        markup.DrawVerticesBackground(graphics, true);
                    }
                }
            }

            base.Render(graphics);
        }

        public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
            // A database change cancels any rectangle in progress instead of completing it.
            this.EndToolHandle(false);
        }

        public override void SwitchToPanZoomTool()
        {
            if (this.m_polyline_command is not null)
            {
                var markup = this.m_polyline_command.GetRenderMarkup();

                if (markup is not null)
                {
                    // Only the preview's cursor position is cleared, and the command itself stays
                    // in progress.
                    markup.CursorPos = null;
                }
            }
        }

        public override void EndToolHandle(bool complete)
        {
            // Snap state is cleared even when no command exists.
            this.ClearSnapRelated();
            if (this.m_polyline_command is not null)
            {
                this.m_mouse_drag = false;
                // complete is passed straight through: true, as on a finishing click, or false, as
                // on Escape.
                this.m_polyline_command.EndCommand(complete);
                Application.MainDocument.ActiveView
                    .RequestDelayedRedraw(ViewRedrawRequests.LayerRendering);
            }
        }

        public override void RemoveCommand()
        {
            // After this the handle is idle: HasOngoingCommand turns false, and the next left
            // click creates a fresh command.
            this.m_polyline_command = null;
            this.ClearSnapRelated();
        }

        public override bool HasOngoingCommand => this.m_polyline_command is not null;

        protected override bool ForceRefreshMouseStatus(View view)
        {
            // The viewer's current cursor is replayed as a drag or a move, with no modifiers and a
            // zero time offset, so that snap and preview refresh without a real mouse event.
            int x = 0;
            int y = 0;
            ((Autodesk.Pelvotor.Api.Interop.LcOpKernelViewer)view.Viewer).GetCursorPos(ref x, ref y);

            if (this.m_mouse_drag)
            {
                this.MouseDrag(view, 0, x, y, 0.0);
            }
            else
            {
                this.MouseMove(view, 0, x, y, 0.0);
            }

            view.RequestDelayedRedraw(ViewRedrawRequests.LayerRendering);
            return true;
        }
    }
}
