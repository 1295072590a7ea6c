/*
 * Builds a backout polygon over the selected polygon markup from mouse clicks and keys, and feeds
 * it to a PolygonBackoutCommand. Every input and render entry point first checks that the markup
 * manager has a selected polygon markup, and does nothing when it has none. The first left click
 * creates the command, which then receives each clicked point and the live cursor position. Once
 * at least three vertices exist, a deferred EndCommand(true) finishes it; EndCommand(false)
 * cancels it. MouseMove records Shift axis-locking state that Render uses to draw a guide axis,
 * and RemoveCommand clears the command so HasOngoingCommand turns false.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Takeoff;
    using Autodesk.Pelvotor.TakeoffPlugin;
    using Autodesk.Pelvotor.TakeoffPlugin.VM;
    using TakeoffUIInstance = Autodesk.Pelvotor.TakeoffPlugin.VM.TakeoffPanelBaseVM.TakeoffUIInstance;

    public class PolygonBackoutToolHandle : Takeoff2DToolHandle
    {
        /// <summary>
        /// Last axis-locked position from SnapAxis; MouseDown adds it as the vertex and Render
        /// draws the guide axis through it.
        /// </summary>
        private Point2D m_current_pos = Point2D.Origin;
        /// <summary>
        /// Which axis SnapAxis locked to, passed on to DrawAxis.
        /// </summary>
        private bool m_current_is_x_axis;
        /// <summary>
        /// Set only by MouseMove when Shift alone is held inside the view, and reset on every move,
        /// so Render shows the axis only while Shift stays down.
        /// </summary>
        private bool m_shift_pressed;
        /// <summary>
        /// Null until the first left click; non-null is what HasOngoingCommand reports and what
        /// routes Return, Escape and Delete to the command.
        /// </summary>
        private PolygonBackoutCommand m_backout_command = null;
        /// <summary>
        /// Holds the DelayAction that runs EndCommand(true) after Return or a right click finishes
        /// the shape.
        /// </summary>
        private DelayAction m_delay_action;
        
        public PolygonBackoutToolHandle(MarkupToolMode mode) : base(mode)
        {
        }

        public override Autodesk.Pelvotor.Api.Cursor GetCursor(Autodesk.Pelvotor.Api.View view, Autodesk.Pelvotor.Api.KeyModifiers modifier)
        {
            return Api.Cursor.Cross;
        }
         
        /// <summary>
        /// A left click adds one vertex and a right click finishes the shape; the method returns
        /// false without a selected polygon markup or for other buttons.
        /// </summary>
        public override bool MouseDown(Autodesk.Pelvotor.Api.View view, Autodesk.Pelvotor.Api.KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            var instance = TakeoffUIInstance.Instance;
            var manager = instance.MarkupManager;
            if (manager.SelectedPolygonMarkup == null)
            {
                return false;
            }
            if (button == (ushort)MouseButtons.Left)
            {
                if (modifiers.HasFlag(Api.KeyModifiers.AltKeyIsDown))
                {
                    //Alt+click button clicking when start, this is for purning the view, don't take it as input point.
                    return true;
                }

                if (m_backout_command == null)
                {
                    // Created once and reused for every later click until RemoveCommand clears it.
                    m_backout_command = new PolygonBackoutCommand(this, manager);
                }

                Point2D pos = WindowToCameraSpace(view, x, y);
                // Exact equality: Shift combined with Ctrl, for example, is not axis locking and
                // falls through to the regular snap.
                if (modifiers == Api.KeyModifiers.ShiftKeyIsDown)
                {
                    // Locks the point to an axis relative to the markup's existing points, keeping
                    // the result in m_current_pos as well.
                    SnapAxis(m_backout_command.GetRenderMarkup(), pos, out m_current_pos, out m_current_is_x_axis);
                    pos = m_current_pos;
                }
                else if(SnapTool.Snap(view, modifiers, x, y, timeOffset))
                {
                    SnapResult = SnapTool.GetSnapResult();
                    pos = SnapResult.SnapPoint;
                }

                // Checked before AddPoint, so on the third click (two points stored) SnapTool
                // receives the first vertex; on the first two clicks it is left unchanged.
                if (m_backout_command.GetRenderMarkup().PointListSize> 1)
                {
                    SnapTool.m_vertex = m_backout_command.GetRenderMarkup().GetPoint(0);
                }
                m_backout_command.AddPoint(pos);
                OverlayDirty = true;

                //Update status text
                string statusText = string.Empty;
                if (m_backout_command!=null)
                {
                    // Counted after AddPoint: clicks one and two show the one-or-two-vertices
                    // hint, and the third and later clicks show the three-vertices hint.
                    int pointsCount = m_backout_command.GetRenderMarkup().PointListSize;
                    if (pointsCount < 3)
                    {
                        statusText = Api.Application.Resources.TryGetString("TakeoffPlugin_Backout_Status_One_Or_Two_Vertices");
                    }
                    else
                    {
                        statusText = Api.Application.Resources.TryGetString("TakeoffPlugin_Backout_Status_Three_Vertices");
                    }

                    TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(statusText));
                }
                return true;
            }
            else if (button == (ushort)MouseButtons.Right)
            {
                if (modifiers.HasFlag(Api.KeyModifiers.AltKeyIsDown))
                {
                    return true;
                }
                // A right click with fewer than three points is reported as handled but leaves the
                // command open.
                if (m_backout_command != null && m_backout_command.GetRenderMarkup().PointListSize > 2)
                {
                    // Clears the cursor position that MouseMove feeds in and checks viewports,
                    // then defers completion through m_delay_action instead of calling EndCommand
                    // directly.
                    m_backout_command.GetRenderMarkup().CursorPos = null;
                    m_backout_command.GetRenderMarkup().CheckViewports();
                    m_delay_action = new DelayAction(() => {
                    m_backout_command.EndCommand(true);
                    }, 1);
                }
                OverlayDirty = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the command the pointer position, with Shift axis locking or snapping applied;
        /// returns false when nothing is selected, the pointer is outside the view, or no command
        /// is running.
        /// </summary>
        public override bool MouseMove(View view, Api.KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            var instance = TakeoffUIInstance.Instance;
            var manager = instance.MarkupManager;
            if (manager.SelectedPolygonMarkup == null)
            {
                return false;
            }
            // Reset on every move so Render never shows shift or snap state left over from an
            // earlier move.
            m_shift_pressed = false;
            SnapResult = null;
            // Bounds are inclusive: x equal to view.Width still counts as inside.
            if (x < 0 || x > view.Width || y < 0 || y > view.Height)
            {
                return false;
            }

            if (m_backout_command != null)
            {
                // Can change x and y through ref, so the camera-space conversion below uses the
                // adjusted values.
                AutoPanOnMouseReachViewBoundary(view, modifiers, ref x, ref y);
            }

            Point2D pos = WindowToCameraSpace(view, x, y);
            if (modifiers == Api.KeyModifiers.ShiftKeyIsDown)
            {
                m_shift_pressed = true;
                if (m_backout_command != null)
                {
                    var markup = m_backout_command.GetRenderMarkup();
                    SnapAxis(markup, pos, out m_current_pos, out m_current_is_x_axis);
                    pos = m_current_pos;
                }
            }
            else if (SnapTool.Snap(view, modifiers, x, y, timeOffset))
            {
                SnapResult = SnapTool.GetSnapResult();
                pos = SnapResult.SnapPoint;
            }

            // Set even without a command, so snap feedback and the axis are still redrawn.
            OverlayDirty = true; //Render axes
            if (m_backout_command == null)
            {
                return false;
            }
            m_backout_command.SetCursorPos(pos);

            return true;
        }

        /// <summary>
        /// With a command, Return finishes it (needs three or more points), Escape cancels it and
        /// Delete removes the last vertex; with no command, Delete deletes the selection, and other
        /// keys go to the base.
        /// </summary>
        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            var instance = TakeoffUIInstance.Instance;
            var manager = instance.MarkupManager;
            if (manager.SelectedPolygonMarkup == null)
            {
                return false;
            }

            if (m_backout_command!=null)
            {
                if ((ushort)System.Windows.Forms.Keys.Return == key)
                {
                    // With fewer than three points Return is not handled here and falls through to
                    // base.KeyDown.
                    if (m_backout_command.GetRenderMarkup().PointListSize > 2)
                    {
                        m_backout_command.GetRenderMarkup().CursorPos = null;
                        OverlayDirty = true;
                        m_backout_command.GetRenderMarkup().CheckViewports();
                        m_delay_action = new DelayAction(() => {
                            m_backout_command.EndCommand(true);
                        }, 1);
                        return true;
                    }
                }
                else if ((ushort)System.Windows.Forms.Keys.Escape == key)
                {
                    m_backout_command.EndCommand(false);
                    OverlayDirty = true;
                    return true;
                }
                else if ((ushort)System.Windows.Forms.Keys.Delete == key)
                {
                    Takeoff2DMarkup markup = m_backout_command.GetRenderMarkup();
                    // Removes the last vertex by copying all the others: points A, B, C become A,
                    // B. With only one point left, the command is cancelled instead.
                    if (markup.PointListSize>1)
                    {
                        System.Collections.Generic.List<Point2D> points = new System.Collections.Generic.List<Point2D>(markup.PointListSize);
                        for (int i=0;i<markup.PointListSize-1;i++)
                        {
                            points.Add(markup.GetPoint(i));
                        }
                        markup.ReplacePoints(points);
                    }
                    else
                    {
                        m_backout_command.EndCommand(false);
                    }
                    OverlayDirty = true;
                    return true;
                }
            }

            // Reached for Delete only when no command exists, because the Delete branch above
            // always returns.
            if ((ushort)System.Windows.Forms.Keys.Delete == key)
            {
                if (!HasOngoingCommand)
                {
                    // Deletes the current selection at once, then asks for a switch to the Select
                    // tool.
                    DeleteSelectCommand cmd = new DeleteSelectCommand(this, manager);
                    cmd.EndCommand(true);
                    TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode.Select, SwitchToolReason.AutomaticLogic));

                    OverlayDirty = true;
                    return true;
                }
            }
            
            return base.KeyDown(view, modifier, key, timeOffset);            
        }
                
        /// <summary>
        /// Draws the in-progress markup, only its vertex backgrounds at the HighlightVertex level,
        /// plus the Shift guide axis, before the base rendering.
        /// </summary>
        public override void Render(ITakeoffGraphics graphics)
        {
            var instance = TakeoffUIInstance.Instance;
            var manager = instance.MarkupManager;
            if (manager.SelectedPolygonMarkup == null)
            {
                return;
            }


            if (m_backout_command != null)
            {
                Takeoff2DMarkup markup = m_backout_command.GetRenderMarkup();
                if (markup != null)
                {
                    if (graphics.RenderLevel != OverlayRenderLevel.HighlightVertex)
                    {
                        markup.Draw(graphics, true, false);
                    }
                    else
                    {
                        m_backout_command.GetRenderMarkup().DrawVerticesBackground(graphics, true);
                    }

                }
            }

            // Drawn whenever the last MouseMove saw Shift alone, whether or not a command exists.
            if (m_shift_pressed)
            {
                DrawAxis(graphics, m_current_pos, m_current_is_x_axis);
            }
            
            base.Render(graphics);
        }

        /// <summary>
        /// Ends any running command with the given completion flag and requests a delayed overlay
        /// redraw; snap state is cleared in either case.
        /// </summary>
        public override void EndToolHandle(bool complete)
        {
            ClearSnapRelated();
            
            if (m_backout_command != null)
            {
                m_backout_command.EndCommand(complete);
                Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView.RequestDelayedRedraw(Api.ViewRedrawRequests.Overlay);
            }
        }
        /// <summary>
        /// A database change ends the tool without completing the command.
        /// </summary>
        public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
            EndToolHandle(false);
        }

        /// <summary>
        /// Clears only the cursor position MouseMove feeds to the command; the vertices and the
        /// command are kept.
        /// </summary>
        public override void SwitchToPanZoomTool()
        {
            if (m_backout_command != null)
            {
                Takeoff2DMarkup markup = m_backout_command.GetRenderMarkup();
                if (markup != null)
                {
                    markup.CursorPos = null;
                }
            }
        }

        /// <summary>
        /// Drops the command and snap state; HasOngoingCommand becomes false and the next left
        /// click starts a fresh command.
        /// </summary>
        public override void RemoveCommand()
        {
            m_backout_command = null;
            ClearSnapRelated();

        }


        public override bool HasOngoingCommand => m_backout_command!=null;
    }
}
