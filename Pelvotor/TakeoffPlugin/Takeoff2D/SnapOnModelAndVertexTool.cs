/*
 * Keeps the cursor snapped to a single tracked vertex, or to picked model geometry, while the
 * mouse moves in a view. Snap adds the stored cursor offset back to each reported mouse position
 * and asks DoPick for a hit. For a vertex hit within tolerance, it moves the system cursor onto
 * the vertex and records how far the cursor moved. DoPick caches its last answer per pixel and
 * prefers the vertex in m_vertex over a model pick. ResetCursorPos undoes the accumulated move,
 * GetSnapResult packages the last pick state, and Clear returns every field to its start values.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
    /// <summary>
    /// Filled by GetSnapResult: a vertex snap sets only SnapPoint and the type, while any other
    /// type also sets SnapModelResult.
    /// </summary>
    public class SnapToolResult
    {
        public SnapToolResult()
        {
            this.SnapPoint = null;
            this.SnapModelResult = null;
            this.ModelAndVertexSnapType = ModelAndVertexSnapType.None;
        }
        public Point2D SnapPoint
        {
            get;
            set;
        }
        public TakeoffSnapModelResult SnapModelResult
        {
            get;
            set;
        }
        public ModelAndVertexSnapType ModelAndVertexSnapType
        {
            get; set;
        }
    }

    public class SnapOnModelAndVertexTool
    {
        /// <summary>
        /// Mouse position with the snap moves taken back out, i.e. where the mouse would be had the
        /// cursor never been moved.
        /// </summary>
        public int m_mouse_pt_x = 0;
        public int m_mouse_pt_y = 0;
        /// <summary>
        /// Sum of (cursor position minus snapped position) over every snap move still in effect;
        /// both are zero when the cursor sits where the mouse put it, which Snap and ResetCursorPos
        /// test for.
        /// </summary>
        public int m_last_cursor_pt_x = 0;
        public int m_last_cursor_pt_y = 0;
        /// <summary>
        /// Pixel of the last DoPick call; asking again for the same pixel returns the cached
        /// m_pick_hit and m_pick_pt.
        /// </summary>
        public int m_pick_mouse_x = 0;
        public int m_pick_mouse_y = 0;
        public bool m_pick_hit = false;
        public Point3D m_pick_pt = null;

        public TakeoffSnapModelResult m_snap_model_result = null;

        /// <summary>
        /// Vertex DoPick tries first; it is compared with the pixel after WindowToCameraSpace, so
        /// it is held in that space. Only Clear assigns it here, setting it to null.
        /// </summary>
        public Point2D m_vertex = null;
        public ModelAndVertexSnapType m_snap_type = ModelAndVertexSnapType.None;

        public bool Snap(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            // Example: the cursor at (100,100) with zero offset is snapped to a vertex at
            // (103,98), leaving offset (-3,2); a following event at (104,98) becomes (101,100),
            // one pixel right of the unsnapped spot.
            m_mouse_pt_x = x + m_last_cursor_pt_x;
            m_mouse_pt_y = y + m_last_cursor_pt_y;

            // The bounds check runs only while an offset is in effect, since only then can the
            // corrected point leave the view; leaving drops the snap and reports no hit.
            if (m_last_cursor_pt_x != 0 || m_last_cursor_pt_y != 0)
            {
                if (m_mouse_pt_x < 0 || m_mouse_pt_x >= view.Width || m_mouse_pt_y < 0 || m_mouse_pt_y >= view.Height)
                {
                    ResetCursorPos(view);
                    return false;
                }
            }

            Point3D model_point = null;
            bool snap_success = false;
            if (DoPick(view, m_mouse_pt_x, m_mouse_pt_y, out model_point) && model_point != null)
            {
                if (m_snap_type == ModelAndVertexSnapType.Vertex)
                {
                    // The model point is mapped back to window pixels and truncated to ints so it
                    // can be compared with the cursor position.
                    Point2D window_point = Takeoff2DMarkupUtility.ModelToWindowSpace((LcOaViewer)view.Viewer, model_point);
                    int current_x = 0;
                    int current_y = 0;
                    GetCursorPos(view, ref current_x, ref current_y);
                    int new_x = (int)window_point.X;
                    int new_y = (int)window_point.Y;

                    if (current_x != new_x || current_y != new_y)
                    {
                        int dx = current_x - new_x;
                        int dy = current_y - new_y;

                        // Squared distances avoid a square root; with dx=-3 and dy=2 the sum 13
                        // passes when VertexToleranceSize is 4 (limit 16). Anything farther leaves
                        // the cursor alone and the snap fails.
                        if ((dx * dx + dy * dy) <= Takeoff2DDrawOptions.instance.VertexToleranceSize * Takeoff2DDrawOptions.instance.VertexToleranceSize)
                        {
                            SetCursorPos(view, new_x, new_y);
                            // Adding the jump lets the next Snap call restore the unsnapped mouse
                            // position.
                            m_last_cursor_pt_x += (current_x - new_x);
                            m_last_cursor_pt_y += (current_y - new_y);
                            snap_success = true;
                        }
                    }
                    else
                    {
                        snap_success = true;
                    }
                }
            }

            // A model hit, or a vertex outside tolerance, leaves snap_success false, so the cursor
            // is put back and only vertex snaps request the overlay redraw.
            if (snap_success)
            {
                view.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
            }
            else
            {
                this.ResetCursorPos(view);
            }

            // Reports whether the pick hit, not whether the cursor moved, so a model hit still
            // returns true.
            return this.m_pick_hit;
        }

        /// <summary>
        /// A miss in DoPick leaves m_snap_type and m_pick_pt at their last hit values, so this
        /// reports the most recent successful pick; only m_snap_model_result is replaced, possibly
        /// with null, by a missed model pick.
        /// </summary>
        public SnapToolResult GetSnapResult()
        {
            SnapToolResult ret = new SnapToolResult();
            ret.ModelAndVertexSnapType = m_snap_type;

            if (m_snap_type == ModelAndVertexSnapType.Vertex)
            {
                ret.SnapPoint = m_vertex;
            }
            else
            {
                ret.SnapPoint = new Point2D(m_pick_pt.X, m_pick_pt.Y);
                ret.SnapModelResult = m_snap_model_result;
            }

            return ret;
        }

        private void ResetCursorPos(View view)
        {
            // With no offset, the cursor is already where the mouse put it.
            if (this.m_last_cursor_pt_x == 0 && this.m_last_cursor_pt_y == 0)
            {
                return;
            }

            int current_x = 0;
            int current_y = 0;
            // Moving by the stored offset returns the cursor to the unsnapped position. The
            // offsets are cleared only if reading the cursor succeeded, so a failed read keeps
            // them for a later call.
            if (GetCursorPos(view, ref current_x, ref current_y))
            {
                int new_x = current_x + this.m_last_cursor_pt_x;
                int new_y = current_y + this.m_last_cursor_pt_y;

                bool ret = SetCursorPos(view, new_x, new_y);

                this.m_last_cursor_pt_x = 0;
                this.m_last_cursor_pt_y = 0;
            }
        }

        private bool GetCursorPos(View view, ref int x, ref int y)
        {
            return ((LcOpKernelViewer)view.Viewer).GetCursorPos(ref x, ref y);
        }

        private bool SetCursorPos(View view, int x, int y)
        {
            return ((LcOpKernelViewer)view.Viewer).SetCursorPos(x, y);
        }

        protected bool DoPick(View view, Int32 x, Int32 y, out Point3D point)
        {
            // Repeated events at the same pixel reuse the last answer. The cache starts at (0,0)
            // with no hit, so a first call at exactly (0,0) reports a miss.
            if (x == m_pick_mouse_x && y == m_pick_mouse_y)
            {
                point = m_pick_pt;
                return m_pick_hit;
            }

            m_pick_mouse_x = x;
            m_pick_mouse_y = y;
            // The pixel is normalized to a fraction of the view before conversion, e.g. x=200 in
            // an 800-wide view gives 0.25.
            Point2D pt = new Point2D(x / (double)view.Width, y / (double)view.Height);
            pt = Takeoff2DMarkupUtility.WindowToCameraSpace((LcOaViewer)view.Viewer, pt);

            bool doneSnap = false;

            if (m_vertex != null)
            {
                double distance = Takeoff2DAlg.SquareDistance(m_vertex, pt);
                // The vertex wins whenever it lies within VertexTolerancePixelSize, squared to
                // match SquareDistance.
                if (distance < Takeoff2DDrawOptions.instance.VertexTolerancePixelSize *
                               Takeoff2DDrawOptions.instance.VertexTolerancePixelSize)
                {
                    m_pick_hit = true;
                    m_pick_pt = new Point3D(m_vertex.X, m_vertex.Y, 0);
                    doneSnap = true;
                    m_snap_type = ModelAndVertexSnapType.Vertex;
                }
            }

            if (doneSnap == false)
            {
                //pick the model if we didn't snap on vertex
                m_snap_model_result = Takeoff2DMarkupUtility.PickPixel((LcOaViewer)view.Viewer, x, y, Takeoff2DDrawOptions.instance.SnapToleranceSize * 2);
                // The model pick uses raw pixel coordinates and a tolerance of twice
                // SnapToleranceSize; a null result counts as a miss and also replaces any earlier
                // model result.
                if (m_snap_model_result != null)
                {
                    m_pick_hit = true;
                    m_pick_pt = new Point3D(m_snap_model_result.Point.X, m_snap_model_result.Point.Y, 0);
                    m_snap_type = ModelAndVertexSnapType.Model;
                }
                else
                {
                    m_pick_hit = false;
                }
            }

            if (m_pick_hit)
            {
                point = m_pick_pt;
            }
            else
            {
                point = null;
            }
            return m_pick_hit;
        }


        /// <summary>
        /// Clears the pick cache and m_vertex as well, but never moves the cursor, so any
        /// outstanding offset is dropped rather than undone.
        /// </summary>
        public void Clear()
        {
            m_mouse_pt_x = 0;
            m_mouse_pt_y = 0;
            m_last_cursor_pt_x = 0;
            m_last_cursor_pt_y = 0;
            m_pick_mouse_x = 0;
            m_pick_mouse_y = 0;
            m_pick_hit = false;
            m_pick_pt = null;
            m_vertex = null;
            m_snap_type = ModelAndVertexSnapType.None;
            m_snap_model_result = null;
        }
    }
}
