/*
 * Turns mouse clicks in a 2D view into the vertices of a length polyline held by a
 * PolyLineCommand, which the first left-click creates. MouseDown and MouseMove both convert window
 * coordinates to camera space. They then lock the point to an axis when Shift is the only
 * modifier, or else try object snapping. A click appends the point, while a move only updates the
 * rubber-band cursor point. Right-click with two or more points, or Enter with three or more,
 * clears the cursor point and ends the command one tick later; Escape, a last-vertex Delete or a
 * database change discards it. The mouse handlers write the axis fields and Render reads them to
 * draw the preview and the Shift guide.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using System.Windows;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Takeoff;
    using Autodesk.Pelvotor.TakeoffPlugin;
    using Autodesk.Pelvotor.TakeoffPlugin.VM;
    using TakeoffUIInstance = Autodesk.Pelvotor.TakeoffPlugin.VM.TakeoffPanelBaseVM.TakeoffUIInstance;

    /// <summary>
    /// Tool that traces a length polyline; two points are enough for a measurement, so right-click
    /// can finish sooner than Enter.
    /// </summary>
    public class PolyLineToolHandle : Takeoff2DToolHandle
    {
        /// <summary>
        /// Together with m_current_is_x_axis this holds the last SnapAxis output, which Render uses
        /// to draw the axis guide while m_shift_pressed is true.
        /// </summary>
        private Point2D m_current_pos = Point2D.Origin;
        private bool m_current_is_x_axis;
        /// <summary>
        /// Set only by MouseMove and reset at the start of every move, so the guide vanishes on the
        /// first move after Shift is released.
        /// </summary>
        private bool m_shift_pressed;
        /// <summary>
        /// Null whenever no line is being traced; HasOngoingCommand is just a null test on this
        /// field.
        /// </summary>
        private PolyLineCommand m_polyline_command = null;
        /// <summary>
        /// Holds the last scheduled delayed finish; each finish request overwrites it.
        /// </summary>
        private DelayAction m_delay_action;
        
        public PolyLineToolHandle(MarkupToolMode mode) : base(mode)
        {
        }

        public override Autodesk.Pelvotor.Api.Cursor GetCursor(Autodesk.Pelvotor.Api.View view, Autodesk.Pelvotor.Api.KeyModifiers modifier)
        {
            return Api.Cursor.Cross;
        }
         
        public override bool MouseDown(Autodesk.Pelvotor.Api.View view, Autodesk.Pelvotor.Api.KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            // Cleared on every press so a snap result from an earlier event is never reused for
            // this click.
            SnapResult = null;

            if (button == (ushort)MouseButtons.Left)
            {
                // HasFlag matches Alt combined with any other modifiers too.
                if (modifiers.HasFlag(Api.KeyModifiers.AltKeyIsDown))
                {
                    //Alt+click button clicking when start, this is for purning the view, don't take it as input point.
                    return true;
                }

                if (m_polyline_command == null)
                {
                    m_polyline_command = new PolyLineCommand(this,TakeoffUIInstance.Instance.MarkupManager);
                }

                Point2D pos = WindowToCameraSpace(view, x, y);
                // Exact equality, so Shift held together with Ctrl or Alt is not an axis lock and
                // goes to SnapTool.Snap with the full modifier set instead.
                if (modifiers == Api.KeyModifiers.ShiftKeyIsDown)
                {
                    // SnapAxis writes the adjusted point and the chosen axis into the shared
                    // fields, and the click then uses that adjusted point.
                    SnapAxis(m_polyline_command.GetRenderMarkup(), pos, out m_current_pos, out m_current_is_x_axis);
                    pos = m_current_pos;
                }
                else if (SnapTool.Snap(view, modifiers, x, y, timeOffset))
                {
                    SnapResult = SnapTool.GetSnapResult();
                    pos = SnapResult.SnapPoint;
                }

                // After the second vertex the start point becomes a snap target, which lets the
                // line close back on itself.
                if (m_polyline_command.GetRenderMarkup().PointListSize> 1)
                {
                    // Checked before AddPoint, so the count excludes this click: on the third
                    // click PointListSize is 2 and the start vertex is handed to the snap tool.
                    SnapTool.m_vertex = m_polyline_command.GetRenderMarkup().GetPoint(0);
                }
                m_polyline_command.AddPoint(pos);
                OverlayDirty = true;

                //Update status text
                string statusText = string.Empty;
                if (m_polyline_command!=null)
                {
                    int pointsCount = m_polyline_command.GetRenderMarkup().PointListSize;
                    // Three hints: one point, two points (already a valid length), and three or
                    // more points.
                    if (pointsCount == 1)
                    {
                        statusText = Api.Application.Resources.TryGetString("TakeoffPlugin_Linear_Status_One_Vertex");
                    }
                    else if (pointsCount == 2)
                    {
                        statusText = Api.Application.Resources.TryGetString("TakeoffPlugin_Linear_Status_Two_Vertices");
                    }
                    else
                    {
                        statusText = Api.Application.Resources.TryGetString("TakeoffPlugin_Linear_Status_Three_Vertices");
                    }

                    // Raised after every accepted left-click so the status bar tracks the vertex
                    // count.
                    TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(statusText));
                }
                return true;
            }
            else if(button == (ushort)MouseButtons.Right)
            {
                // Alt with right-click is consumed, just as Alt with left-click is.
                if (modifiers.HasFlag(Api.KeyModifiers.AltKeyIsDown))
                {
                    return true;
                }
                // Right-click finishes with two or more points, since one segment is already a
                // valid length.
                if (m_polyline_command!=null && m_polyline_command.GetRenderMarkup().PointListSize > 1)
                {
                    // Clearing the cursor point removes the rubber-band segment from the markup
                    // before it is committed.
                    m_polyline_command.GetRenderMarkup().CursorPos = null;
                    OverlayDirty = true;
                    m_polyline_command.GetRenderMarkup().CheckViewports();
                    // Ending one tick later lets the redraw without the cursor segment happen
                    // before the command is torn down.
                    m_delay_action = new DelayAction(() => {
                        // The lambda reads m_polyline_command when it fires, one tick later, not
                        // when it is scheduled.
                        m_polyline_command.EndCommand(true);
                    }, 1);                    
                }

                // Returned even with fewer than two points, so an early right-click is consumed
                // and tracing continues.
                return true;
            }
            return false;
        }

        public override bool MouseMove(View view, Api.KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            m_shift_pressed = false;
            SnapResult = null;
            // Moves outside the view return before any snapping, so the preview keeps the last
            // position inside the view.
            if (x < 0 || x > view.Width || y < 0 || y > view.Height)
            {
                return false;
            }

            if (m_polyline_command!=null)
            {
                // Auto-pan runs only while tracing and may change x and y by reference before they
                // are converted.
                AutoPanOnMouseReachViewBoundary(view, modifiers, ref x, ref y);
            }

            Point2D pos = WindowToCameraSpace(view, x, y);
            if (modifiers == Api.KeyModifiers.ShiftKeyIsDown)
            {
                m_shift_pressed = true;
                if (m_polyline_command != null)
                {
                    Takeoff2DMarkup markup = m_polyline_command.GetRenderMarkup();
                    SnapAxis(markup, pos, out m_current_pos, out m_current_is_x_axis);
                    pos = m_current_pos;
                }
            }
            else if (SnapTool.Snap(view, modifiers, x, y, timeOffset))
            {
                SnapResult = SnapTool.GetSnapResult();
                pos = SnapResult.SnapPoint;
            }
            
            // Marked dirty even with no command, so the overlay still refreshes on moves before
            // the first click.
            OverlayDirty = true;
            if (m_polyline_command == null)
            {
                return false;
            }
            // Moves only update the preview end point; vertices are added solely by MouseDown.
            m_polyline_command.SetCursorPos(pos);


            return true;
        }

        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            
            if (m_polyline_command!=null)
            {
                // The Forms key code is cast to ushort so it can be compared with the raw key
                // value.
                if ((ushort)System.Windows.Forms.Keys.Return == key)
                {
                    // Enter needs three or more points, stricter than right-click; with two points
                    // only right-click finishes.
                    if (m_polyline_command.GetRenderMarkup().PointListSize > 2)
                    {
                        // The cursor point is cleared before the type is set and before the
                        // delayed finish, so the preview segment is not committed.
                        m_polyline_command.GetRenderMarkup().CursorPos = null;
                        // Enter tags the result as Linear before committing; the cast assumes this
                        // command always renders a TakeoffPolylineMarkup.
                        TakeoffPolylineMarkup markup = m_polyline_command.GetRenderMarkup() as TakeoffPolylineMarkup;
                        markup.SetType(MarkupType.Linear);
                        OverlayDirty = true;
                        markup.CheckViewports();
                        m_delay_action = new DelayAction(() => {
                            m_polyline_command.EndCommand(true);
                        }, 1);
                        return true;
                    }
                }
                else if((ushort)System.Windows.Forms.Keys.Escape == key)
                {
                    // Escape discards the line whatever its vertex count.
                    m_polyline_command.EndCommand(false);
                    OverlayDirty = true;
                    return true;
                }
                else if ((ushort)System.Windows.Forms.Keys.Delete == key)
                {
                    Takeoff2DMarkup markup = m_polyline_command.GetRenderMarkup();
                    // Delete undoes the last vertex; with one vertex left the whole line is
                    // cancelled.
                    if (markup.PointListSize > 1)
                    {
                        // Copies every point except the last: with 4 points, indices 0 to 2 are
                        // kept and the markup drops to 3.
                        System.Collections.Generic.List<Point2D> points = new System.Collections.Generic.List<Point2D>(markup.PointListSize);
                        for (int i = 0; i < markup.PointListSize-1; i++)
                        {
                            points.Add(markup.GetPoint(i));
                        }
                        markup.ReplacePoints(points);
                    }
                    else
                    {
                        m_polyline_command.EndCommand(false);
                    }

                    OverlayDirty = true;
                    return true;
                }
            }
            else if ((ushort)System.Windows.Forms.Keys.Delete == key)
            {
                // Delete with no line in progress removes the selected markups and stays in this
                // tool.
                if (!HasOngoingCommand)
                {
                    // Creating the command and at once ending it with true commits deletion of the
                    // current selection.
                    DeleteSelectCommand cmd = new DeleteSelectCommand(this, TakeoffUIInstance.Instance.MarkupManager);
                    cmd.EndCommand(true);
                    OverlayDirty = true;
                    return true;
                }
            }
            
            // Keys not handled above go to the base handler, including Enter with only one or two
            // points.
            return base.KeyDown(view, modifier, key, timeOffset);            
        }
        
        public override void Render(ITakeoffGraphics graphics)
        {
            if (m_polyline_command != null)
            {
                Takeoff2DMarkup markup = m_polyline_command.GetRenderMarkup();
                if (markup != null)
                {
                    // In the HighlightVertex pass only the vertex backgrounds are drawn, so the
                    // outline is not painted a second time.
                    if (graphics.RenderLevel != OverlayRenderLevel.HighlightVertex)
                    {
                        markup.Draw(graphics, true, false);
                    }
                    else
                    {
                        markup.DrawVerticesBackground(graphics, true);
                    }

                }

                // The guide is drawn only while a line is in progress, even though MouseMove sets
                // the flag without one.
                if (m_shift_pressed)
                {
                    DrawAxis(graphics, m_current_pos, m_current_is_x_axis);
                }
            }
            
            base.Render(graphics);
        }

        /// <summary>
        /// A database change cancels the line in progress so it is not built on stale data.
        /// </summary>
        public override void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
            // Passing false discards the line instead of committing it.
            EndToolHandle(false);
        }

        /// <summary>
        /// Only the cursor point is cleared, so no preview segment trails during pan or zoom; the
        /// command itself is kept.
        /// </summary>
        public override void SwitchToPanZoomTool()
        {
            if (m_polyline_command != null)
            {
                Takeoff2DMarkup markup = m_polyline_command.GetRenderMarkup();
                if (markup != null)
                {
                    markup.CursorPos = null;
                }
            }

        }

        public override void EndToolHandle(bool complete)
        {
            // Snap state is cleared even when no line is in progress.
            ClearSnapRelated();
            if (m_polyline_command != null)
            {
                m_polyline_command.EndCommand(complete);
                // A delayed overlay redraw of the active view makes the preview disappear once the
                // command has ended.
                Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView.RequestDelayedRedraw(Api.ViewRedrawRequests.Overlay);
            }
        }

        /// <summary>
        /// Dropping the command reference ends HasOngoingCommand, so the next left-click starts a
        /// new line.
        /// </summary>
        public override void RemoveCommand()
        {
            m_polyline_command = null;
            ClearSnapRelated();

        }


        public override bool HasOngoingCommand
        {
            get
            {
                return m_polyline_command != null;
            }
        }
    }
}
