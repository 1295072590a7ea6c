/*
 * Runs an interactive rectangle tool for 2D area takeoff, with status text taken from the Area
 * rectangle resource strings. The first left click creates a RectPolygonCommand with one corner. A
 * second left click, or the release of a drag that the command accepts, adds the opposite corner
 * and completes the command. Mouse handlers snap each point when possible, pass it to the command
 * as the live cursor and mark the overlay dirty, and Render draws the command's preview. Escape,
 * database changes and EndToolHandle end the command, and RemoveCommand clears it for the next
 * rectangle.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using Keys = System.Windows.Forms.Keys;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.TakeoffPlugin.VM;

    public class RectPolygonToolHandle : Takeoff2DToolHandle
    {
        /// <summary>
        /// True only after MouseDrag has confirmed a drag with the command, and cleared by every
        /// other mouse handler, by Escape and by EndToolHandle. MouseUp and ForceRefreshMouseStatus
        /// read it.
        /// </summary>
        private bool m_mouse_drag;

        /// <summary>
        /// Null when idle. Its presence is what HasOngoingCommand reports and what separates a
        /// first click from a second click.
        /// </summary>
        private RectPolygonCommand m_rect_command;

        public RectPolygonToolHandle(MarkupToolMode mode)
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
                // Shift plus a left click is consumed without placing a corner.
                if (modifiers.HasFlag(KeyModifiers.ShiftKeyIsDown))
                {
                    return true;
                }

                // Resetting SnapResult before snapping keeps an old snap marker from lingering;
                // when Snap succeeds, its point overrides the window-to-camera conversion.
                this.SnapResult = null;
                var point2d = this.WindowToCameraSpace(view, x, y);
                if (this.SnapTool.Snap(view, modifiers, x, y, timeOffset))
                {
                    this.SnapResult = this.SnapTool.GetSnapResult();
                    point2d = this.SnapResult.SnapPoint;
                }

                this.OverlayDirty = true;

                // The first click starts the command with this corner, and BeginDragCursor stores
                // the press position that later IsMouseDragging checks compare against.
                if (this.m_rect_command is null)
                {
                    this.m_rect_command = new RectPolygonCommand(
                        this,
                        TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                    this.m_rect_command.AddPoint(point2d);
                    this.m_rect_command.BeginDragCursor(x, y);

                    var status_string = Application.Resources.TryGetString("TakeoffPlugin_Area_Rectangle_Status_Creation");
                    TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(status_string));
                }
                else
                {
                    // The second click supplies the opposite corner and completes the command; for
                    // instance, clicks at P and then Q end it with points P and Q.
                    this.m_rect_command.AddPoint(point2d);
                    this.m_rect_command.EndCommand(true);
                }

                return true;
            }

            // Right clicks are consumed without effect.
            if (button == (ushort)MouseButtons.Right)
            {
                return true;
            }

            return false;
        }

        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            // Only a release that ends a confirmed drag finishes the rectangle. After a simple
            // click it returns false, and the first corner stays pending.
            if (!this.m_mouse_drag)
            {
                return false;
            }

            this.m_mouse_drag = false;

            if (this.m_rect_command is null)
            {
                return false;
            }

            this.SnapResult = null;

            // The drag flag has already been reset here, so a release of another button cancels
            // the drag state without adding a corner.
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

            // The drag's end point becomes the second corner, and the command completes at once.
            this.m_rect_command.AddPoint(point2d);
            this.m_rect_command.EndCommand(true);
            this.OverlayDirty = true;

            return true;
        }

        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            this.SnapResult = null;
            this.m_mouse_drag = false;
            // Cursor positions beyond the view's width or height, or below zero, are ignored; a
            // position exactly on the right or bottom edge is accepted.
            if (x < 0 || x > view.Width || y < 0 || y > view.Height)
            {
                return false;
            }

            // Auto-pan applies only during drawing and can adjust x and y before conversion.
            if (this.m_rect_command is not null)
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

            // Before any command exists, moves still refresh snapping and the overlay but report
            // false.
            if (this.m_rect_command is null)
            {
                return false;
            }

            string status_string;
            if (this.m_mouse_drag)
            {
                status_string = Application.Resources.TryGetString("TakeoffPlugin_Area_Rectangle_Status_Creation");
            }
            else
            {
                status_string = Application.Resources.TryGetString("TakeoffPlugin_Area_Rectangle_Status_Click");
            }


            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(status_string));

            // Updates the preview's moving corner.
            this.m_rect_command.SetCursorPos(point2d);

            return true;
        }

        public override bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            this.SnapResult = null;
            if (this.m_rect_command is null)
            {
                return false;
            }

            // Until the command counts the motion as a drag, the event stays unhandled and the
            // flag stays false.
            if (!this.m_rect_command.IsMouseDragging(x, y))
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

            this.m_rect_command.SetCursorPos(point2d);
            this.OverlayDirty = true;

            return true;
        }

        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            // Escape ends an active command with false, which discards the rectangle; without a
            // command, the key goes to base.KeyDown.
            if (this.m_rect_command is not null && ((int)Keys.Escape) == key)
            {
                this.m_mouse_drag = false;
                this.m_rect_command.EndCommand(false);
                this.OverlayDirty = true;
                return true;
            }
            else if ((int)Keys.Delete == key && !this.HasOngoingCommand)
            {
                // Delete, when no rectangle is in progress, deletes the selection through a
                // DeleteSelectCommand that is completed immediately.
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
            if (this.m_rect_command is not null)
            {
                var markup = this.m_rect_command.GetRenderMarkup();

                if (markup is not null)
                {
                    // At the HighlightVertex level only the vertex backgrounds are drawn; at all
                    // other levels the full preview markup is drawn.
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
            // Any database change aborts the rectangle being drawn.
            this.EndToolHandle(false);
        }

        public override void SwitchToPanZoomTool()
        {
            if (this.m_rect_command is not null)
            {
                var markup = this.m_rect_command.GetRenderMarkup();

                if (markup is not null)
                {
                    // The preview loses its cursor position, but the command is not ended.
                    markup.CursorPos = null;
                }
            }
        }

        public override void EndToolHandle(bool complete)
        {
            // Snap state is cleared first, whether or not a command exists.
            this.ClearSnapRelated();
            if (this.m_rect_command is not null)
            {
                this.m_mouse_drag = false;
                // Passing complete through lets callers either finish the rectangle (true) or
                // cancel it (false).
                this.m_rect_command.EndCommand(complete);
                Application.MainDocument.ActiveView
                    .RequestDelayedRedraw(ViewRedrawRequests.LayerRendering);
            }
        }

        public override void RemoveCommand()
        {
            // Returns the handle to idle so that the next left click begins a new
            // RectPolygonCommand.
            this.m_rect_command = null;
            this.ClearSnapRelated();
        }

        public override bool HasOngoingCommand => this.m_rect_command is not null;

        protected override bool ForceRefreshMouseStatus(View view)
        {
            // Replays the viewer's cursor position as a drag or a move, with no modifiers and a
            // zero time offset, so that snapping and the preview update without real input.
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
