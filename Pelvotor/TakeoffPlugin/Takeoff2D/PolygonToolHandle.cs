/*
 * Collects polygon vertices from mouse clicks and keys and passes them to a PolygonCommand, which
 * the first left click creates. MouseMove supplies the live cursor position, with Shift axis
 * locking or snapping applied, and records state that Render uses to draw the guide axis. Once
 * three or more vertices exist, Return or a right click finishes the polygon through a deferred
 * EndCommand(true). Escape cancels and Delete drops the last vertex. No step here depends on a
 * selected polygon markup.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Takeoff;
    using Autodesk.Pelvotor.TakeoffPlugin;
    using Autodesk.Pelvotor.TakeoffPlugin.VM;
    using TakeoffUIInstance = Autodesk.Pelvotor.TakeoffPlugin.VM.TakeoffPanelBaseVM.TakeoffUIInstance;
    public class PolygonToolHandle : Takeoff2DToolHandle
    {
        /// <summary>
        /// Axis-locked position last computed by SnapAxis, used both as the clicked vertex and as
        /// the point the guide axis passes through.
        /// </summary>
        private Point2D m_current_pos = Point2D.Origin;
        /// <summary>
        /// Axis chosen by SnapAxis, read by DrawAxis.
        /// </summary>
        private bool m_current_is_x_axis;
        /// <summary>
        /// Written only by MouseMove and reset at the start of each move.
        /// </summary>
        private bool m_shift_pressed;
        /// <summary>
        /// Null until the first left click; HasOngoingCommand and the key handling depend on it.
        /// </summary>
        private PolygonCommand m_polygon_command = null;
        /// <summary>
        /// Keeps the DelayAction that later completes the command.
        /// </summary>
        private DelayAction m_delay_action;
        
        public PolygonToolHandle(MarkupToolMode mode) : base(mode)
        {
        }

        public override Autodesk.Pelvotor.Api.Cursor GetCursor(Autodesk.Pelvotor.Api.View view, Autodesk.Pelvotor.Api.KeyModifiers modifier)
        {
            return Api.Cursor.Cross;
        }
         
        /// <summary>
        /// Left click adds a vertex and right click finishes; Alt clicks are consumed without
        /// input, and other buttons return false.
        /// </summary>
        public override bool MouseDown(Autodesk.Pelvotor.Api.View view, Autodesk.Pelvotor.Api.KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            // Cleared first, so a click that hits no snap target leaves SnapResult null.
            SnapResult = null;
            if (button == (ushort)MouseButtons.Left)
            {
                if (modifiers.HasFlag(Api.KeyModifiers.AltKeyIsDown))
                {
                    //Alt+click button clicking when start, this is for purning the view, don't take it as input point.
                    return true;
                }

                if (m_polygon_command == null)
                {
                    // Uses the shared TakeoffUIInstance markup manager; the command is kept for
                    // all later clicks.
                    m_polygon_command = new PolygonCommand(this,TakeoffUIInstance.Instance.MarkupManager);
                }

                Point2D pos = WindowToCameraSpace(view, x, y);
                // Only Shift on its own locks to an axis; any extra modifier sends the click to
                // SnapTool instead.
                if (modifiers == Api.KeyModifiers.ShiftKeyIsDown)
                {
                    SnapAxis(m_polygon_command.GetRenderMarkup(), pos, out m_current_pos, out m_current_is_x_axis);
                    pos = m_current_pos;
                }
                else if(SnapTool.Snap(view, modifiers, x, y, timeOffset))
                {
                    SnapResult = SnapTool.GetSnapResult();
                    pos = SnapResult.SnapPoint;
                }

                // Looked up before AddPoint: once two points exist, the first vertex goes to
                // SnapTool ahead of adding the third.
                if (m_polygon_command.GetRenderMarkup().PointListSize> 1)
                {
                    SnapTool.m_vertex = m_polygon_command.GetRenderMarkup().GetPoint(0);
                }
                m_polygon_command.AddPoint(pos);
                OverlayDirty = true;

                //Update status text
                string statusText = string.Empty;
                if (m_polygon_command!=null)
                {
                    // Taken after the new point is added, so the third click switches the status
                    // bar to the three-vertices text.
                    int pointsCount = m_polygon_command.GetRenderMarkup().PointListSize;
                    if (pointsCount < 3)
                    {
                        statusText = Api.Application.Resources.TryGetString("TakeoffPlugin_Area_Status_One_Or_Two_Vertices");
                    }
                    else
                    {
                        statusText = Api.Application.Resources.TryGetString("TakeoffPlugin_Area_Status_Three_Vertices");
                    }

                    TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(statusText));
                }
                return true;
            }
            else if(button == (ushort)MouseButtons.Right)
            {
                if (modifiers.HasFlag(Api.KeyModifiers.AltKeyIsDown))
                {
                    return true;
                }
                // Fewer than three points: the click is still reported as handled, but nothing
                // changes.
                if (m_polygon_command != null && m_polygon_command.GetRenderMarkup().PointListSize > 2)
                {
                    m_polygon_command.GetRenderMarkup().CursorPos = null;
                    m_polygon_command.GetRenderMarkup().CheckViewports();
                    // Completion runs later through the DelayAction, after the cursor position is
                    // cleared and viewports are checked.
                    m_delay_action = new DelayAction(() => {
                        m_polygon_command.EndCommand(true);
                    }, 1);
                    OverlayDirty = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the command's cursor position from the pointer, applying Shift axis locking or
        /// snapping; returns false outside the view or with no command.
        /// </summary>
        public override bool MouseMove(View view, Api.KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            m_shift_pressed = false;
            SnapResult = null;
            // Leaves early with m_shift_pressed and SnapResult already reset, so no stale axis or
            // snap is drawn.
            if (x < 0 || x > view.Width || y < 0 || y > view.Height)
            {
                return false;
            }

            if (m_polygon_command!=null)
            {
                // Auto-panning may rewrite x and y, and the conversion below uses the rewritten
                // values.
                AutoPanOnMouseReachViewBoundary(view, modifiers, ref x, ref y);
            }

            Point2D pos = WindowToCameraSpace(view, x, y);
            if (modifiers == Api.KeyModifiers.ShiftKeyIsDown)
            {
                m_shift_pressed = true;
                if (m_polygon_command != null)
                {
                    var markup = m_polygon_command.GetRenderMarkup();
                    SnapAxis(markup, pos, out m_current_pos, out m_current_is_x_axis);
                    pos = m_current_pos;
                }
            }
            else if (SnapTool.Snap(view, modifiers, x, y, timeOffset))
            {
                SnapResult = SnapTool.GetSnapResult();
                pos = SnapResult.SnapPoint;
            }
            
            // Redrawn even with no command so snapping feedback still shows.
            OverlayDirty = true; //Render axes
            if (m_polygon_command == null)
            {
                return false;
            }

            m_polygon_command.SetCursorPos(pos);
            return true;
        }

        /// <summary>
        /// Return, Escape and Delete act on a running command; with no command, Delete deletes the
        /// current selection; anything unhandled goes to base.KeyDown.
        /// </summary>
        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            if (m_polygon_command != null)
            {
                if ((ushort)System.Windows.Forms.Keys.Return == key)
                {
                    // Needs at least three points; otherwise Return drops through to the base
                    // handler.
                    if (m_polygon_command.GetRenderMarkup().PointListSize > 2)
                    {
                        m_polygon_command.GetRenderMarkup().CursorPos = null;
                        OverlayDirty = true;
                        m_polygon_command.GetRenderMarkup().CheckViewports();
                        m_delay_action = new DelayAction(() => {
                            m_polygon_command.EndCommand(true);
                        }, 1);
                        return true;
                    }             
                }
                else if((ushort)System.Windows.Forms.Keys.Escape == key)
                {
                    m_polygon_command.EndCommand(false);
                    OverlayDirty = true;
                    return true;
                }
                else if ((ushort)System.Windows.Forms.Keys.Delete == key)
                {
                    Takeoff2DMarkup markup = m_polygon_command.GetRenderMarkup();
                    // With two or more points the last one is removed; a single remaining point
                    // cancels the command.
                    if (markup.PointListSize > 1)
                    {
                        List<Point2D> points = new List<Point2D>(markup.PointListSize);
                        // Copies every point except the last, so four points become three before
                        // ReplacePoints applies them.
                        for (int i = 0; i < markup.PointListSize-1; i++)
                        {
                            points.Add(markup.GetPoint(i));
                        }
                        markup.ReplacePoints(points);
                    }
                    else
                    {
                        m_polygon_command.EndCommand(false);
                    }

                    OverlayDirty = true;
                    return true;
                }
            }
            else if ((ushort)System.Windows.Forms.Keys.Delete == key)
            {
                if (!HasOngoingCommand)
                {
                    // Deletes the selection immediately; no tool switch is requested afterwards.
                    DeleteSelectCommand cmd = new DeleteSelectCommand(this, TakeoffUIInstance.Instance.MarkupManager);
                    cmd.EndCommand(true);
                    OverlayDirty = true;
                    return true;
                }
            }

            return base.KeyDown(view, modifier, key, timeOffset);            
        }
        
        
        /// <summary>
        /// Draws the command's markup, or just its vertex backgrounds at the HighlightVertex level,
        /// then the axis, then the base overlay.
        /// </summary>
        public override void Render(ITakeoffGraphics graphics)
        {
            if (m_polygon_command != null)
            {
                Takeoff2DMarkup markup = m_polygon_command.GetRenderMarkup();
                if (markup != null)
                {
                    if (graphics.RenderLevel != OverlayRenderLevel.HighlightVertex)
                    {
                        markup.Draw(graphics, true, false);
                    }
                    else
                    {
                        markup.DrawVerticesBackground(graphics, true);
                    }
                                        
                }

                // Inside the command check, so the axis is drawn only once a command exists.
                if (m_shift_pressed)
                {
                    DrawAxis(graphics, m_current_pos, m_current_is_x_axis);
                }
            }

            base.Render(graphics);
        }

        /// <summary>
        /// Any database change ends the tool without completing the polygon.
        /// </summary>
        public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
            EndToolHandle(false);
        }

        /// <summary>
        /// Clears just the cursor position; the vertices and the command remain.
        /// </summary>
        public override void SwitchToPanZoomTool()
        {
            if (m_polygon_command != null)
            {
                Takeoff2DMarkup markup = m_polygon_command.GetRenderMarkup();
                if (markup != null)
                {
                    markup.CursorPos = null;
                }
            }
        }

        /// <summary>
        /// Clears snap state, then ends a running command with the given flag and asks for a
        /// delayed overlay redraw.
        /// </summary>
        public override void EndToolHandle(bool complete)
        {
            ClearSnapRelated();
            
            if (m_polygon_command != null)
            {
                m_polygon_command.EndCommand(complete);
                Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView.RequestDelayedRedraw(Api.ViewRedrawRequests.Overlay);
            }
        }

        /// <summary>
        /// Forgets the command and clears snap state, so HasOngoingCommand turns false and the next
        /// click starts over.
        /// </summary>
        public override void RemoveCommand()
        {
            m_polygon_command = null;
            ClearSnapRelated();

        }


        public override bool HasOngoingCommand
        {
            get
            {
                return m_polygon_command != null;
            }
        }
    }
}
