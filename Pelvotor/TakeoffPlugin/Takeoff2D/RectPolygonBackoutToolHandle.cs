/*
 * Cuts a rectangular backout out of the currently selected polygon markup, and every handler first
 * requires such a polygon. The first left click creates a RectPolygonBackoutCommand with a snapped
 * start corner. The rectangle is finished either by a second click or, when MouseDrag saw the
 * command report a drag, by releasing the button. Between the corners, moves and drags snap the
 * cursor, auto-pan at the view edge and feed the position to the command for its preview. Escape
 * and a database change end the command without completing it, and RemoveCommand drops the
 * reference so the next click starts anew.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
    public class RectPolygonBackoutToolHandle : Takeoff2DToolHandle
    {
        /// <summary>
        /// Set by MouseDrag once the command reports a drag. It is cleared by mouse down, mouse
        /// move, Escape and EndToolHandle, and read by MouseUp and ForceRefreshMouseStatus.
        /// </summary>
        private bool m_mouse_drag;                    
        /// <summary>
        /// Non-null from the first corner click until RemoveCommand; drives HasOngoingCommand and
        /// the preview.
        /// </summary>
        private RectPolygonBackoutCommand m_backout_command;

        public RectPolygonBackoutToolHandle(MarkupToolMode mode) : base(mode) { }

        public override Cursor GetCursor(View view, KeyModifiers modifier)
        {
            return Cursor.LineVertical;
        }

        public override bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            m_mouse_drag = false;
            //need have 1 markup selected to effect
            if (VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.SelectedPolygonMarkup == null)
                return true;

            // The first left click creates the command with the start corner and begins drag
            // tracking at the raw window position. The next left click adds the opposite corner
            // and completes the command.
            if (button == 1)
            {
                if (modifiers.HasFlag(KeyModifiers.AltKeyIsDown)) return true;
                SnapResult = null;
                // The camera-space point is replaced by the snap point whenever SnapTool finds
                // one; the same step repeats in MouseUp, MouseMove and MouseDrag.
                Point2D point = WindowToCameraSpace(view, x, y);

                if (SnapTool.Snap(view, modifiers, x, y, timeOffset))
                {
                    SnapResult = SnapTool.GetSnapResult();
                    point = SnapResult.SnapPoint;
                }

                OverlayDirty = true;

                if (m_backout_command == null)
                {
                    m_backout_command = new RectPolygonBackoutCommand(this, VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                    m_backout_command.AddPoint(point);
                    // Receives window coordinates, which MouseDrag later passes unconverted to
                    // IsMouseDragging.
                    m_backout_command.BeginDragCursor(x, y);

                    string cur_mode_text = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Backout_Rectangle_Status_Creation");
                    TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(cur_mode_text));
                }
                else
                {
                    m_backout_command.AddPoint(point);
                    m_backout_command.EndCommand(true);
                }

                return true;
            }
            else if (button == 3)
            {
                // A right click is consumed without effect.
                return true;
            }
            return false;
        }

        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            // Only a dragged rectangle is completed on mouse up
            if (!m_mouse_drag) return false;

            if (m_backout_command == null) return false;

            SnapResult = null;
            // Snap state is cleared before the button check, so releasing another button after a
            // drag still drops it.
            if (button != 1) return false;

            Point2D point = WindowToCameraSpace(view, x, y);

            if (SnapTool.Snap(view, modifiers, x, y, timeOffset))
            {
                SnapResult = SnapTool.GetSnapResult();
                point = SnapResult.SnapPoint;
            }
            // The release point becomes the second corner, which completes a rectangle made by
            // dragging.
            m_backout_command.AddPoint(point);

            m_backout_command.EndCommand(true);

            OverlayDirty = true;
            return true;
        }

        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            if (VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.SelectedPolygonMarkup == null)
                return false;

            SnapResult = null;
            // Any plain move resets the drag flag. A release that follows a move rather than a
            // drag is then ignored by MouseUp, and a second click completes the rectangle instead.
            m_mouse_drag = false;

            // Moves outside the view are left unhandled.
            if (x < 0 || x > view.Width || y < 0 || y > view.Height)
                return false;

            // Auto-pan runs only with a rectangle in progress and may adjust x and y, so it must
            // come before the camera-space conversion.
            if (m_backout_command != null)
                AutoPanOnMouseReachViewBoundary(view, modifiers, ref x, ref y);

            Point2D point = WindowToCameraSpace(view, x, y);

            if (SnapTool.Snap(view, modifiers, x, y, timeOffset))
            {
                SnapResult = SnapTool.GetSnapResult();
                point = SnapResult.SnapPoint;
            }

            OverlayDirty = true;

            // Without a command, the move still updated snapping for cursor feedback, but it isn't
            // consumed.
            if (m_backout_command == null)
                return false;

            string cur_mode_text = string.Empty;
            if (m_mouse_drag)
            {
                cur_mode_text = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Backout_Rectangle_Status_Creation");
            }
            else
            {
                cur_mode_text = Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Backout_Rectangle_Status_Click");
            }
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(cur_mode_text));

            // The command receives the live opposite corner for its preview.
            m_backout_command.SetCursorPos(point);
            return true;
        }

        public override bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            SnapResult = null;

            if (m_backout_command == null)
                return false;

            // A drag counts only once IsMouseDragging accepts the position, and only while a
            // polygon is still selected.
            if (!m_backout_command.IsMouseDragging(x, y))
                return false;

            if (VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.SelectedPolygonMarkup == null)
                return false;

            m_mouse_drag = true;

            AutoPanOnMouseReachViewBoundary(view, modifiers, ref x, ref y);

            Point2D point = WindowToCameraSpace(view, x, y);

            if (SnapTool.Snap(view, modifiers, x, y, timeOffset))
            {
                SnapResult = SnapTool.GetSnapResult();
                point = SnapResult.SnapPoint;
            }

            m_backout_command.SetCursorPos(point);

            OverlayDirty = true;
            return true;
        }


        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            if (VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.SelectedPolygonMarkup == null)
                return false;

            //Handle ESC key when we are working on the rect polygon backout
            if (m_backout_command != null && 27 == key)
            {
                m_mouse_drag = false;
                m_backout_command.EndCommand(false);

                OverlayDirty = true;
                return true;
            }
            else if (key == (ushort)System.Windows.Forms.Keys.Delete && !HasOngoingCommand)
            {
                // Delete is handled only when no rectangle is in progress, and the tool then
                // switches back to Select.
                var command = new DeleteSelectCommand(this, VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager);
                command.EndCommand(true);
                TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode.Select, SwitchToolReason.AutomaticLogic));
                return true;
            }
            return base.KeyDown(view, modifier, key, timeOffset);
        }

        public override void Render(ITakeoffGraphics graphics)
        {
            if (VM.TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.SelectedPolygonMarkup == null)
                return;

            if (m_backout_command != null)
            {
                //draw ongoning preview operation
                Takeoff2DMarkup markup = m_backout_command.GetRenderMarkup();
                if (markup != null)
                {
                    // The vertex highlight pass draws only the preview's vertex backgrounds; other
                    // passes draw the full preview.
                    if (graphics.RenderLevel != OverlayRenderLevel.HighlightVertex)
                        markup.Draw(graphics, true, false);
                    else
                        markup.DrawVerticesBackground(graphics, true);
                }
            }
            base.Render(graphics);
        }
        public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
            // A database change cancels any rectangle in progress.
            EndToolHandle(false);
        }

        public override void SwitchToPanZoomTool()
        {
            // Clears the preview markup's cursor position when switching to pan and zoom.
            if (m_backout_command != null)
            {
                Takeoff2DMarkup markup = m_backout_command.GetRenderMarkup();
                if (markup != null)
                {
                    markup.CursorPos = null;
                }
            }
        }

        public override void EndToolHandle(bool complete)
        {
            // Snap state is always cleared. A rectangle in progress is ended with the given
            // completion flag, and the overlay is redrawn.
            ClearSnapRelated();

            if (m_backout_command != null)
            {
                m_mouse_drag = false;
                m_backout_command.EndCommand(complete);

                Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
            }
        }

        public override void RemoveCommand()
        {
            // Dropping the command reference makes HasOngoingCommand false and lets the next left
            // click start a new rectangle.
            m_backout_command = null;
            ClearSnapRelated();
        }

        public override bool HasOngoingCommand
        {
            get
            {
                return m_backout_command != null;
            }
        }

        /// <summary>
        /// Replays the current cursor position through MouseDrag or MouseMove, matching the last
        /// recorded mode, with no modifiers and a zero time offset. It then requests an overlay
        /// redraw.
        /// </summary>
        protected override bool ForceRefreshMouseStatus(View view)
        {
            int csX = 0, csY = 0;
            view.Viewer.GetCursorPos(ref csX, ref csY);

            if (m_mouse_drag)
                this.MouseDrag(view, (KeyModifiers)0, csX, csY, 0);
            else
                this.MouseMove(view, (KeyModifiers)0, csX, csY, 0);

            view.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
            return true;
        }
    }
}
