/*
 * Serves as the base for the 2D takeoff markup tools: a static factory maps each MarkupToolMode to
 * its concrete handle, and the virtual mouse, key and render hooks give subclasses default
 * behaviour to override. The base class also handles the keyboard navigation that every tool
 * shares. Space temporarily zooms to a box around the cursor and restores the view. Plus and minus
 * change that box's size, and arrow keys pan. The mouse near the window edge pans automatically,
 * and letter and Esc keys raise tool-switch events. DelayAction objects stored in fields pace
 * repeated key and edge events, and ClearZoomPanTimer disposes them on exit. Snap results are
 * cached in a property that marks the overlay dirty, and Render draws the snap marker and the
 * zoom-box outline.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Microsoft.Practices.Prism.Events;
using Syncfusion.Windows.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Autodesk.Pelvotor.Api.DocumentParts;
using System.Windows.Forms;
using Application = Autodesk.Pelvotor.Api.Application;
using Cursor = Autodesk.Pelvotor.Api.Cursor;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using LcUOption = Autodesk.Pelvotor.Api.Interop.LcUOption;
    using View = Autodesk.Pelvotor.Api.View;
    /// <summary>
    /// Each instance keeps its own zoom, pan and snap state; only AbleToReceiveKeyUpEvent is static
    /// and so shared by every handle.
    /// </summary>
    public class Takeoff2DToolHandle
    {
        #region  static factory method

        /// <summary>
        /// Builds a fresh handle for a mode and passes the same mode on to its constructor, which
        /// stores it for the Mode property; any mode without a case here yields null, so callers
        /// must check the result.
        /// </summary>
        public static Takeoff2DToolHandle GetTakeoffToolHandle(MarkupToolMode mode)
        {
            switch (mode)
            {
                case MarkupToolMode.Select:
                    return new SelectToolHandle(MarkupToolMode.Select);
                case MarkupToolMode.PolyLine:
                    return new PolyLineToolHandle(MarkupToolMode.PolyLine);
                case MarkupToolMode.RectPolyLine:
                    return new RectPolyLineToolHandle(MarkupToolMode.RectPolyLine);
                case MarkupToolMode.Polygon:
                    return new PolygonToolHandle(MarkupToolMode.Polygon);
                case MarkupToolMode.RectPolygon:
                    return new RectPolygonToolHandle(MarkupToolMode.RectPolygon);
                case MarkupToolMode.Count:
                    return new CountToolHandle(MarkupToolMode.Count);
                case MarkupToolMode.AddVertex:
                    return new AddVertexTooHandle(MarkupToolMode.AddVertex);
                case MarkupToolMode.Erase:
                    return new EraseTooHandle(MarkupToolMode.Erase);
                case MarkupToolMode.PolygonBackout:
                    return new PolygonBackoutToolHandle(MarkupToolMode.PolygonBackout);
                case MarkupToolMode.RectPolygonBackout:
                    return new RectPolygonBackoutToolHandle(MarkupToolMode.RectPolygonBackout);
                case MarkupToolMode.Measure:
                    return new MeasureToolHandle(MarkupToolMode.Measure);
                case MarkupToolMode.QuickPick:
                    return new QuickPickToolHandle(MarkupToolMode.QuickPick);
                case MarkupToolMode.Bucket:
                    return new BucketToolHandle(MarkupToolMode.Bucket);
                case MarkupToolMode.AutoPoly:
                    return new AutoPolyToolHandle(MarkupToolMode.AutoPoly);
                default:
                    return null;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Multiplied by the 1.5-pixel scale in DrawModelSnapPoint, giving 15-pixel rays for the
        /// bounding-box-corner marker.
        /// </summary>
        protected static int LINE_IN_CIRCLE = 10; 

        private SnapOnModelAndVertexTool m_snap_tool;     // should not css SnapTool, otherwise, nullptr exception.
        /// <summary>
        /// Set through SnapResult so that every change also raises OverlayDirty; null means there
        /// is no snap marker to draw.
        /// </summary>
        private SnapToolResult m_snap_result;

        /// <summary>
        /// Raised whenever SnapResult is assigned; this class never clears it, so whatever polls
        /// OverlayDirty must reset it.
        /// </summary>
        private bool m_overlay_dirty;
        private MarkupToolMode m_mode;


        #endregion

        
        #region Space Zoom Operation

        /// <summary>
        /// Both bounds clamp m_zoom_scale, the half-size of the space-zoom box as a fraction of the
        /// window; ZoomUpperBound is also reused as the fraction of the window that caps pan
        /// distances.
        /// </summary>
        public const double ZoomUpperBound = 0.1;
        public const double ZoomLowerBound = 0.01;

        /// <summary>
        /// True from the space KeyDown that zoomed in until OnKeyUpToZoomInPrevious runs; while
        /// set, plus and minus are ignored and repeated space presses do not zoom again.
        /// </summary>
        private bool m_space_zoom;
        /// <summary>
        /// Starts at the upper bound, so the first space zoom shows a box 0.2 of the window wide
        /// and high around the cursor.
        /// </summary>
        private double m_zoom_scale = ZoomUpperBound;
        /// <summary>
        /// Camera-space extent of the window captured just before a space zoom, restored on release
        /// and then set back to null.
        /// </summary>
        private BoundingBox2D m_previous_zoom_bounding_box;

        private DelayAction m_space_zoom_scale_delay_action;
        /// <summary>
        /// Delay in milliseconds before the fallback zoom-back fires; each repeated space KeyDown
        /// lowers it by 100 (800, 700 … down to 200) and the fallback resets it to 800.
        /// </summary>
        private int m_sapce_zoom_scale_action_interval = 800;
        const int SPACEZOOMSCALEACTIONINTERVALUPPER = 800;
        const int SPACEZOOMSCALEACTIONINTERVALLOWER = 200;


        // Avoid to receive the KeyUp event of MarkupSpaceInZoomEventArgs before the MarkupSpaceOutZoomEventArgs handler completed.
        static bool AbleToReceiveKeyUpEvent = false;

        /// <summary>
        /// Read by DrawZoomRectangle; set for one second after each plus or minus key so the user
        /// can see the new zoom box size.
        /// </summary>
        private bool m_request_draw_zoom;
        private DelayAction m_draw_zoom_scale_rect_delay_action;

        #endregion

        #region Pan Operation

        /// <summary>
        /// Gate that lets one arrow-key pan through per DelayAction period; repeat key events
        /// arriving while it is set are ignored.
        /// </summary>
        private bool m_pan;
        private DelayAction m_pan_delay_action;
        /// <summary>
        /// Halved by each expiring pan DelayAction (400, 200, 100) and floored at 100; a smaller
        /// interval both repeats faster and adds to the step size.
        /// </summary>
        private int m_pan_delay_action_interval =  DefaultPanTimerInterval;
        public const int DefaultPanTimerInterval = 400;
        public const int DefaultPanDistance = 5;
        private int m_pan_distance = DefaultPanDistance;

        #endregion

        #region Zoom In and Out operation

        /// <summary>
        /// Same gating pattern as m_pan, applied to OnKeyDownToZoomInOut.
        /// </summary>
        private bool m_zoom_in_out;
        private DelayAction m_zoom_in_out_delay_action;
        /// <summary>
        /// Halved on each expiry (1000, 500, 250, 125, then floored at 100); OnKeyUpEndZoomInOut
        /// resets it to DefaultPanTimerInterval, 400, not back to 1000.
        /// </summary>
        private int m_zoom_in_out_action_interval = 1000;

        #endregion

        #region Mouse AutoPan while move out of canvas

        /// <summary>
        /// Width in pixels of the band along each window edge that triggers auto pan; a dimension
        /// must exceed twice this, 40 pixels, for its edges to be checked.
        /// </summary>
        public const int DistBetweenMouseAndBoundary = 20;
        public const int AutoPanSize = 5;
        /// <summary>
        /// Pending DelayAction after an auto pan; it is disposed on the next auto-pan check, so the
        /// refresh it triggers only runs when the mouse stays still long enough.
        /// </summary>
        private DelayAction m_mouse_auto_pan_delay_action;
        private int m_mouse_auto_pan_delay_interval = DefaultPanTimerInterval;
        /// <summary>
        /// Step in pixels per auto pan; it grows by 2 in the accelerating case and is capped at a
        /// tenth of the window dimension being panned.
        /// </summary>
        private int m_mouse_auto_pan_distance = AutoPanSize;

        #endregion

        #region Takeoff2DToolHandlePanAndZoom

        /// <summary>
        /// Protected so that handles are created through GetTakeoffToolHandle or by subclasses; the
        /// mode is fixed for the handle's lifetime.
        /// </summary>
        protected Takeoff2DToolHandle(MarkupToolMode mode)
        {
            m_mode = mode;
        }

        public MarkupToolMode Mode
        {
            get { return m_mode; }
        }

        #endregion
        
        public virtual Autodesk.Pelvotor.Api.Cursor GetCursor(View view, KeyModifiers modifier)
        {
            // Default cursor for tools that do not override it; the view and modifiers are ignored
            // here.
            return Cursor.Arrow;
        }

        /// <summary>
        /// Returning false reports the mouse event as not handled; subclasses that act on the event
        /// return true.
        /// </summary>
        public virtual bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            return false;
        }

        /// <summary>
        /// Dropping the snap result when the pointer leaves means no stale snap marker stays drawn
        /// after the mouse exits the view.
        /// </summary>
        public virtual bool MouseLeave(View view, double timeOffset)
        {
            ClearSnapRelated();
      
            return false;
        }

        /// <summary>
        /// Handles the shared navigation keys before the tool-switch keys and reports whether the
        /// key was consumed. Space enters the space zoom and arms a fallback zoom-back. Plus and
        /// minus resize the zoom box, and arrows pan. S, L, Q, A, B, K, X, V, E and C with no
        /// modifier ask listeners to switch tools, and Esc returns to the select tool.
        /// </summary>
        public virtual bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            bool ret = false;
            if (key == (ushort)Keys.Space)
            {
                // Only the first space press zooms; auto-repeated presses while already zoomed
                // just retune the fallback timer below.
                if (!m_space_zoom)
                {
                    OnKeyDownToZoomOutScale(view);
                    ret = true;
                }

                // A still-pending fallback means space is being auto-repeated, so the old action
                // is dropped and the next one is scheduled 100 ms sooner, never below 200 ms.
                if (m_space_zoom_scale_delay_action != null && m_space_zoom_scale_delay_action.IsValid)
                {
                    // update the time interval
                    m_space_zoom_scale_delay_action.Dispose();
                    m_sapce_zoom_scale_action_interval -= 100;
                    if (m_sapce_zoom_scale_action_interval < SPACEZOOMSCALEACTIONINTERVALLOWER)
                        m_sapce_zoom_scale_action_interval = SPACEZOOMSCALEACTIONINTERVALLOWER;
                }

                //Purpose of this boolean flag AbleToReceiveKeyUpEvent is that, if a user holds upon a space key down for 0.45s,
                //the KeyUp event of MarkupSpaceInZoomEventArgs cannot be received, because the MarkupSpaceOutZoomEventArgs handler
                //has not been completed yet. When 0.45s completed, the MarkupSpaceOutZoomEventArgs handler is completed, meanwhile
                //the AbleToReceiveKeyUpEvent is true. In this case, a user key up space key, we can respond the reverse operation.

                //Moreover, if a user holds upon a space key down for more than 0.45s, TakeoffRibbonView will endlessly receive KeyDown
                //event of  space key.

                if (!AbleToReceiveKeyUpEvent)
                {
                    // Fallback that restores the previous view if no KeyUp has yet been seen from
                    // any handle; once one has arrived, the restore is left to KeyUp.
                    m_space_zoom_scale_delay_action = new DelayAction(() =>
                    {
                        m_sapce_zoom_scale_action_interval = SPACEZOOMSCALEACTIONINTERVALUPPER; // reset the time interval 800ms
                        OnKeyUpToZoomInPrevious(view);
                    }, m_sapce_zoom_scale_action_interval);
                }
            }
            else
            {
                // Plus and minus are ignored during a space zoom, so the box size cannot change
                // while zoomed; they fall through to the later branches, which do not match them
                // either.
                if (!m_space_zoom && (key == (ushort)Keys.Subtract || key == (ushort)Keys.OemMinus || key == (ushort)Keys.Add || key == (ushort)Keys.Oemplus))
                {
                    OnKeyDownToAdjustScale(view, key);
                    ret = true;
                }
                else if (key == (ushort)Keys.Down || key == (ushort)Keys.Up || key == (ushort)Keys.Left || key == (ushort)Keys.Right)
                {
                    OnKeyDownToPane(view, key);
                    ret = true;
                }
                else if (key == (ushort)Keys.S || key == (ushort)Keys.L || key == (ushort)Keys.Q || key == (ushort)Keys.A ||
                    key == (ushort)Keys.B || key == (ushort)Keys.K || key == (ushort)Keys.X || key == (ushort)Keys.V ||
                    key == (ushort)Keys.E || key == (ushort)Keys.C)
                {
                    // With a modifier held, these letter keys are left unhandled so that key
                    // combinations still reach other handlers.
                    if (modifier == KeyModifiers.None)
                        ret = OnKeyDownSwitchToOtherTool((Keys)key);
                }
                else if ((ushort)Keys.Escape == key)
                    ret = OnEscKeyDownSwitchToSelectTool();
            }

            // Replays a mouse move at the current cursor so a subclass recomputes its snap state
            // and overlay after the view moved.
            if (RefreshCanvasForKeyEvents)
                ForceRefreshMouseStatus(view);     // this method call needs to be placed at last, otherwise this method will overlap the snapping labels.
            return ret;
        }

        /// <summary>
        /// Mirrors KeyDown for the keys that need a release step: space ends the space zoom, and
        /// arrows reset the pan acceleration.
        /// </summary>
        public virtual bool KeyUp(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            bool ret = false;
            // This class only ever sets the shared flag to true, so after the first KeyUp on any
            // handle KeyDown stops arming the space fallback.
            AbleToReceiveKeyUpEvent = true;
            // A space release that arrives when no space zoom is active, for example after the
            // fallback already restored the view, is left unhandled.
            if (key == (ushort)Keys.Space && m_space_zoom)
            {
                if (m_space_zoom_scale_delay_action != null && m_space_zoom_scale_delay_action.IsValid)
                    m_space_zoom_scale_delay_action.Dispose();
                OnKeyUpToZoomInPrevious(view);  // if e.KeyValue == space and m_space_zoom.
                ret = true;
            }
            else if (key == (ushort)Keys.Down || key == (ushort)Keys.Up || key == (ushort)Keys.Left || key == (ushort)Keys.Right)
            {
                OnKeyUpEndPan(view, key);
                ret = true;
            }

            if (RefreshCanvasForKeyEvents)
                ForceRefreshMouseStatus(view);     // this method call needs to be placed at last, otherwise this method will overlap the snapping labels.
            return ret;
        }

        /// <summary>
        /// Returning true by default; overrides decide per tool whether they take the right click.
        /// </summary>
        public virtual bool ContextMenu(View view, int x, int y)
        {
            return true;
        }

        /// <summary>
        /// Draws the snap marker first and then the zoom box outline; subclasses that override this
        /// need to call it to keep both.
        /// </summary>
        public virtual void Render(ITakeoffGraphics graphics)
        {
            DrawSnapLabel(graphics);

            DrawZoomRectangle(graphics);
        }

        /// <summary>
        /// Received markup change
        /// Some property of tool handle may need to be initialized if markup changed
        /// </summary>
        public virtual void OnTakeoff2DMarkupRecieveDatabaseChangeEvent(Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
        }

        /// <summary>
        /// Empty hook; the base class has no state to change when a pan or zoom tool takes over.
        /// </summary>
        public virtual void SwitchToPanZoomTool()
        {

        }

        /// <summary>
        /// When the switch came from a shortcut key or from automatic logic, the handle replays a
        /// mouse move at the current cursor. This lets the new tool build its snap or preview state
        /// without waiting for the mouse to move. It then asks for an overlay redraw of the active
        /// view.
        /// </summary>
        public virtual void BeginToolHandle(SwitchToolReason switchReason)   // the mouse cursor will not shown when the tool is switched to select.
        {
            if (switchReason == SwitchToolReason.ShortcutKey || switchReason == SwitchToolReason.AutomaticLogic)
            {
                int x = 0;
                int y = 0;
                View view = Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView;
                ((LcOpKernelViewer)view.Viewer).GetCursorPos(ref x, ref y);
                MouseMove(view, KeyModifiers.None, x, y, 0);
             
                Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
            }
           
        }

        /// <summary>
        /// The complete flag is ignored here; the base only clears the snap result and the snap
        /// tool.
        /// </summary>
        public virtual void EndToolHandle(bool complete)
        {
            ClearSnapRelated();
        }

        /// <summary>
        /// Runs EndToolHandle first, so an override of it still runs on exit, and then disposes
        /// every pending pan and zoom DelayAction.
        /// </summary>
        public virtual void ExitHandle(bool complete)
        {
            EndToolHandle(complete);
            ClearZoomPanTimer();
         
        }

        /// <summary>
        /// Remove command
        /// </summary>
        public virtual void RemoveCommand()
        {
            ClearSnapRelated();
        }

        /// <summary>
        /// Raises an event whose argument starts as enabled; any handler may set IsEnable to false.
        /// With no handler the tool counts as enabled, and each read raises the event again.
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {

                // if my plug-ins or third part plugins doesn't hopell this event , We think it's enable.
                // otherwise , true or false.
                Takeoff2DMarkupToolIsEnabledEventArgs arg = new Takeoff2DMarkupToolIsEnabledEventArgs(this, true);

                TakeoffEvents.Instance.RaiseTakeoff2DMarkupToolIsEnabledEvent(this, arg);

                return arg.IsEnable;
            }
        }

        #region public property

        public bool OverlayDirty
        {
            get { return m_overlay_dirty; }
            set { m_overlay_dirty = value; }
        }

        /// <summary>
        /// Base handles never report an ongoing command, so Esc always switches them to the select
        /// tool.
        /// </summary>
        public virtual bool HasOngoingCommand
        {
            get { return false; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The event is raised with a null sender and the ShortcutKey reason, which makes the next
        /// handle's BeginToolHandle refresh from the cursor position.
        /// </summary>
        protected virtual bool OnEscKeyDownSwitchToSelectTool()
        {
            if (!HasOngoingCommand)
            {
                // if there is not ongoing operation, esc will switch to select tool handle.
                TakeoffEvents.Instance.RaiseTakeoff2DMarkupSwtichToToolEvent(null, new Takeoff2DMarkupSwtichToToolEventArgs(MarkupToolMode.Select, SwitchToolReason.ShortcutKey));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Whether the key counts as handled depends only on listeners setting Handle on the event
        /// argument; with no listener it stays at its default.
        /// </summary>
        protected virtual bool OnKeyDownSwitchToOtherTool(System.Windows.Forms.Keys key)
        {
            Takeoff2DMarkupKeyDownSwtichToToolEventArgs arg = new Takeoff2DMarkupKeyDownSwtichToToolEventArgs(key);

            TakeoffEvents.Instance.RaiseTakeoff2DMarkupKeyDownSwtichToToolEvent(this, arg);

            return arg.Handle;
        }

        /// <summary>
        /// Reads the cursor position from the viewer rather than an event, so it works from key and
        /// timer callbacks as well; it always returns true.
        /// </summary>
        protected virtual bool ForceRefreshMouseStatus(View view)
        {
            // refresh overlay
            int x = 0;
            // Paired with x as reference parameters that GetCursorPos fills with window pixel
            // coordinates.
            int y = 0;
            ((LcOpKernelViewer)view.Viewer).GetCursorPos(ref x, ref y);
            MouseMove(view, KeyModifiers.None, x, y, 0);
            view.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
            return true;
        }

        /// <summary>
        /// Transform Window space to Camera space
        /// </summary>
        /// <param name="view"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        protected Autodesk.Pelvotor.Api.Point2D WindowToCameraSpace(View view, int x, int y)
        {
            // Normalizes the pixel to the 0–1 range of the view first, so (400, 300) in an 800 by
            // 600 view becomes (0.5, 0.5) before the viewer conversion.
            Autodesk.Pelvotor.Api.Point2D ret = new Point2D(x / (double)view.Width, y / (double)view.Height);
            ret = Takeoff2DMarkupUtility.WindowToCameraSpace((LcOaViewer)view.Viewer, ret);
            return ret;
        }

        /// <summary>
        /// Draws one vertex marker per point, filled by default; an empty sequence draws nothing.
        /// </summary>
        protected void DrawVertices(ITakeoffGraphics graphics, IEnumerable<Autodesk.Pelvotor.Api.Point2D> points, bool fill = true)
        {
            foreach (Autodesk.Pelvotor.Api.Point2D pnt in points)
            {
                graphics.DrawVertex(pnt, fill);
            }
        }
        /// <summary>
        /// Single-point overload used for the vertex snap marker.
        /// </summary>
        protected void DrawVertices(ITakeoffGraphics graphics, Autodesk.Pelvotor.Api.Point2D pnt, bool fill = true)
        {
            graphics.DrawVertex(pnt, fill);
        }

        /// <summary>
        /// Overridable so a tool can skip the cursor replay and redraw after each key event.
        /// </summary>
        protected virtual bool RefreshCanvasForKeyEvents
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// In space zoom state and when show quantities dialog called, the space zoom state is ended forcibly
        /// </summary>
        public void ForceEndSpaceZoomInMode()
        {
            // Does nothing unless a space zoom is active; a pending fallback is cancelled first so
            // the view is not restored twice. When there is no active view, the restore is
            // skipped.
            if (m_space_zoom)
            {
                if (m_space_zoom_scale_delay_action != null && m_space_zoom_scale_delay_action.IsValid)
                    m_space_zoom_scale_delay_action.Dispose();
                View view = Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView;
                if (view != null)
                {
                    OnKeyUpToZoomInPrevious(view);
                }
            }
        }
        #endregion

        #region space zoom operation

        /// <summary>
        /// Starts a space zoom. It sets the flag and records the current window extent for later
        /// restore. It then zooms, inside one named transaction, to the box GetZoomBoundingBox
        /// builds around the cursor. With a scale of 0.1 and a 1000 by 600 view, that box spans 200
        /// by 120 pixels of the current window.
        /// </summary>
        public void OnKeyDownToZoomOutScale(View view)
        {
          
            //zoom
            m_space_zoom = true;
            m_previous_zoom_bounding_box = GetCurrentWindowBoundBox(view);

            BoundingBox2D bounding_box = GetZoomBoundingBox(view);
            string name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("lcodptakeoff_zoom_pan_current_view");
            using (Transaction tran = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(name))
            {
                Takeoff2DMarkupUtility.ZoomInCurViewOnBoundingBox((LcOaViewer)view.Viewer, bounding_box.MinPoint, bounding_box.MaxPoint, 1, true);

                Autodesk.Pelvotor.Api.Point2D view_point = GetCurrentCursorPos(view);
                BoundingBox2D cur_bounding_box = GetCurrentWindowBoundBox(view);
                // After the zoom, the box is shifted by the offset from the new window centre to
                // the cursor's new camera position, and then the view is refocused on the shifted
                // box.
                bounding_box.Move(cur_bounding_box.MidPoint.X - view_point.X, cur_bounding_box.MidPoint.Y - view_point.Y);

                Takeoff2DMarkupUtility.FocusOnBoundingBox((LcOaViewer)view.Viewer, bounding_box.MinPoint, bounding_box.MaxPoint);

                tran.Commit();
            }
        }

        /// <summary>
        /// Ends a space zoom by zooming back to the extent saved on KeyDown and then requesting an
        /// overlay redraw; the saved extent is always cleared, even when none was recorded.
        /// </summary>
        public void OnKeyUpToZoomInPrevious(View view)
        {
            
            m_space_zoom = false;
            if (m_previous_zoom_bounding_box != null)
            {
                // Taken before the restore, so it is the camera-space point under the cursor while
                // still zoomed.
                Autodesk.Pelvotor.Api.Point2D cur_pos = GetCurrentCursorPos(view);

                Takeoff2DMarkupUtility.ZoomInCurViewOnBoundingBox((LcOaViewer)view.Viewer, m_previous_zoom_bounding_box.MinPoint, m_previous_zoom_bounding_box.MaxPoint,
                    1, true);

                // prevent the cursor is not fixed after zoom in to previous perspective,set the cursor to keep it in same location.
                Point3D model_point = new Point3D(cur_pos.X, cur_pos.Y, 0);
                Point2D window_point = Takeoff2DMarkupUtility.ModelToWindowSpace((LcOaViewer)view.Viewer, model_point);
                int x = (int)window_point.X;
                int y = (int)window_point.Y;
                // The cursor is only moved when that point lands inside the restored window;
                // otherwise it stays where it was.
                if (x >= 0 && x < view.Width && y >= 0 && y < view.Height)
                    ((LcOpKernelViewer)view.Viewer).SetCursorPos(x, y);
            }
            m_previous_zoom_bounding_box = null;

            view.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
        }

        /// <summary>
        /// Minus halves the box scale and plus doubles it, clamped to 0.01–0.1. From 0.1, minus
        /// gives 0.05, 0.025, 0.0125 and then 0.01 where 0.00625 is clamped, while plus from 0.1
        /// stays at 0.1.
        /// </summary>
        public void OnKeyDownToAdjustScale(View view, ushort key)
        {
            // Disposing the earlier hide action restarts the one-second display window on each key
            // press.
            if (m_draw_zoom_scale_rect_delay_action != null)
                m_draw_zoom_scale_rect_delay_action.Dispose();


            if (key == (ushort)Keys.Subtract || key == (ushort)Keys.OemMinus)
            {
                m_zoom_scale /= 2;
            }
            else if (key == (ushort)Keys.Add || key == (ushort)Keys.Oemplus)
            {
                m_zoom_scale *= 2;
            }

            if (m_zoom_scale > ZoomUpperBound)
            {
                m_zoom_scale = ZoomUpperBound;
            }
            if (m_zoom_scale < ZoomLowerBound)
            {
                m_zoom_scale = ZoomLowerBound;
            }
            // Hides the zoom box outline one second after the last press and redraws so it
            // disappears.
            m_draw_zoom_scale_rect_delay_action = new DelayAction(() =>
            {
                m_request_draw_zoom = false;
                view.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
            }, 1000);

            m_request_draw_zoom = true;
            view.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
        }

        #endregion

        #region Pan  Operation

        /// <summary>
        /// Pans one step per DelayAction period while an arrow is held. Each expiry clears the gate
        /// and halves the interval (400, 200, 100). Once the interval is floored at 100, it also
        /// adds 2 to the base distance, so holding the key both repeats faster and moves farther.
        /// </summary>
        public void OnKeyDownToPane(View view, ushort key)
        {
          
            if (!m_pan)
            {
                // A new period is only started when none is pending, so repeats during a period
                // neither pan nor restart the timer.
                if (m_pan_delay_action == null || !m_pan_delay_action.IsValid)
                {
                    m_pan_delay_action = new DelayAction(() =>
                    {
                        m_pan = false;
                        m_pan_delay_action_interval = m_pan_delay_action_interval / 2;
                        if (m_pan_delay_action_interval < 100)
                        {
                            m_pan_delay_action_interval = 100;
                            m_pan_distance += 2;
                        }
                    }, m_pan_delay_action_interval);
                }

                m_pan = true;
                // Caps the base step at a tenth of the smaller window side, so an 800 by 600 view
                // allows at most 60 pixels.
                double max_distance = Math.Min(view.Width, view.Height) * ZoomUpperBound;
                if (m_pan_distance > max_distance)
                    m_pan_distance = (int)max_distance;
                // Adds a speed bonus from the interval: at 400 ms the step is 5 + 1 − 1 = 5, at
                // 200 ms it is 6, at 100 ms it is 8, and after one floor hit it is 7 + 4 − 1 = 10.
                var pan_distance = m_pan_distance + DefaultPanTimerInterval / m_pan_delay_action_interval - 1;
                switch (key)
                {
                    case (ushort)Keys.Up:
                        Pan(view, PanDirection.Up, pan_distance);
                        break;
                    case (ushort)Keys.Down:
                        Pan(view, PanDirection.Down, pan_distance);
                        break;
                    case (ushort)Keys.Left:
                        Pan(view, PanDirection.Left, pan_distance);
                        break;
                    case (ushort)Keys.Right:
                        Pan(view, PanDirection.Right, pan_distance);
                        break;
                }
                view.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
            }
        }

        /// <summary>
        /// Releasing an arrow cancels the pending period and resets interval, distance and gate, so
        /// the next press starts again at 5 pixels every 400 ms.
        /// </summary>
        public void OnKeyUpEndPan(View view, ushort key)
        {
            if (m_pan_delay_action != null)
                m_pan_delay_action.Dispose();

            m_pan = false;
            m_pan_delay_action_interval = DefaultPanTimerInterval;
            m_pan_distance = DefaultPanDistance;
        }

        #endregion

        #region Zoom in and zoom out operation

        /// <summary>
        /// Same gated and accelerating pattern as OnKeyDownToPane, but each step zooms to a box
        /// around the cursor. X gives a half-size of 0.55 of the window, which is larger than the
        /// window, and Z gives 0.45, which is smaller.
        /// </summary>
        public void OnKeyDownToZoomInOut(View view, ushort key)
        {
         
            if (!m_zoom_in_out)
            {
                if (m_zoom_in_out_delay_action == null || !m_zoom_in_out_delay_action.IsValid)
                {
                    m_zoom_in_out_delay_action = new DelayAction(() =>
                    {
                        m_zoom_in_out = false;
                        m_zoom_in_out_action_interval = m_zoom_in_out_action_interval / 2;
                        if (m_zoom_in_out_action_interval < 100)
                        {
                            m_zoom_in_out_action_interval = 100;
                        }
                    }, m_zoom_in_out_action_interval);
                }
                m_zoom_in_out = true;

                // Any other key leaves this at 0, which GetZoomBoundingBox replaces with
                // m_zoom_scale.
                double zoom_scale = 0;
                if (key == (ushort)Keys.X)
                {
                    zoom_scale = 0.55;
                }
                else if (key == (ushort)Keys.Z)
                {
                    zoom_scale = 0.45;
                }

                BoundingBox2D bounding_box = GetZoomBoundingBox(view, zoom_scale);
                string name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("lcodptakeoff_zoom_pan_current_view");
                using (Transaction tran = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(name))
                {
                    Takeoff2DMarkupUtility.ZoomInCurViewOnBoundingBox((LcOaViewer)view.Viewer, bounding_box.MinPoint, bounding_box.MaxPoint, 1, true);

                    Autodesk.Pelvotor.Api.Point2D view_point = GetCurrentCursorPos(view);
                    BoundingBox2D cur_bounding_box = GetCurrentWindowBoundBox(view);
                    // As in the space zoom, the box is shifted by the offset from the new window
                    // centre to the cursor's new camera position before refocusing.
                    bounding_box.Move(cur_bounding_box.MidPoint.X - view_point.X, cur_bounding_box.MidPoint.Y - view_point.Y);

                    Takeoff2DMarkupUtility.FocusOnBoundingBox((LcOaViewer)view.Viewer, bounding_box.MinPoint, bounding_box.MaxPoint);

                    tran.Commit();
                }

                view.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
            }
        }

        /// <summary>
        /// Cancels the pending period and clears the gate; the interval is reset to 400 rather than
        /// its 1000 starting value.
        /// </summary>
        public void OnKeyUpEndZoomInOut(View view, ushort key)
        {
            if (m_zoom_in_out_delay_action != null)
                m_zoom_in_out_delay_action.Dispose();
            m_zoom_in_out = false;
            m_zoom_in_out_action_interval = DefaultPanTimerInterval;
        }

        #endregion

        #region auto pan 

        /// <summary>
        /// Pans the view when an in-window cursor is within 20 pixels of an edge and moves x and y
        /// to where the cursor is placed. Any earlier pending refresh is dropped first. Nothing
        /// happens when the user option turns auto pan off or when the point is outside the view.
        /// </summary>
        public virtual void AutoPanOnMouseReachViewBoundary(View view, KeyModifiers modifiers, ref int x, ref int y)
        {
            if (m_mouse_auto_pan_delay_action != null && m_mouse_auto_pan_delay_action.IsValid)
                m_mouse_auto_pan_delay_action.Dispose();

            if (!LcUOption.GetBoolean("tools.quantification.allow_auto_pan_option"))
                return;

            int temp_x = x;
            int temp_y = y;
            bool ret_auto = false;

            if (x < 0 || x > view.Width || y < 0 || y > view.Height)
            {
                // Out of view
                return;
            }

            // Horizontal edges are only checked when the view is wider than 40 pixels, so the two
            // bands cannot overlap.
            if (view.Width > DistBetweenMouseAndBoundary * 2)
            {
                // left
                if (x <= DistBetweenMouseAndBoundary)
                {
                    // Pulls the cursor to pixel 19, still inside the 20-pixel band, so the next
                    // mouse event near the edge pans again.
                    temp_x = DistBetweenMouseAndBoundary - 1;
                    Pan(view, PanDirection.Left, m_mouse_auto_pan_distance);
                    // Keeps the step no larger than a tenth of the view width; for an 800-pixel
                    // view that is 80.
                    CheckAndRemedyMouseAutoPanDistance((int)(view.Width * ZoomUpperBound));
                    ret_auto = true;
                }
                // right
                else if (x >= view.Width - DistBetweenMouseAndBoundary)
                {
                    // For an 800-pixel view this places the cursor at 781, one pixel inside the
                    // right band that starts at 780.
                    temp_x = (view.Width - DistBetweenMouseAndBoundary) + 1;
                    Pan(view, PanDirection.Right, m_mouse_auto_pan_distance);
                    CheckAndRemedyMouseAutoPanDistance((int)(view.Width * ZoomUpperBound));
                    ret_auto = true;
                }
            }
            if (view.Height > DistBetweenMouseAndBoundary * 2)
            {
                // down
                if (y <= DistBetweenMouseAndBoundary)
                {
                    // The band at the top of the window rows pans with PanDirection.Down, which
                    // Pan turns into a negative Y move of the visible box.
                    temp_y = DistBetweenMouseAndBoundary - 1;
                    Pan(view, PanDirection.Down, m_mouse_auto_pan_distance);
                    CheckAndRemedyMouseAutoPanDistance((int)(view.Height * ZoomUpperBound));
                    ret_auto = true;
                }
                // up
                else if (y >= view.Height - DistBetweenMouseAndBoundary)
                {
                    temp_y = (view.Height - DistBetweenMouseAndBoundary) + 1;
                    Pan(view, PanDirection.Up, m_mouse_auto_pan_distance);
                    CheckAndRemedyMouseAutoPanDistance((int)(view.Height * ZoomUpperBound));
                    ret_auto = true;
                }
            }

            // Pacing after an edge pan: the scheduled action subtracts 200 ms from the interval,
            // so a held position goes 400, 200, 0. Once the value is under 200 it is reset to 200
            // and the step grows by 2. Leaving the bands resets both values to 400 ms and 5
            // pixels.
            if (ret_auto)
            {
                if (m_mouse_auto_pan_delay_interval < SPACEZOOMSCALEACTIONINTERVALLOWER)
                {
                    m_mouse_auto_pan_delay_interval = SPACEZOOMSCALEACTIONINTERVALLOWER;
                    m_mouse_auto_pan_distance += 2;
                }
                // The delayed refresh replays a mouse move at the cursor, which gives the tool's
                // mouse handling a chance to pan again without real mouse motion.
                m_mouse_auto_pan_delay_action = new DelayAction(() =>
                {
                    m_mouse_auto_pan_delay_interval = m_mouse_auto_pan_delay_interval - SPACEZOOMSCALEACTIONINTERVALLOWER;
                    ForceRefreshMouseStatus(view);
                }, m_mouse_auto_pan_delay_interval);
            }
            else
            {
                m_mouse_auto_pan_delay_interval = DefaultPanTimerInterval;
                m_mouse_auto_pan_distance = AutoPanSize;
            }

            // The cursor is only moved when it was pulled back from the edge; the by-reference x
            // and y always end up at the adjusted values.
            if (temp_x != x || temp_y != y)
                ((LcOpKernelViewer)view.Viewer).SetCursorPos(temp_x, temp_y);
            x = temp_x;
            y = temp_y;
        }
        /// <summary>
        /// Clamps the auto-pan step to a caller-given pixel limit; it never raises the step.
        /// </summary>
        private void CheckAndRemedyMouseAutoPanDistance(int value)
        {
            if (m_mouse_auto_pan_distance > value)
                m_mouse_auto_pan_distance = value;
        }
        #endregion

        #region Operations for pan and zoom

        /// <summary>
        /// Converts the pixel count to model distance with the current pixel size and slides the
        /// current window extent by it. It then refocuses the view on the moved extent, so the zoom
        /// level stays the same.
        /// </summary>
        public void Pan(View view, PanDirection direction, double pixels)
        {
            BoundingBox2D cur_bounding_box = GetCurrentWindowBoundBox(view);

            double dist = pixels * TakeoffGraphics.GetPixelSize(view);
            switch (direction)
            {
                case PanDirection.Up:
                    cur_bounding_box.Move(0, dist);
                    break;
                case PanDirection.Down:
                    cur_bounding_box.Move(0, -dist);
                    break;
                case PanDirection.Left:
                    cur_bounding_box.Move(-dist, 0);
                    break;
                case PanDirection.Right:
                    cur_bounding_box.Move(dist, 0);
                    break;
                default:
                    break;
            }

            Takeoff2DMarkupUtility.FocusOnBoundingBox((LcOaViewer)view.Viewer, cur_bounding_box.MinPoint, cur_bounding_box.MaxPoint);

        }

        /// <summary>
        /// Cursor position in the camera space that WindowToCameraSpace produces.
        /// </summary>
        public Autodesk.Pelvotor.Api.Point2D GetCurrentCursorPos(View view)
        {
            int x = 0, y = 0;
            ((LcOpKernelViewer)view.Viewer).GetCursorPos(ref x, ref y);
            return WindowToCameraSpace(view, x, y);
        }

        /// <summary>
        /// Camera-space extent of the whole window, from the top-left pixel to the point just past
        /// the bottom-right pixel.
        /// </summary>
        public BoundingBox2D GetCurrentWindowBoundBox(View view)
        {
            Autodesk.Pelvotor.Api.Point2D min_point = WindowToCameraSpace(view, 0, 0);
            Autodesk.Pelvotor.Api.Point2D max_point = WindowToCameraSpace(view, view.Width, view.Height);
            return new BoundingBox2D(min_point, max_point);
        }

        /// <summary>
        /// Builds a box around the cursor that reaches zoomScale times the window size on each
        /// side, so the box is twice that fraction of the window. A zero or negative zoomScale
        /// falls back to m_zoom_scale. With the cursor at (500, 300), a 1000 by 600 view and 0.1,
        /// the box covers pixels (400, 240) to (600, 360). The offsets are truncated to whole
        /// pixels.
        /// </summary>
        public BoundingBox2D GetZoomBoundingBox(View view, double zoomScale = -1)
        {
            int x = 0, y = 0;
            ((LcOpKernelViewer)view.Viewer).GetCursorPos(ref x, ref y);
            if (zoomScale <= 0)
            {
                zoomScale = m_zoom_scale;
            }
            Autodesk.Pelvotor.Api.Point2D min_point = WindowToCameraSpace(view, x - (int)(view.Width * zoomScale), y - (int)(view.Height * zoomScale));
            Autodesk.Pelvotor.Api.Point2D max_point = WindowToCameraSpace(view, x + (int)(view.Width * zoomScale), y + (int)(view.Height * zoomScale));
            return new BoundingBox2D(min_point, max_point);
        }

        /// <summary>
        /// Outlines the current zoom box only while m_request_draw_zoom is set. Each side is split
        /// into thirds and only the outer thirds are drawn, leaving the middle third of every side
        /// open.
        /// </summary>
        protected void DrawZoomRectangle(ITakeoffGraphics graphics)
        {
            if (m_request_draw_zoom)
            {
                BoundingBox2D bounding_box = GetZoomBoundingBox(graphics.View);
                Autodesk.Pelvotor.Api.Point2D min_point = bounding_box.MinPoint;
                Autodesk.Pelvotor.Api.Point2D max_point = bounding_box.MaxPoint;

                graphics.Color(Takeoff2DDrawOptions.instance.SnappingHighLightColor, 1);
                graphics.LineWidth(3);
                // draw top
                double tempx = (max_point.X - min_point.X) / 3;
                double tempy = (max_point.Y - min_point.Y) / 3;
                Autodesk.Pelvotor.Api.Point2D point1 = new Autodesk.Pelvotor.Api.Point2D(min_point.X + tempx, min_point.Y);
                Autodesk.Pelvotor.Api.Point2D point2 = new Autodesk.Pelvotor.Api.Point2D(min_point.X + 2 * tempx, min_point.Y);
                Autodesk.Pelvotor.Api.Point2D point3 = new Autodesk.Pelvotor.Api.Point2D(max_point.X, min_point.Y);
                graphics.Line(min_point, point1);
                graphics.Line(point2, point3);

                // draw right
                Autodesk.Pelvotor.Api.Point2D point4 = new Autodesk.Pelvotor.Api.Point2D(point3.X, point3.Y + tempy);
                Autodesk.Pelvotor.Api.Point2D point5 = new Autodesk.Pelvotor.Api.Point2D(point3.X, point3.Y + 2 * tempy);
                graphics.Line(point3, point4);
                graphics.Line(point5, max_point);

                // draw down
                Autodesk.Pelvotor.Api.Point2D point6 = new Autodesk.Pelvotor.Api.Point2D(max_point.X - tempx, max_point.Y);
                Autodesk.Pelvotor.Api.Point2D point7 = new Autodesk.Pelvotor.Api.Point2D(max_point.X - 2 * tempx, max_point.Y);
                Autodesk.Pelvotor.Api.Point2D point8 = new Autodesk.Pelvotor.Api.Point2D(min_point.X, max_point.Y);
                graphics.Line(max_point, point6);
                graphics.Line(point7, point8);

                // draw left
                Autodesk.Pelvotor.Api.Point2D point9 = new Autodesk.Pelvotor.Api.Point2D(point8.X, point8.Y - tempy);
                Autodesk.Pelvotor.Api.Point2D point10 = new Autodesk.Pelvotor.Api.Point2D(point8.X, point8.Y - 2 * tempy);
                graphics.Line(point8, point9);
                graphics.Line(point10, min_point);
            }
        }

        /// <summary>
        /// Disposes each of the five pending DelayActions; the gate flags and intervals they would
        /// have reset keep their current values.
        /// </summary>
        protected void ClearZoomPanTimer()
        {
            // zoom
            if (m_space_zoom_scale_delay_action != null && m_space_zoom_scale_delay_action.IsValid)
                m_space_zoom_scale_delay_action.Dispose();
            if (m_draw_zoom_scale_rect_delay_action != null && m_draw_zoom_scale_rect_delay_action.IsValid)
                m_draw_zoom_scale_rect_delay_action.Dispose();
            // pan
            if (m_pan_delay_action != null && m_pan_delay_action.IsValid)
                m_pan_delay_action.Dispose();
            // zoom in out
            if (m_zoom_in_out_delay_action != null && m_zoom_in_out_delay_action.IsValid)
                m_zoom_in_out_delay_action.Dispose();
            // auto pan
            if (m_mouse_auto_pan_delay_action != null && m_mouse_auto_pan_delay_action.IsValid)
                m_mouse_auto_pan_delay_action.Dispose();
        }
        #endregion

        /// <summary>
        /// Gives an orthogonal version of pt relative to the markup's last point by keeping the
        /// larger change and dropping the other. From (0, 0), the point (5, 2) becomes (5, 0) on
        /// the X axis, and a tie such as (3, 3) goes to the Y axis as (0, 3). It returns false and
        /// leaves pt unchanged when the markup has no points yet.
        /// </summary>
        protected bool SnapAxis(Takeoff2DMarkup markup, Autodesk.Pelvotor.Api.Point2D pt, out Autodesk.Pelvotor.Api.Point2D new_pt, out bool is_x_axis)
        {
            if (markup.PointListSize > 0)
            {
                Autodesk.Pelvotor.Api.Point2D last_point = markup.GetPoint(markup.PointListSize - 1);
                Autodesk.Pelvotor.Api.Point2D delta = pt.Subtract(last_point).ToPoint2D();
                if (Math.Abs(delta.X) > Math.Abs(delta.Y))
                {
                    is_x_axis = true;
                    new_pt = new Point2D(pt.X, last_point.Y);
                }
                else
                {
                    is_x_axis = false;
                    new_pt = new Point2D(last_point.X, pt.Y);
                }
                return true;
            }
            else
            {
                is_x_axis = false;
                new_pt = pt;
                return false;
            }
        }

        /// <summary>
        /// Draws a faint dashed guide through pt along the chosen axis. It extends by the full
        /// window span in camera space on both sides, so the guide crosses the whole view wherever
        /// pt lies.
        /// </summary>
        protected void DrawAxis(ITakeoffGraphics graphics, Autodesk.Pelvotor.Api.Point2D pt, bool x_axis)
        {
            graphics.Color(Takeoff2DDrawOptions.instance.HighlightColor, 0.3);
            graphics.LineWidth(1);
            graphics.LineStipple(1, 0xF0F0);
            Autodesk.Pelvotor.Api.Point2D min_pt = graphics.WindowToCameraSpace(Point2D.Origin);
            Autodesk.Pelvotor.Api.Point2D max_pt = graphics.WindowToCameraSpace(new Point2D(graphics.WindowWidth, graphics.WindowHeight));
            Autodesk.Pelvotor.Api.Point2D delta = max_pt.Subtract(min_pt).ToPoint2D();
            if (x_axis)
                graphics.Line(pt.Add(delta.X, 0), pt.Subtract(delta.X, 0));
            else
                graphics.Line(pt.Add(0, delta.Y), pt.Subtract(0, delta.Y));
        }
        #region Snap
        /// <summary>
        /// Created lazily on first read and then reused; ClearSnapRelated clears it but keeps the
        /// instance.
        /// </summary>
        public SnapOnModelAndVertexTool SnapTool
        {
            get
            {
                if (m_snap_tool == null)
                {
                    m_snap_tool = new SnapOnModelAndVertexTool(); 
                }
                return m_snap_tool;
            }
        }

        public SnapToolResult SnapResult
        {
            get { return m_snap_result; }
            // Only subclasses can set the result, and every assignment, including null, marks the
            // overlay dirty.
            protected set
            {
                m_snap_result = value;
                OverlayDirty = true;
            }
        }

        /// <summary>
        /// Called on mouse leave, tool end and command removal; the snap tool is only cleared if it
        /// has been created.
        /// </summary>
        public void ClearSnapRelated()
        {
            SnapResult = null;
            if (m_snap_tool != null)
            {
                m_snap_tool.Clear();
            }
        }

        /// <summary>
        /// Draws nothing without a snap result. A vertex snap reuses the filled vertex marker, and
        /// every other snap type draws the model marker for its snap kind.
        /// </summary>
        protected void DrawSnapLabel(ITakeoffGraphics graphics)
        {
            if (SnapResult != null)
            {
                graphics.Color(Takeoff2DDrawOptions.instance.SnappingHighLightColor, 1);
                graphics.LineStipple(0, 0xffff);
                graphics.LineWidth(1.0);
                if (SnapResult.ModelAndVertexSnapType == ModelAndVertexSnapType.Vertex)
                {
                    DrawVertices(graphics, SnapResult.SnapPoint);
                }
                else
                {
                    DrawModelSnapPoint(graphics, SnapResult.SnapModelResult);
                }
            }
        }
        /// <summary>
        /// Draws a marker shaped by the kind of model snap, sized in pixels through the active
        /// view's pixel size times 1.5. Edges get a square, points and lines get an X, and faces
        /// get a four-sided outline from viewer-computed offsets. Bounding box corners get four
        /// diagonal rays, and other snap types draw nothing.
        /// </summary>
        public static void DrawModelSnapPoint(ITakeoffGraphics graphics, TakeoffSnapModelResult pick_model_result)
        {
            Autodesk.Pelvotor.Api.Point3D pnt = pick_model_result.Point;
            Autodesk.Pelvotor.Api.UnitVector3D nor = pick_model_result.Normal;
            Autodesk.Pelvotor.Api.Point2D pt = new Point2D(pnt.X, pnt.Y);
            double scale = TakeoffGraphics.GetPixelSize(Autodesk.Pelvotor.Api.Application.MainDocument.ActiveView) * 1.5;
            switch (pick_model_result.SnapModelType)
            {
                case Autodesk.Pelvotor.Api.Interop.SnapModelType.Edge:
                case Autodesk.Pelvotor.Api.Interop.SnapModelType.DegenerateEdge:
                    {
                        // draw rectangle
                        double half_length = 3.5 * scale;
                        Point2D pnt1 = new Point2D(pt.X - half_length, pt.Y - half_length);
                        Point2D pnt2 = new Point2D(pt.X + half_length, pt.Y + half_length);
                        graphics.Rectangle(pnt1, pnt2);
                        break;
                    }
                case Autodesk.Pelvotor.Api.Interop.SnapModelType.Point:
                case Autodesk.Pelvotor.Api.Interop.SnapModelType.Line:
                    {
                        //  draw cross.
                        double offset = Math.Cos(Math.PI / 4.0) * 6 * scale;
                        Autodesk.Pelvotor.Api.Point2D pnt1 = new Autodesk.Pelvotor.Api.Point2D(pt.X - offset, pt.Y - offset);
                        Autodesk.Pelvotor.Api.Point2D pnt2 = new Autodesk.Pelvotor.Api.Point2D(pt.X + offset, pt.Y + offset);
                        Autodesk.Pelvotor.Api.Point2D pnt3 = new Autodesk.Pelvotor.Api.Point2D(pt.X + offset, pt.Y - offset);
                        Autodesk.Pelvotor.Api.Point2D pnt4 = new Autodesk.Pelvotor.Api.Point2D(pt.X - offset, pt.Y + offset);
                        graphics.Line(pnt1, pnt2);
                        graphics.Line(pnt3, pnt4);
                        break;
                    }
                case Autodesk.Pelvotor.Api.Interop.SnapModelType.Face:
                    {
                        // draw triangle
                        TakeoffVectorPair pair = new TakeoffVectorPair();
                        Takeoff2DMarkupUtility.GetTwoOffsetForSnappingTriangle((LcOaViewer)Application.MainDocument.ActiveView.Viewer, pick_model_result, pair);

                        Autodesk.Pelvotor.Api.Vector3D offset1 = pair.Offset1;
                        Autodesk.Pelvotor.Api.Vector3D offset2 = pair.Offset2;

                        // Points are stored in the order +offset1, +offset2, −offset1, −offset2,
                        // with the first repeated at the end, so the four segments trace a closed
                        // outline around the snap point.
                        Point3D[] linepnts = new Point3D[5];
                        linepnts[0] = pnt + offset1;
                        linepnts[2] = pnt - offset1;
                        linepnts[1] = pnt + offset2;
                        linepnts[3] = pnt - offset2;
                        linepnts[4] = linepnts[0];
                        for (int i = 0; i < 4; i++)
                        {
                            Point2D pntfrom = new Point2D(linepnts[i].X, linepnts[i].Y);
                            Point2D pntto = new Point2D(linepnts[i + 1].X, linepnts[i + 1].Y);

                            graphics.Line(pntfrom, pntto);
                        }
                        break;
                    }
                case Autodesk.Pelvotor.Api.Interop.SnapModelType.BoundingBoxCorner:
                    {
                        // draw a "+" in circle
                        double half_length = LINE_IN_CIRCLE * scale;
                        graphics.Line(pt, new Point2D(pt.X + half_length, pt.Y + half_length));
                        graphics.Line(pt, new Point2D(pt.X - half_length, pt.Y - half_length));
                        graphics.Line(pt, new Point2D(pt.X - half_length, pt.Y + half_length));
                        graphics.Line(pt, new Point2D(pt.X + half_length, pt.Y - half_length));
                        break;
                    }
                default:
                    break;
            }
        }

        #endregion


    }
}
