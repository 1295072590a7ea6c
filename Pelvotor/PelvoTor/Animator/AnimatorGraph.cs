/*
 * Draws and drives an animation timeline: a ruler header, one horizontal row for each animation or
 * group that the shared row iterator supplies, keyframe diamonds, interpolation spans, and
 * vertical lines for the current time and the scene end. Time and pixels are converted through
 * EditState.GraphResolution (seconds per pixel) and m_scroll_pos (the time at the left edge), and
 * FixBarExtents keeps the horizontal scroll bar in step with both. A mouse press picks a pending
 * drag mode that turns active only once the pointer has moved DRAG_THRESHOLD pixels. From then on,
 * moves update the time, the scene end or a ghost keyframe, and the release writes the change to
 * the document through copy-and-replace calls. The control registers as an edit watcher and as a
 * play target, so state changes and playback both repaint it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Generic;
using PelvoTor.Gui.Logic;
using PelvoTor.CommonGUI;
using PelvoTor.RoamerGUI;
using PelvoTor.clr;
using PelvoTor.OdViewDll;


namespace PelvoTor.Animator
{
    /// <summary>
    /// Animator control for displaying and interacting with
    /// the animation playback, timebar and keyframe view.
    /// </summary>
    public class AnimatorGraph : LogComposite, IEditWatcher, IPlayTarget
    {
        /// <summary>
        /// Wires the graph into the shared EditState and Player, builds the child drawing box and
        /// time scroll bar, and hooks all input events. The rows iterator is shared with the grid
        /// that owns the rows, so hit-testing and drawing both walk the same rows in the same order
        /// and with the same heights.
        /// </summary>
        public AnimatorGraph(EditState state, Player player, CommonGUI.SavedItemsGrid.RowItemIterator<LcAnAnimationGroup> rows)
        {
            m_state = state;
            // These flags choose which state changes call IEditWatcher.Update on this control.
            // eFILE also resets the zoom there.
            state.Watchers.Add(this, EditState.eFlag.eSELECTION |
                                EditState.eFlag.eTIME_POS |
                                EditState.eFlag.eZOOM |
                                EditState.eFlag.eDOCUMENT_MODIFY |
                                EditState.eFlag.eGRID_CHANGED |
                                EditState.eFlag.eFILE);

            // Registering as a play target makes playback call BeginPlay/PlayTo, which redraw the
            // graph at once instead of waiting for a paint message.
            player.Targets.Add(this);

            m_rows = rows;

            m_control.Name = "m_control";
            // Starting at 1x1 makes SetMinSize record a one-pixel minimum, so the Fill docking can
            // size the box freely.
            m_control.Size = new Size(1, 1);
            SetMinSize(m_control);
            AddControl(m_control);
            Layout.AddControl(m_control).LayoutProperties.Dock = DockPosition.Fill;

            m_scroll_time.Name = "m_scroll_time";
            m_scroll_time.Minimum = 0;
            // The scroll bar works on a fixed 0..SCROLLBAR_MAX scale. FixBarExtents maps seconds
            // onto that scale, and hscroll_ValueChanged maps it back.
            m_scroll_time.Maximum = (int)SCROLLBAR_MAX;
            // Only the width is forced to one pixel. The bar keeps its default height, and that
            // height becomes its minimum through SetMinSize.
            m_scroll_time.Size = new Size(1, m_scroll_time.Height);
            SetMinSize(m_scroll_time);
            AddControl(m_scroll_time);
            // Docked at the bottom under the filled drawing box, so the timeline takes all the
            // remaining space above it.
            Layout.AddControl(m_scroll_time).LayoutProperties.Dock = DockPosition.Bottom;

            this.AutoSize = true;
            this.Size = new Size(1, 1);

            // Input and painting are handled on the inner box rather than on this composite, so
            // mouse coordinates are relative to the drawing area.
            Ctrl.Paint += new PaintEventHandler(Ctrl_Paint);
            Ctrl.MouseMove += new MouseEventHandler(Ctrl_MouseMove);
            Ctrl.MouseDown += new MouseEventHandler(Ctrl_MouseDown);
            Ctrl.MouseDoubleClick += new MouseEventHandler(Ctrl_MouseDoubleClick);
            Ctrl.MouseUp += new MouseEventHandler(Ctrl_MouseUp);
            Ctrl.MouseWheel += new MouseEventHandler(Ctrl_MouseWheel);
            // Losing focus mid-drag cancels the drag, so capture, the scroll timer and the
            // interactive view are never left active.
            Ctrl.LostFocus += new EventHandler(Ctrl_LostFocus);
            Ctrl.KeyUp += new KeyEventHandler(Ctrl_KeyUp);

            // A 5-point copy of the control's font family is used for the ruler labels so they fit
            // in the header strip.
            m_mini_font = new Font(Ctrl.Font.FontFamily, 5.0f);

            // While a drag is active this timer ticks four times a second to auto-scroll when the
            // pointer leaves the control horizontally.
            m_scroll_timer.Interval = 250;
            m_scroll_timer.Tick += new EventHandler(m_scroll_timer_Tick);

            m_scroll_time.ValueChanged += new EventHandler(hscroll_ValueChanged);

            // Sets the first scroll bar value and thumb size from the current time and the control
            // width.
            FixBarExtents();
        }

        void Ctrl_MouseMove(object sender, MouseEventArgs e)
        {
            MouseMoveHandler(e.Location);
        }

        /// <summary>
        /// Shared by real mouse moves and by the auto-scroll timer, which passes in the current
        /// cursor position so the dragged value follows the scrolled view. It promotes a pending
        /// drag, applies the active drag, chooses the cursor shape, and always ends with
        /// m_state.Update so watchers see any change.
        /// </summary>
        void MouseMoveHandler(Point e)
        {
            Cursor new_cursor = Cursors.Arrow;
            // A press only records a pending mode. It becomes the active mode once the Manhattan
            // distance from the press point reaches DRAG_THRESHOLD, so a plain click never moves
            // anything. For example, a move of 2 px across and 2 px down (distance 4) starts the
            // drag.
            if (m_waiting_dragmode != eMouseMode.eNONE)
            {
                int dist = Math.Abs(e.X - m_dragstart.X) + Math.Abs(e.Y - m_dragstart.Y);
                if (dist >= DRAG_THRESHOLD)
                {
                    m_mouse_mode = m_waiting_dragmode;
                    m_waiting_dragmode = eMouseMode.eNONE;
                    // StartInteractiveView is paired with EndInteractiveView in CancelDrag, which
                    // checks m_interactive so the end call is made only once for each start.
                    Bridge.StartInteractiveView();
                    m_interactive = true;
                    m_scroll_timer.Start();
                }
            }

            // Time under the pointer, clamped so dragging left of zero pins the time or the scene
            // end at zero rather than at a negative value.
            double pix_dist = Math.Max(XPixelToTime(e.X), 0);

            switch (m_mouse_mode)
            {
                case eMouseMode.eTIME_DRAG:
                    m_state.Time = pix_dist;
                    RedrawNow();
                    break;
                case eMouseMode.eENDBAR_DRAG:
                    m_state.LastSceneTime = pix_dist;
                    break;
                // A keyframe drag does not touch the document while it moves. It only moves the
                // ghost position, and DropDraggingFrame commits it on release.
                case eMouseMode.eKEYFRAME_DRAG:
                    if (m_keyframe_dragging != null)
                    {
                        // The offset is measured from the press point in pixels and scaled by
                        // seconds per pixel. For example, at 0.5 s/px, 20 px right of the press
                        // moves a frame at 3 s to a ghost at 13 s. The auto-scroll timer shifts
                        // m_dragstart so that scrolled distance is counted too.
                        double dist = e.X - m_dragstart.X;
                        double new_time = dist * m_state.GraphResolution;

                        m_keyframe_ghostpos = Math.Max(m_keyframe_dragging.GetTime() + new_time, 0);
                        RedrawNow();
                    }
                    break;
                // With no drag active, the cursor shows a hand over anything a press would grab,
                // in the same order the press handler tests: time bar, then movable scene end,
                // then keyframe. In time-only mode only the time bar counts.
                case eMouseMode.eNONE:
                    if (IsOverTimeBar(e))
                    {
                        new_cursor = Cursors.Hand;
                    }
                    else if (!m_time_only_mode)
                    {
                        if ((m_state.CanDragEndBar && IsOverEndBar(e)) || KeyFrameAt(e) != null)
                        {
                            new_cursor = Cursors.Hand;
                        }
                    }
                    break;
            }

            Cursor.Current = new_cursor;
            m_state.Update();
        }

        /// <summary>
        /// A press while a drag is active or while playback runs cancels the drag instead of
        /// starting a new one. A second button pressed mid-drag therefore aborts it.
        /// </summary>
        void Ctrl_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_mouse_mode != eMouseMode.eNONE || m_state.IsPlaying)
            {
                CancelDrag();
                return;
            }

            // Time-only mode ignores every press except a left press on the time bar.
            if (m_time_only_mode)
            {
                if (e.Button != MouseButtons.Left || !IsOverTimeBar(e.Location))
                {
                    return;
                }
            }

            // Takes focus so the arrow and Home/End keys in Ctrl_KeyUp reach this control after a
            // click.
            m_control.Focus();

            int barheight;
            LcAnAnimationGroup barwidget = AnimationAt(e.Y, out barheight);

            // Recorded for every button. Besides anchoring drags, this is the position SetBarTime
            // uses for the "move time here" and "move end bar here" menu commands after a right
            // press.
            m_dragstart = e.Location;
            if (e.Button == MouseButtons.Left)
            {
                // Left-press targets are tested in priority order: time bar, then movable scene
                // end, then rows below the header. The time bar therefore wins where the lines
                // overlap.
                bool over_timebar = IsOverTimeBar(e.Location);
                if (over_timebar)
                {
                    m_waiting_dragmode = eMouseMode.eTIME_DRAG;
                    // Capture keeps mouse moves and the release coming to this control when the
                    // pointer leaves it, which the auto-scroll timer depends on.
                    m_control.Capture = true;

                    // The value before the drag is kept so DrawTime can draw a faded line at the
                    // old position while dragging.
                    m_old_time = m_state.Time;
                }
                else if (m_state.CanDragEndBar && IsOverEndBar(e.Location))
                {
                    m_waiting_dragmode = eMouseMode.eENDBAR_DRAG;
                    m_control.Capture = true;

                    m_old_time = m_state.LastSceneTime;
                }
                else if (e.Y > m_state.GridHeaderSize)
                {
                    // Pressing a keyframe arms a drag, starts the ghost at the frame's own time,
                    // and moves the current time to that frame straight away.
                    LcAnKeyFrame frame = KeyFrameAt(e.Location);
                    if (frame != null)
                    {
                        m_control.Capture = true;
                        m_waiting_dragmode = eMouseMode.eKEYFRAME_DRAG;

                        m_keyframe_dragging = frame;
                        double time = frame.GetTime();
                        m_keyframe_ghostpos = Math.Max(time, 0);
                        m_state.Time = time;
                    }

                    // A left press on any row selects it, whether or not a keyframe was hit.
                    // Presses on empty space below the last row leave the selection alone.
                    if (barwidget != null)
                    {
                        m_state.Selection = barwidget;
                    }
                }
            }

            else if (e.Button == MouseButtons.Right)
            {
                // A right press below the header selects the row under it, and clears the
                // selection if no row is there. Presses on the scene end line are skipped so they
                // keep the current scene.
                if (e.Y > m_state.GridHeaderSize && !IsOverEndBar(e.Location))
                    m_state.Selection = barwidget;
            }

            m_state.Update();
        }

        /// <summary>
        /// Ends whatever the press started. A right release opens the context menu for the area
        /// under the pointer. Other releases commit the active drag. In every case the drag state
        /// is then reset and watchers are updated.
        /// </summary>
        void Ctrl_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_control.Capture)
            {
                m_control.Capture = false;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (m_state.IsPlaying) { return; }
                if (m_time_only_mode == false)
                {
                    if (m_control.ClientRectangle.Contains(e.Location))
                    {
                        m_context_click_frame = KeyFrameAt(e.Location);
                        // Kept for KeyFramePaste, which puts the pasted frame at the time where
                        // the menu was opened.
                        m_context_target_time = XPixelToTime(e.X);

                        IMenu menu = null;
                        // The menu is chosen by area, checked in this order: ruler header,
                        // keyframe, movable scene end, empty row space.
                        if (e.Y < m_state.GridHeaderSize)
                        {
                            menu = EditState.GetMenu("Animator_HeaderMenu");
                        }
                        else if (m_context_click_frame != null)
                        {
                            menu = EditState.GetMenu("Animator_GraphKeyFrameMenu");
                        }
                        else if (m_has_endbar && IsOverEndBar(e.Location))
                        {
                            menu = EditState.GetMenu("Animator_EndBarMenu");
                        }
                        else
                        {
                            menu = EditState.GetMenu("Animator_GraphEmptyMenu");
                        }

                        if (menu != null)
                        {
                            // Commands are defined lazily, on the first menu shown, and only once
                            // per process. See DefineMenuCommands.
                            DefineMenuCommands();
                            EditState.UpdateMenu(menu);

                            Point menu_pos = Cursor.Position;
                            menu.Show(menu_pos);
                        }
                    }
                }
            }
            else
            {
                switch (m_mouse_mode)
                {
                    // eNONE here also covers a press that never passed the drag threshold. In
                    // time-only mode such a click on a keyframe jumps the time to it. Elsewhere it
                    // does nothing.
                    case eMouseMode.eNONE:
                        if (m_time_only_mode)
                        {
                            LcAnKeyFrame keyframe = KeyFrameAt(e.Location);
                            if (keyframe != null)
                            {
                                m_state.Time = keyframe.GetTime();
                            }
                        }
                        break;
                    case eMouseMode.eKEYFRAME_DRAG:
                        DropDraggingFrame();
                        break;
                    case eMouseMode.eENDBAR_DRAG:
                        // Ending a scene-end drag writes the new end time into a copy of the
                        // selected scene and swaps the copy into the document, instead of editing
                        // the scene in place.
                        LcAnScene scene = m_state.SelectedScene;
                        if (scene != null)
                        {
                            LcAnScene new_scene = (LcAnScene)scene.Copy();
                            new_scene.SetEndTime(m_state.LastSceneTime);
                            LcAnSavedAnimationsElement.ReplaceItem(Bridge.GetRoamerState(), scene, new_scene);
                        }
                        break;
                }
            }

            CancelDrag();
            m_state.Update();
        }

        /// <summary>
        /// One wheel notch scales the resolution by 2 when rolling forward and by 0.5 otherwise. A
        /// zero delta takes the 0.5 branch.
        /// </summary>
        void Ctrl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                m_state.ZoomBy(2.0);
            }
            else
            {
                m_state.ZoomBy(0.5);
            }
            m_state.Update();
        }

        void Ctrl_LostFocus(object sender, EventArgs e)
        {
            CancelDrag();
        }

        /// <summary>
        /// Brings the control back to its idle state after any drag, click or focus loss. It is
        /// called on every release, so each field set by a press or a drag must be cleared here.
        /// </summary>
        void CancelDrag()
        {
            m_scroll_timer.Stop();

            // Clearing the recorded drag end lets FixBarExtents shrink the scroll range back to
            // the keyframes and the visible width.
            m_drag_lasttime = 0;

            m_mouse_mode = eMouseMode.eNONE;
            m_waiting_dragmode = eMouseMode.eNONE;
            m_keyframe_dragging = null;
            m_control.Invalidate();
            m_context_click_frame = null;

            Cursor.Current = Cursors.Arrow;
            // Only ends the interactive view if MouseMoveHandler actually started one, which
            // happens only once the drag threshold is crossed.
            if (m_interactive)
            {
                Bridge.EndInteractiveView();
                m_interactive = false;
            }

            m_state.Update();
        }

        /// <summary>
        /// Moves the dragged keyframe to the ghost time. It adds a copy at the new time and then
        /// deletes the original, all inside one AnimEditLock scope. CancelDrag runs afterwards
        /// whether or not the move succeeded.
        /// </summary>
        void DropDraggingFrame()
        {
            if (m_mouse_mode == eMouseMode.eKEYFRAME_DRAG && m_keyframe_dragging != null)
            {
                double dropping_time = m_keyframe_ghostpos;
                using (AnimEditLock an_edit = new AnimEditLock())
                {
                    // The original time and the parent's path are recorded before the edit,
                    // because the original is later found again by looking up the parent through
                    // its path in the document instead of through the held references.
                    double orig_time = m_keyframe_dragging.GetTime();
                    SavedItemPathInt orig_path = new SavedItemPathInt();
                    m_keyframe_dragging.GetParent().MakePath(orig_path);

                    LcAnKeyFrame dropping_clone = (LcAnKeyFrame)m_keyframe_dragging.Copy();
                    dropping_clone.SetTime(dropping_time);

                    if (m_state.SetKeyFrame(dropping_clone, an_edit, true, m_keyframe_dragging))
                    {
                        LcOwDocument doc = Bridge.GetRoamerState();

                        LcAnSavedAnimationsElement anim_items = LcAnSavedAnimationsElement.Get(doc);
                        LcAnAnimation orig_parent = anim_items.Get(orig_path) as LcAnAnimation;

                        // The original is found again by its old time within the active tolerance,
                        // then removed by its child index. For example, dragging a frame from 2 s
                        // to 5 s adds a copy at 5 s, then deletes the frame still found at 2 s.
                        LcAnKeyFrame orig_key = orig_parent.KeyFrameAt(orig_time, m_state.KeyFrameActiveTollerance());
                        LcAnSavedAnimationsElement.DeleteItem(doc, orig_parent, orig_parent.FindChild(orig_key));

                        // The current time follows the dropped frame only when SetKeyFrame reports
                        // success.
                        m_state.Time = dropping_time;
                    }
                }
            }

            CancelDrag();
        }

        /// <summary>
        /// Double-clicking a keyframe opens its edit dialog. In time-only mode nothing happens.
        /// Over empty space EditKeyFrame gets null and does nothing.
        /// </summary>
        void Ctrl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && m_time_only_mode == false)
            {
                LcAnKeyFrame frame = KeyFrameAt(e.Location);
                EditKeyFrame(frame);
                m_state.Update();
            }
        }

        /// <summary>
        /// Finds the keyframe under a point. It takes the row from the Y position, then the nearest
        /// frame in that row from the X position. Group rows are not animations, so they return
        /// null.
        /// </summary>
        LcAnKeyFrame KeyFrameAt(Point point)
        {
            int barheight;
            LcAnAnimation barwidget = AnimationAt(point.Y, out barheight) as LcAnAnimation;
            if (barwidget == null)
            {
                return null;
            }

            return KeyFrameAtX(point.X, barheight, barwidget);
        }

        /// <summary>
        /// Walks the rows top-down from just below the header, adding up heights. Row n covers
        /// [start, start + height). For example, with a 20 px header and 16 px rows, y = 40 misses
        /// the first row (20..35) and lands in the second (36..51). The iterator is shared, so it
        /// is reset first.
        /// </summary>
        LcAnAnimationGroup AnimationAt(int yat, out int barheight)
        {
            m_rows.Reset();

            int start_height = m_state.GridHeaderSize;
            barheight = 0;
            LcAnAnimation barwidget = null;
            while (m_rows.MoveNext() && barwidget == null)
            {
                // When nothing matches, barheight ends up as the height of the last row visited.
                // It is 0 when there are no rows.
                barheight = m_rows.Height;

                int into = yat - start_height;
                if (into >= 0 && into < barheight)
                {
                    return m_rows.Item;
                }

                start_height += barheight;
            }
            return null;
        }

        /// <summary>
        /// Returns the frame whose pixel is closest to x within half the row height. For example, a
        /// 16 px row accepts frames less than 8 px away. The frames are in time order, so once an
        /// in-range frame is no closer than the best so far, later frames can only be further away
        /// and the loop stops.
        /// </summary>
        LcAnKeyFrame KeyFrameAtX(int x, int barheight, LcAnAnimation anim)
        {
            LcAnKeyFrameVec frames = new LcAnKeyFrameVec();
            anim.GetOrderedKeyFrames(frames);
            int num_frames = frames.Size();

            int width = barheight / 2;
            int distance_best = int.MaxValue;
            LcAnKeyFrame frame = null;
            for (int i = 0; i != num_frames; ++i)
            {
                LcAnKeyFrame keyframe = frames.ItemAt(i);
                double time = keyframe.GetTime();
                int xtime = TimeToXPixel(time);
                int dist_xtime = Math.Abs(xtime - x);

                if (dist_xtime < width)
                {
                    if (dist_xtime >= distance_best)
                    {
                        break;
                    }

                    distance_best = dist_xtime;
                    frame = keyframe;
                }
            }
            return frame;
        }

        /// <summary>
        /// The current-time line can be grabbed through its triangle in the header or the thin line
        /// below it. See IsOverBar.
        /// </summary>
        bool IsOverTimeBar(Point e)
        {
            double time = m_state.Time;
            return IsOverBar(e, time);
        }

        bool IsOverEndBar(Point e)
        {
            // The scene end line can be grabbed only when not playing, when the selected scene has
            // a finite end, and when that end time is positive.
            return !m_state.IsPlaying && m_has_endbar && m_state.LastSceneTime > 0 && IsOverBar(e, m_state.LastSceneTime);
        }

        /// <summary>
        /// Hit test matching DrawTimeLine's shape. Below the middle of the header it is a band of 2
        /// px on each side. In the upper half it is the downward triangle, whose allowed horizontal
        /// distance grows toward the top. For example, with a 20 px header, at y = 2 the allowed
        /// distance is under 8 px.
        /// </summary>
        bool IsOverBar(Point e, double bartime)
        {
            if (!m_state.HasTime) { return false; }

            int xpix1 = TimeToXPixel(bartime);
            int xpix2 = e.X - xpix1;
            // Math.Abs throws OverflowException for int.MinValue, so that one difference is
            // treated as a miss before Abs is taken.
            if (xpix2 == int.MinValue) { return false; }

            int dxbuffer = Math.Abs(xpix2);
            int height = m_state.GridHeaderSize / 2;
            if (e.Y > height)
            {
                return (dxbuffer < 3);
            }
            else
            {
                int dybuffer = height - e.Y;
                return dybuffer > 0 && dxbuffer < dybuffer;
            }
        }

        /// <summary>
        /// Auto-scrolls while a drag is active. The view scrolls by as many pixels as the cursor is
        /// beyond the control's left or right edge in screen coordinates, so the speed grows with
        /// the distance. Nothing happens while the cursor is horizontally inside the control.
        /// </summary>
        void m_scroll_timer_Tick(object sender, EventArgs e)
        {
            Point point = Cursor.Position;
            int mouse_x = point.X;
            Rectangle rect = Control.ClientRectangle;
            Rectangle rect_in_screen = Control.RectangleToScreen(rect);
            int delta = 0;
            if (mouse_x < rect_in_screen.X)
            {
                delta = mouse_x - rect_in_screen.X;
            }
            else if (mouse_x > rect_in_screen.Right)
            {
                delta = mouse_x - rect_in_screen.Right;
            }

            if (delta == 0)
            {
                return; // early out
            }

            // For example, the cursor 30 px past the right edge at 0.5 s/px scrolls the view 15 s
            // later on each tick.
            double scroll = delta * m_state.GraphResolution;
            m_scroll_pos += scroll;

            // The press point shifts by the same amount in the other direction, so a keyframe drag
            // offset measured from it still matches the scrolled content.
            m_dragstart.X = m_dragstart.X - delta;

            // Recorded so FixBarExtents keeps the scroll range wide enough to cover the area
            // reached by dragging past the edge.
            m_drag_lasttime = m_scroll_pos + XPixelToTime(rect.Width);

            FixBarExtents();
            // Replays the move at the current cursor position so the dragged time, scene end or
            // ghost follows the new view, even though the mouse itself did not move.
            MouseMoveHandler(m_control.PointToClient(point));
        }



        /// <summary>
        /// Time in seconds shown at the left edge of the graph. Setting it repaints the graph but
        /// does not update the scroll bar.
        /// </summary>
        public double ScrollSeconds
        {
            get { return m_scroll_pos; }
            set { m_scroll_pos = value; Ctrl.Invalidate(); }
        }

        /// <summary>
        /// The same scroll position in whole pixels at the current resolution, truncated when read.
        /// </summary>
        public long ScrollPixels
        {
            get { return (long)(m_scroll_pos / m_state.GraphResolution); }
            set { ScrollSeconds = value * m_state.GraphResolution; }
        }

        /// <summary>
        /// Pixel to time: seconds per pixel times the pixel, plus the scroll offset. For example,
        /// at 0.5 s/px with a scroll of 10 s, pixel 10 is 15 s.
        /// </summary>
        public double XPixelToTime(int pos)
        {
            double time = pos * m_state.GraphResolution;
            time += ScrollSeconds;
            return time;
        }

        /// <summary>
        /// The inverse of XPixelToTime, truncated toward zero. Times before the scroll position
        /// give negative pixels, which the drawing code clips or skips.
        /// </summary>
        public int TimeToXPixel(double time)
        {
            double x = (double)time - ScrollSeconds;
            x /= m_state.GraphResolution;
            return (int)x;
        }

        public void Invalidate()
        {
            m_control.Invalidate();
        }

        /// <summary>
        /// Paints straight onto the window instead of waiting for a paint message, so drags and
        /// playback show each step at once.
        /// </summary>
        public void RedrawNow()
        {
            using (Graphics graphics = Graphics.FromHwnd(Ctrl.Handle))
            {
                DrawFullGraph(graphics);
            }
        }

        public bool GraphEnabled
        {
            get { return Ctrl.Enabled; }
            set { Ctrl.Enabled = value; }
        }

        public bool TimeOnlyMode
        {
            get { return m_time_only_mode; }
            set { m_time_only_mode = value; }
        }



        /// <summary>
        /// Runs for the flags registered in the constructor. A file change refits the zoom first.
        /// Then the graph is invalidated, the end bar flag is recomputed from the selected scene,
        /// and the scroll range is refreshed.
        /// </summary>
        void IEditWatcher.Update(EditState.eFlag changed)
        {
            if ((changed & EditState.eFlag.eFILE) != 0)
            {
                InitialiseZoom();
            }

            m_control.Invalidate();

            LcAnScene scene = m_state.SelectedScene;
            m_has_endbar = scene != null && !scene.IsInfinite();
            FixBarExtents();
        }

        /// <summary>
        /// Picks a power-of-two seconds-per-pixel value from the longest animation time and the
        /// control width. The log2 value is truncated toward zero. For example, 100 s over 400 px
        /// gives 0.25, log2 -2, so 0.25 s/px. 300 s over 400 px gives 0.75, log2 -0.41 truncated to
        /// 0, so 1 s/px.
        /// </summary>
        void InitialiseZoom()
        {
            LcAnRootFolder root = (LcAnRootFolder)AnimGroupEnumerator.Root;
            if (root != null)
            {
                double max_time = root.GetLongestTime();

                // Fit this time to the width of the animation graph
                if (max_time > 0)
                {
                    double width = this.Size.Width;
                    double persec_fit = max_time / width; // can fit on screen at this bar scale
                    double secs_ratio = Math.Log(persec_fit, 2.0);
                    secs_ratio = (int)secs_ratio;
                    double secs_pow = Math.Pow(2.0, secs_ratio);

                    if (secs_pow > 0)
                    {
                        m_state.SetGraphResolutionSafe(secs_pow);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the scroll position and the scroll bar in step with the current time and the range
        /// of content. While this runs, m_is_changing_bar stops hscroll_ValueChanged from feeding
        /// the new Value back into m_scroll_pos.
        /// </summary>
        public void FixBarExtents()
        {
            m_is_changing_bar = true;

            int ctrlw = m_control.Width;
            // The margin in pixels kept between the time line and the right edge when following
            // the time, for example 50 px on a 400 px control.
            int sb_thresh = ScrollThreshold(ctrlw);
            double curtime = m_state.Time;
            int xpix_curtime = TimeToXPixel(curtime);

            double ctrltime_0 = XPixelToTime(0);
            double ctrltime_1 = XPixelToTime(ctrlw);

            if (xpix_curtime < 0)
            {
                m_scroll_pos = ctrltime_0;
            }
            else if (m_mouse_mode == eMouseMode.eNONE)
            {
                int xt_beyond_right_edge = xpix_curtime - (ctrlw - sb_thresh);
                if (xt_beyond_right_edge > 0)
                {
                    m_scroll_pos = XPixelToTime(xt_beyond_right_edge);
                }
            }
            else
            {
                if (m_scroll_pos < 0)
                {
                    m_scroll_pos = 0;
                }
            }

            m_bar_extent_min = 0;
            // The scroll range runs to 5% beyond the furthest of: the latest keyframe, the right
            // edge time, the drag end reached by auto-scroll, and the scroll position.
            m_bar_extent_max = Math.Max(Math.Max(m_latest_keyframe, Math.Max(ctrltime_1, m_drag_lasttime)), m_scroll_pos) * 1.05;

            double resolution = ctrlw * m_state.GraphResolution;

            if (m_scroll_pos >= m_bar_extent_max)
            {
                m_bar_extent_min = m_scroll_pos - m_bar_extent_max;
            }
            else if (curtime < ctrltime_0)
            {
                // Gone back in time
                m_scroll_pos = Math.Max(curtime, 0);
            }

            // Converts seconds to the scroll bar scale. For example, 400 px at 0.5 s/px is 200 s
            // visible. With the latest keyframe at 300 s the range is 315 s, so at scroll 0 the
            // Value is 0, LargeChange is 6349 and SmallChange is 794.
            int scroll_bar_x = (int)(((m_scroll_pos - m_bar_extent_min) / m_bar_extent_max) * SCROLLBAR_MAX);
            int scroll_bar_size = (int)(resolution / m_bar_extent_max * SCROLLBAR_MAX);

            m_scroll_time.Value = Math.Max(scroll_bar_x, 0);
            m_scroll_time.LargeChange = scroll_bar_size;
            m_scroll_time.SmallChange = scroll_bar_size / 8 + 1;

            m_is_changing_bar = false;
        }

        /// <summary>
        /// Maps a user-moved scroll bar back to seconds in proportion to the range, the inverse of
        /// the scaling in FixBarExtents. Changes made by FixBarExtents itself are ignored through
        /// the guard flag.
        /// </summary>
        void hscroll_ValueChanged(object sender, EventArgs e)
        {
            if (m_is_changing_bar == false)
            {
                m_scroll_pos = m_scroll_time.Value / SCROLLBAR_MAX * m_bar_extent_max;
                m_control.Invalidate();
            }
        }

        /// <summary>
        /// The arrow and Home/End keys step or wind the player. Every other key goes to the shared
        /// key navigator. Keys are ignored while the composite is disabled.
        /// </summary>
        void Ctrl_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.Enabled == false) return;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    m_state.Player.OnStepBack(); break;
                case Keys.Right:
                    m_state.Player.OnStepForward(); break;
                case Keys.Home:
                    m_state.Player.OnWindToStart(); break;
                case Keys.End:
                    m_state.Player.OnWindToEnd(); break;
                default:
                    m_state.KeypressNavigator.KeyPressed(e.KeyCode); break;
            }
            m_state.Update();
        }



        public void BeginPlay(double time)
        {
            PlayTo(time);
        }

        /// <summary>
        /// Each playback step keeps the time line in view and redraws at once. It returns true
        /// every time.
        /// </summary>
        public bool PlayTo(double time)
        {
            FixBarExtents();
            RedrawNow();
            return true;
        }

        public void EndPlay()
        {
        }

        public void UpdateStatus()
        {
        }


        GraphBoxI Ctrl { get { return m_control; } }
        HScrollBar ScrollTime { get { return m_scroll_time; } }

        /// <summary>
        /// The follow margin is 50 px, or just under half the width on narrow controls. For
        /// example, a 60 px width gives 29.
        /// </summary>
        static int ScrollThreshold(int width)
        {
            return Math.Min(50, (width - 1) / 2);
        }

        /// <summary>
        /// The control's current size becomes its minimum size before auto-sizing is turned on, so
        /// auto-sizing can grow it but not shrink it below that size.
        /// </summary>
        static void SetMinSize(Control control)
        {
            control.MinimumSize = control.Size;
            control.AutoSize = true;
        }

        /// <summary>
        /// Registers the context menu commands through EditState. The static flag means this
        /// happens only once per process for all instances, and the handlers are bound to the
        /// instance that first shows a menu.
        /// </summary>
        void DefineMenuCommands()
        {
            if (s_menus_init) return;

            m_state.DefineMenuCommand("Animator_KeyFrameEdit", (ICommand a) => KeyFrameEdit());
            m_state.DefineMenuCommand("Animator_KeyFrameGoTo", (ICommand a) => GoToKeyFrame());
            m_state.DefineMenuCommand("Animator_KeyFrameCut", (ICommand a) => KeyFrameCut());
            m_state.DefineMenuCommand("Animator_KeyFrameCopy", (ICommand a) => KeyFrameCopy());
            m_state.DefineMenuCommand("Animator_KeyFramePaste", (ICommand a) => KeyFramePaste(), (ICommand command) => command.Enabled = CanPaste());
            m_state.DefineMenuCommand("Animator_KeyFrameDelete", (ICommand a) => KeyFrameDelete());
            m_state.DefineMenuCommand("Animator_KeyFrameInterpolate", (ICommand a) => KeyFrameToggleInterpolate(), (ICommand command) => UpdateKeyFrameInterpolate(command));
            // Shared enabling rule for the two end bar commands that need a scene end which can be
            // dragged.
            NWCommandEventHandler update_move_endbar = (ICommand command) =>
            {
                command.Enabled = HasDragableEndbar();
            };
            m_state.DefineMenuCommand("Animator_EndBarCanMove", (ICommand a) => ToggleEndBarMove(), (ICommand command) => UpdateToggleEndBar(command));
            m_state.DefineMenuCommand("Animator_EndBarReset", (ICommand a) => ResetEndBar(), update_move_endbar);
            m_state.DefineMenuCommand("Animator_MoveTimeHere", (ICommand a) => SetBarTime(false), null);
            m_state.DefineMenuCommand("Animator_MoveEndBarHere", (ICommand a) => SetBarTime(true), update_move_endbar);

            s_menus_init = true;
        }

        /// <summary>
        /// Paste is allowed only when the clipboard holds a keyframe whose kind matches the
        /// selected animation: camera into camera, selection into selection, clip into clip.
        /// </summary>
        bool CanPaste()
        {
            object clipboard = m_state.Clipboard;
            if (clipboard == null)
            {
                return false;
            }

            LcAnAnimation anim = m_state.Selection as LcAnAnimation;
            if (anim == null)
            {
                return false;
            }

            if (clipboard is LcAnCameraKeyFrame && anim is LcAnCameraAnim)
            {
                return true;
            }
            if (clipboard is LcAnSelectionKeyFrame && anim is LcAnSelectionAnim)
            {
                return true;
            }
            if (clipboard is LcAnClipKeyFrame && anim is LcAnClipAnim)
            {
                return true;
            }

            return false;
        }

        void GoToKeyFrame()
        {
            if (m_context_click_frame != null)
            {
                m_state.Time = m_context_click_frame.GetTime();
            }
        }
        void KeyFrameEdit()
        {
            EditKeyFrame(m_context_click_frame);
        }
        /// <summary>
        /// Cut is copy then delete of the right-clicked frame. Both steps do nothing when no frame
        /// was clicked.
        /// </summary>
        void KeyFrameCut()
        {
            KeyFrameCopy();
            KeyFrameDelete();
        }
        void KeyFrameCopy()
        {
            if (m_context_click_frame == null)
            {
                return;
            }
            // A copy is stored, so later edits to the document frame do not change the clipboard.
            m_state.Clipboard = m_context_click_frame.Copy();
        }
        /// <summary>
        /// Inserts a copy of the clipboard frame at the end of the selected animation's children,
        /// timed where the menu was opened. If the animation does not accept that frame type,
        /// nothing is inserted but the clicked frame is still cleared.
        /// </summary>
        void KeyFramePaste()
        {
            LcAnKeyFrame clipboard = m_state.Clipboard as LcAnKeyFrame;
            if (clipboard == null)
            {
                return;
            }

            LcAnAnimation selection = m_state.Selection as LcAnAnimation;
            if (selection == null)
            {
                return;
            }

            LcAnKeyFrame keyframe = (LcAnKeyFrame)clipboard.Copy();
            keyframe.SetTime(m_context_target_time);
            if (selection.CanAddType(keyframe.GetType()))
            {
                LcOwDocument state = Bridge.GetRoamerState();
                using (CenterFixer cf = new CenterFixer(keyframe))
                {
                    LcAnSavedAnimationsElement.InsertItem(state, selection, selection.GetNumChildren(), keyframe);
                }
            }

            m_context_click_frame = null;
            m_state.Update();
        }
        void KeyFrameDelete()
        {
            if (m_context_click_frame == null)
            {
                return;
            }

            LcOpGroupItem parent = m_context_click_frame.GetParent();
            if (parent == null)
            {
                return;
            }

            // Deletion goes through the parent and the frame's child index instead of through the
            // frame itself.
            LcAnSavedAnimationsElement.DeleteItem(Bridge.GetRoamerState(), parent, parent.FindChild(m_context_click_frame));

            m_context_click_frame = null;
            m_state.Update();
        }
        /// <summary>
        /// Flips the interpolate flag by swapping in a changed copy. The flag decides whether
        /// DrawBars fills the span from the previous frame to this one.
        /// </summary>
        void KeyFrameToggleInterpolate()
        {
            if (m_context_click_frame == null)
            {
                return;
            }

            LcAnKeyFrame new_frame = (LcAnKeyFrame)m_context_click_frame.Copy();
            new_frame.SetInterpolate(!m_context_click_frame.GetInterpolate());

            LcAnSavedAnimationsElement.ReplaceItem(Bridge.GetRoamerState(), m_context_click_frame, new_frame);

            m_context_click_frame = null;
            m_state.Update();
        }

        /// <summary>
        /// Shows the toggle's checked state for the right-clicked frame, and disables the toggle
        /// when no frame was clicked.
        /// </summary>
        void UpdateKeyFrameInterpolate(ICommand command)
        {
            if (m_context_click_frame == null)
            {
                command.Enabled = false;
                command.On = false;
                return;
            }

            command.Enabled = true;
            command.On = m_context_click_frame.GetInterpolate();
        }

        /// <summary>
        /// Opens the edit dialog that matches the frame's type. On OK, the edited frame replaces
        /// the original inside a CenterFixer scope. Other frame types, or a cancelled dialog,
        /// change nothing.
        /// </summary>
        void EditKeyFrame(LcAnKeyFrame anim)
        {
            if (anim != null)
            {
                LcAnKeyFrame new_base = null;
                KeyFrameDlgBase RvDialog = null;

                if (anim is LcAnCameraKeyFrame)
                {
                    RvDialog = new CameraDlg((LcAnCameraKeyFrame)anim);
                }

                else if (anim is LcAnSelectionKeyFrame)
                {
                    RvDialog = new TransformDlg((LcAnSelectionKeyFrame)anim);
                }

                else if (anim is LcAnClipKeyFrame)
                {
                    RvDialog = new ClipPlaneDlg((LcAnClipKeyFrame)anim);
                }

                // Computed before the dialog opens because the dialog can change the frame's time.
                // If the time was sitting on this frame, it moves to the edited frame's time
                // afterwards.
                bool at_time_reset = FloatUtils.Equals(anim.GetTime(),
                                    m_state.Time,
                                    m_state.KeyFrameActiveTollerance());

                if (RvDialog != null && RvDialog.ShowModal() == NWDialogResult.eOK)
                {
                    new_base = RvDialog.BaseFrame;
                }

                if (new_base != null)
                {
                    using (CenterFixer cf = new CenterFixer(new_base))
                    {
                        LcAnSavedAnimationsElement.ReplaceItem(Bridge.GetRoamerState(), anim, new_base);

                        if (at_time_reset)
                        {
                            m_state.Time = new_base.GetTime();
                        }
                    }
                }

                // The dialog is disposed whether it was accepted or cancelled.
                if (RvDialog != null)
                {
                    RvDialog.Dispose();
                }
            }
        }
        void ResetEndBar()
        {
            m_state.ResetSceneLastTime(true);
            m_state.Update();
        }
        /// <summary>
        /// Turning dragging off also resets the end bar and clears the selected scene's stored end
        /// time, swapping in a changed copy of the scene.
        /// </summary>
        void ToggleEndBarMove()
        {
            m_state.CanDragEndBar = !m_state.CanDragEndBar;
            if (m_state.CanDragEndBar == false)
            {
                ResetEndBar();

                LcAnScene scene = m_state.SelectedScene;
                if (scene != null)
                {
                    LcAnScene new_scene = (LcAnScene)scene.Copy();
                    new_scene.ClearEndTime();
                    LcAnSavedAnimationsElement.ReplaceItem(Bridge.GetRoamerState(), scene, new_scene);
                }
            }
        }
        /// <summary>
        /// The toggle is enabled for any finite scene, and checked while the scene end can be
        /// dragged.
        /// </summary>
        void UpdateToggleEndBar(ICommand command)
        {
            command.Enabled = m_has_endbar;
            command.On = HasDragableEndbar();
        }
        /// <summary>
        /// Uses m_dragstart, which the right mouse press that opened the menu set to the click
        /// point.
        /// </summary>
        void SetBarTime(bool endbar)
        {
            double time = XPixelToTime(m_dragstart.X);
            if (endbar)
            {
                m_state.LastSceneTime = time;
            }
            else
            {
                m_state.Time = time;
            }

            m_state.Update();
        }
        bool HasDragableEndbar()
        {
            return m_has_endbar && m_state.CanDragEndBar;
        }

        void Ctrl_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            DrawFullGraph(graphics);
        }

        /// <summary>
        /// Draws into an off-screen bitmap and copies it out in one call to avoid flicker. The
        /// order is rows, then ruler, then time lines on top. The time at the right edge is then
        /// published as LastTimeBound.
        /// </summary>
        void DrawFullGraph(Graphics gr)
        {
            Rectangle rect = Ctrl.ClientRectangle;
            using (Bitmap image = new Bitmap(rect.Width, rect.Height, gr))
            using (Graphics graphics = Graphics.FromImage(image))
            {
                DrawBars(graphics, rect);
                DrawRuler(graphics, rect);
                DrawTime(graphics, rect);

                gr.DrawImageUnscaled(image, 0, 0);
            }

            m_state.LastTimeBound = XPixelToTime(rect.Width);
        }

        /// <summary>
        /// Draws the header ruler. It picks hours, minutes or seconds from the resolution, then a
        /// power-of-ten tick step in that unit. For example, at 0.1 s/px: 0.1 x 45 = 4.5, log10
        /// rounds to 1, so ticks fall every 10 s, which is 100 px apart.
        /// </summary>
        void DrawRuler(Graphics graphics, Rectangle rect)
        {
            int height = m_state.GridHeaderSize;
            int width = rect.Width;

            graphics.DrawLine(m_hard_edge, 0, height - 1, width, height - 1);
            graphics.DrawLine(m_soft_edge, 0, height - 2, width, height - 2);

            graphics.FillRectangle(m_bar_body, 0, 0, width, height - 2);

            double res_in_seconds = m_state.GraphResolution;
            double res_seconds = res_in_seconds;
            double seconds_ratio = 1;
            // Above 45 s/px the ruler counts in hours. Above 0.75 s/px it counts in minutes.
            // Otherwise it counts in seconds.
            if (res_in_seconds > HOURS_THRESHOLD)
            {
                seconds_ratio = 60 * 60;
            }
            else if (res_in_seconds > MINS_THRESHOLD)
            {
                seconds_ratio = 60;
            }
            res_seconds /= seconds_ratio;

            double secs_ratio = Math.Log10(res_seconds * HOURS_THRESHOLD);
            double direction = Math.Pow(10.0, Math.Round(secs_ratio));

            res_seconds = res_seconds / direction;

            double graph_res_period = 1.0 / res_seconds;

            int height_single = height / 2;
            int height_minor = height / 3;
            int height_tiny = height / 4;

            // The index of the first tick at or before the left edge, truncated. Its pixel offset
            // below is zero or negative, so the first tick may start off screen.
            int longs_to_start = (int)(ScrollSeconds / seconds_ratio / direction);
            double secs_to_start = longs_to_start * direction;

            double ypos_to_start_secs = (secs_to_start * seconds_ratio - ScrollSeconds) / res_in_seconds;

            // Even-indexed ticks are tall and odd ones short. Starting from the index's parity
            // keeps each tick the same height while scrolling.
            bool drawn_biggest = (longs_to_start % 2) == 0;

            // Two extra ticks cover the partial steps at both ends of the visible width.
            int how_many_lines = (int)(width / graph_res_period) + 2;

            // Every tick gets a label when ticks are at least 25 px apart, and only the tall ticks
            // otherwise. Four tiny marks are drawn between ticks when they are more than 15 px
            // apart.
            bool draw_minors = graph_res_period >= MINOR_MARK_THRESHOLD;
            bool draw_tinies = graph_res_period > (MINOR_MARK_THRESHOLD - 10);
            double dist_per_tiny = graph_res_period / 5;
            // The hours part of the labels is asked for once the right edge passes one hour.
            bool show_hours = XPixelToTime(width) > 3600;

            for (int i = 0; i != how_many_lines; ++i)
            {
                int xpix = (int)((graph_res_period * i) + ypos_to_start_secs);

                int ypos = height - (drawn_biggest ? height_single : height_minor);

                graphics.DrawLine(m_hard_edge, xpix, height - 1, xpix, ypos);

                if (draw_tinies)
                {
                    for (int j = 1; j != 5; ++j)
                    {
                        int dist = xpix + (int)(dist_per_tiny * j);
                        graphics.DrawLine(m_hard_edge, dist, height - 1, dist, height - height_tiny);
                    }
                }

                if (drawn_biggest || draw_minors)
                {
                    double secs_string = (secs_to_start + (i * direction)) * seconds_ratio;

                    string hours;
                    string secs;
                    TimeFormat.AsTimeHoursMinsSeconds(secs_string, show_hours, out secs, out hours);

                    // When an hours part comes back, hours and seconds are stacked in two lines.
                    // Otherwise a single label is drawn near the top.
                    if (string.IsNullOrEmpty(hours) == false)
                    {
                        Size hour_size = TextRenderer.MeasureText(hours, m_mini_font);
                        graphics.DrawString(hours, m_mini_font, m_text_color, xpix - hour_size.Width / 2, 0);

                        Size sec_size = TextRenderer.MeasureText(secs, m_mini_font);
                        graphics.DrawString(secs, m_mini_font, m_text_color, xpix - sec_size.Width / 2, hour_size.Height);
                    }
                    else
                    {
                        Size sec_size = TextRenderer.MeasureText(secs, m_mini_font);
                        graphics.DrawString(secs, m_mini_font, m_text_color, xpix - sec_size.Width / 2, height_tiny - sec_size.Height / 2);
                    }
                }
                drawn_biggest = !drawn_biggest;
            }
        }

        /// <summary>
        /// Draws each row below the header: edges highlighted for the selected row, a white
        /// background for animations and gray for groups, interpolated spans, loop tails and
        /// keyframe diamonds. It also recomputes m_latest_keyframe, which FixBarExtents uses for
        /// the scroll range.
        /// </summary>
        void DrawBars(Graphics graphics, Rectangle rect)
        {
            int height = m_state.GridHeaderSize;
            int width = rect.Width;
            bool focused = m_control.Focused;

            graphics.FillRectangle(m_bar_body, 0, height, width, rect.Height - height);

            m_rows.Reset();
            int start_height = m_state.GridHeaderSize;

            m_latest_keyframe = 0;

            double time = m_state.Time;
            double tollerance = m_state.KeyFrameActiveTollerance();
            bool is_dragging = m_mouse_mode == eMouseMode.eKEYFRAME_DRAG;
            PelvoTor.clr.LcAnAnimationGroup selected_item = m_state.Selection;
            while (m_rows.MoveNext())
            {
                int barheight = m_rows.Height;

                LcAnAnimationGroup barwidget = m_rows.Item;
                if (barwidget != null)
                {
                    // The selected row gets highlighted edges, in a lighter color when the control
                    // does not have focus.
                    bool is_selected = NWBase.nwRefsEqual(barwidget, selected_item);
                    Pen bar_hard_edge = is_selected ? (focused ? m_selected_edge : m_selected_unfocus) : m_soft_edge;

                    graphics.DrawLine(bar_hard_edge, rect.X, start_height, rect.Width, start_height);

                    int bottom_height = start_height + barheight - 1;
                    graphics.DrawLine(bar_hard_edge, rect.X, bottom_height, rect.Width, bottom_height);

                    LcAnAnimation bar_as_scene = barwidget as LcAnAnimation;
                    bool is_anim = bar_as_scene != null;

                    Brush background_colour = is_anim ? m_element_background : m_collection_background;
                    int width_to_row = rect.Width - 0;
                    graphics.FillRectangle(background_colour, rect.X, start_height + 1, width_to_row, barheight - 2);

                    if (is_anim)
                    {
                        // Only the row that owns the dragged frame draws the drag colors and the
                        // ghost.
                        LcAnKeyFrame dragging = null;
                        if (is_dragging && m_keyframe_dragging != null &&
                            NWBase.nwRefsEqual(m_keyframe_dragging.GetParent(), bar_as_scene))
                        {
                            dragging = m_keyframe_dragging;
                        }

                        // The frame at the current time, within tolerance, is drawn hollow below.
                        LcAnKeyFrame closest = bar_as_scene.KeyFrameAt(time, tollerance);
                        LcAnKeyFrameVec frames = new LcAnKeyFrameVec();
                        bar_as_scene.GetOrderedKeyFrames(frames);
                        int n_frames = frames.Size();

                        if (n_frames != 0)
                        {
                            int ypos = start_height + 2;
                            int height_frame = barheight - 4;

                            SolidBrush solidBrush = bar_as_scene is LcAnClipAnim ? m_clip :
                                ((bar_as_scene is LcAnCameraAnim ? m_camera : m_selection));

                            // Inactive animations use their color averaged with light gray.
                            if (!bar_as_scene.IsActive())
                            {
                                solidBrush = new SolidBrush(BlendColors(solidBrush.Color, Color.LightGray));
                            }

                            double secs_per_pixel = m_state.GraphResolution;

                            int xpix_last = TimeToXPixel(frames.ItemAt(0).GetTime());

                            for (int i = 1; i < n_frames; i++)
                            {
                                LcAnKeyFrame keyframe = frames.ItemAt(i);
                                double time_i = keyframe.GetTime();
                                int xpix_i = TimeToXPixel(time_i);
                                // A frame marked interpolate fills the span from the previous
                                // frame to itself, clipped to the control. For example, the
                                // previous frame at -30 px and this one at 50 px fill from 0 with
                                // a width of 50.
                                if (keyframe.GetInterpolate())
                                {
                                    int lft = Math.Max(xpix_last, 0);
                                    int rgth = Math.Max(Math.Min(xpix_i - lft, width - lft), 0);
                                    graphics.FillRectangle(solidBrush, lft, ypos, rgth, height_frame);

                                    bool last_frame = i == (n_frames - 1);
                                    if (last_frame)
                                    {
                                        if (time_i > m_latest_keyframe)
                                        {
                                            // Capped so that converting this time back to pixels
                                            // stays inside the int range.
                                            m_latest_keyframe = Math.Min(time_i, (int.MaxValue - 1) * secs_per_pixel);
                                        }

                                        bool is_looped = bar_as_scene.IsLooped();
                                        bool is_ping = bar_as_scene.IsPingPong();
                                        // Looping and ping-pong animations get a half-transparent
                                        // tail after the last frame. It runs to the control's
                                        // right edge for an infinite scene, otherwise to the
                                        // scene's end time or LastSceneTime.
                                        if (is_looped || is_ping)
                                        {
                                            LcAnScene parent_scene = LcAnScene.FindSceneFor(keyframe);

                                            int end_xpix = m_control.Width;
                                            if (parent_scene.IsInfinite() == false)
                                            {
                                                double end_time = parent_scene.HasEndTime() ? parent_scene.GetEndTime() : m_state.LastSceneTime;
                                                end_xpix = TimeToXPixel(end_time);
                                            }

                                            // Ping-pong without looping plays back only once, so
                                            // its tail stops after one mirrored duration. For
                                            // example, frames from 2 s to 6 s give a tail that
                                            // ends at 10 s.
                                            if (is_looped == false && is_ping)
                                            {
                                                if (i != 0)
                                                {
                                                    double start_time = frames.ItemAt(0).GetTime();
                                                    double duration = time_i - start_time;
                                                    int loop_end_xpix = TimeToXPixel(time_i + duration);
                                                    if (loop_end_xpix < end_xpix)
                                                    {
                                                        end_xpix = loop_end_xpix;
                                                    }
                                                }
                                                else
                                                {
                                                    end_xpix = xpix_i;
                                                }
                                            }

                                            SolidBrush loop = new SolidBrush(Color.FromArgb(128, solidBrush.Color));
                                            graphics.FillRectangle(loop, xpix_i, ypos, end_xpix - xpix_i, height_frame);
                                        }
                                    }
                                }

                                xpix_last = xpix_i;
                            }

                            // Diamonds are half as wide as the frame band. Frames just outside the
                            // view by less than that half width are still drawn so partly visible
                            // diamonds show. The frames are in time order, so the first one past
                            // the right edge ends the loop.
                            int width_frame = height_frame / 2;
                            int ypos_frame = ypos + width_frame;
                            int left_edge = -width_frame;
                            int right_edge = width + width_frame;
                            for (int i = 0; i != n_frames; ++i)
                            {
                                LcAnKeyFrame keyframe = frames.ItemAt(i);
                                double time_i = keyframe.GetTime();
                                int xpix_i = TimeToXPixel(time_i);

                                if (xpix_i < left_edge)
                                {
                                    continue;
                                }
                                if (xpix_i > right_edge)
                                {
                                    break;
                                }

                                bool is_closest = NWBase.nwRefsEqual(closest, keyframe);

                                Point point = new Point(xpix_i, ypos_frame);
                                Brush diamond_colour = NWBase.nwRefsEqual(dragging, keyframe) ? m_drag_diamond_color : m_bar_color;
                                DrawDiamondAt(graphics, point, width_frame, diamond_colour);

                                if (is_closest)
                                {
                                    Brush background = is_selected ? (focused ? m_diamond_selected : m_diamond_selected_unfocus) : m_element_background;
                                    DrawDiamondAt(graphics, point, width_frame - 3, background);
                                }
                            }

                            // The ghost diamond marks the drop position, and a hatched line runs
                            // from the top of the row up to the header.
                            if (dragging != null)
                            {
                                int keyframex = TimeToXPixel(m_keyframe_ghostpos);
                                DrawDiamondAt(graphics, new Point(keyframex, ypos_frame), width_frame, m_transparent_keyframe);
                                graphics.DrawLine(m_dragtrace_line, keyframex, start_height, keyframex, m_state.GridHeaderSize);
                            }
                        }
                    }

                    start_height += barheight;
                }
            }
        }

        /// <summary>
        /// Fills a diamond with the given half width around the centre point.
        /// </summary>
        void DrawDiamondAt(Graphics graphics, Point centre, int width, Brush brush)
        {
            Point[] diamond =
            {
                new Point(centre.X - width, centre.Y),
                new Point(centre.X, centre.Y - width),
                new Point(centre.X + width, centre.Y),
                new Point(centre.X, centre.Y + width)
            };

            graphics.FillPolygon(brush, diamond);
        }

        /// <summary>
        /// Draws the current time line, a faded line at the old value while the time or scene end
        /// is being dragged, and the scene end line when the scene is finite and its end is
        /// positive.
        /// </summary>
        void DrawTime(Graphics graphics, Rectangle rect)
        {
            if (m_state.HasTime == false)
            {
                return;
            }

            DrawTimeLine(graphics, rect, TimeToXPixel(m_state.Time), m_bar_color, true);

            if (m_mouse_mode == eMouseMode.eTIME_DRAG || m_mouse_mode == eMouseMode.eENDBAR_DRAG)
            {
                int pix_old = TimeToXPixel(m_old_time);
                DrawTimeLine(graphics, rect, pix_old, m_oldbar_color, true);
            }

            if (m_has_endbar)
            {
                double endbar = m_state.LastSceneTime;
                if (endbar > 0)
                {
                    DrawTimeLine(graphics, rect, TimeToXPixel(endbar), m_endbar_color, true);
                }
            }
        }

        /// <summary>
        /// Lines more than one pixel outside the control are skipped. The body is 3 px wide below
        /// the header, and the triangle in the header is the shape IsOverBar hit-tests.
        /// </summary>
        void DrawTimeLine(Graphics graphics, Rectangle rect, int xpos, Brush brush, bool markerTriangle)
        {
            if (xpos < -1 || xpos > m_control.Width + 1)
            {
                return;
            }

            int top = m_state.GridHeaderSize;
            int height = rect.Height - top;

            graphics.FillRectangle(brush, xpos - 1, top, 3, height);

            if (markerTriangle)
            {
                int half_height = top / 2;
                Point[] triangle = new Point[]{
                        new Point(xpos - half_height, 0),
                        new Point(xpos, half_height),
                        new Point(xpos + half_height, 0)
                    };
                graphics.FillPolygon(brush, triangle);
            }
        }

        /// <summary>
        /// Averages each channel, alpha included. For example, opaque red with light gray (211,
        /// 211, 211) gives (233, 105, 105).
        /// </summary>
        static Color BlendColors(Color a, Color b)
        {
            Color ret = Color.FromArgb((a.A + b.A) / 2, (a.R + b.R) / 2, (a.G + b.G) / 2, (a.B + b.B) / 2);
            return ret;
        }



        /// <summary>
        /// Drag modes. The pending mode set on press becomes the active mode only after the drag
        /// threshold is passed.
        /// </summary>
        enum eMouseMode
        {
            eNONE = 1,
            eTIME_DRAG,
            eENDBAR_DRAG,
            eKEYFRAME_DRAG,
        }
        /// <summary>
        /// The mode set on press but not yet active. Waiting for the threshold keeps plain clicks
        /// from moving anything.
        /// </summary>
        eMouseMode m_waiting_dragmode = eMouseMode.eNONE;
        eMouseMode m_mouse_mode = eMouseMode.eNONE;
        /// <summary>
        /// The time line or scene end value from before the current drag, drawn faded while
        /// dragging.
        /// </summary>
        double m_old_time;
        /// <summary>
        /// The dragged keyframe's new time, shown as a ghost until release.
        /// </summary>
        double m_keyframe_ghostpos;
        Point m_dragstart;
        LcAnKeyFrame m_keyframe_dragging;
        /// <summary>
        /// The keyframe under the last right-click, used by the keyframe menu commands. It is
        /// cleared after each edit.
        /// </summary>
        LcAnKeyFrame m_context_click_frame;
        double m_context_target_time;
        bool m_interactive;
        EditState m_state;
        /// <summary>
        /// Time in seconds at the left edge. It is set by FixBarExtents, by the scroll bar, by
        /// auto-scroll and by ScrollSeconds.
        /// </summary>
        double m_scroll_pos;
        CommonGUI.SavedItemsGrid.RowItemIterator<LcAnAnimationGroup> m_rows;
        /// <summary>
        /// The scroll range in seconds that FixBarExtents maps onto 0..SCROLLBAR_MAX.
        /// </summary>
        double m_bar_extent_min;
        double m_bar_extent_max;
        bool m_is_changing_bar;
        bool m_has_endbar;
        /// <summary>
        /// The time of the furthest last interpolated frame seen in the latest DrawBars pass. It is
        /// reset on every pass.
        /// </summary>
        double m_latest_keyframe;



        const int DRAG_THRESHOLD = 4; // threshold for dragging

        const double SCROLLBAR_MAX = 10000.0;

        const int MINOR_MARK_THRESHOLD = 25; // Minimum distance between minor marks

        const int MIN_SPACE_SIZE = 45;

        /// <summary>
        /// Both unit thresholds come from one 45 value: more than 45 s/px switches the ruler to
        /// hours, and more than 0.75 s/px switches it to minutes.
        /// </summary>
        const double HOURS_THRESHOLD = MIN_SPACE_SIZE; // seconds per pixel at which to switch to hours
        const double MINS_THRESHOLD = (MIN_SPACE_SIZE / 60.0); // seconds per pixel at which to switch to minutes

        bool m_time_only_mode;

        /// <summary>
        /// The furthest time reached by auto-scroll during a drag. CancelDrag resets it to 0.
        /// </summary>
        double m_drag_lasttime;

        GraphBoxI m_control = new GraphBoxI();
        HScrollBar m_scroll_time = new HScrollBar();
        Timer m_scroll_timer = new Timer();

        Pen m_hard_edge = new Pen(Color.FromKnownColor(KnownColor.ControlDarkDark));
        Pen m_soft_edge = new Pen(Color.FromKnownColor(KnownColor.ControlLight));
        Pen m_selected_edge = new Pen(Color.FromKnownColor(KnownColor.Highlight));
        Pen m_selected_unfocus = new Pen(Color.FromKnownColor(KnownColor.ControlLight));
        /// <summary>
        /// A hatched pen with a fully transparent background, so only the diagonal strokes of the
        /// drag trace line are drawn.
        /// </summary>
        Pen m_dragtrace_line = new Pen(new HatchBrush(HatchStyle.LightUpwardDiagonal,
                                                Color.FromKnownColor(KnownColor.ControlDarkDark),
                                                Color.FromArgb(0, 0, 0, 0)));

        Brush m_bar_body = new SolidBrush(Color.FromKnownColor(KnownColor.Control));
        Brush m_text_color = new SolidBrush(Color.FromKnownColor(KnownColor.ControlText));

        Brush m_bar_color = new SolidBrush(Color.Black);
        Brush m_diamond_selected = new SolidBrush(Color.FromKnownColor(KnownColor.White));
        Brush m_diamond_selected_unfocus = new SolidBrush(Color.FromKnownColor(KnownColor.ControlLight));
        Brush m_drag_diamond_color = new SolidBrush(Color.DarkGray);
        Brush m_element_background = new SolidBrush(Color.White);
        Brush m_collection_background = new SolidBrush(Color.LightGray);
        Brush m_oldbar_color = new SolidBrush(Color.FromArgb(128, Color.DarkGray));
        Brush m_endbar_color = new SolidBrush(Color.FromArgb(128, Color.Red));
        SolidBrush m_camera = new SolidBrush(Color.LightGreen);
        SolidBrush m_selection = new SolidBrush(Color.LightBlue);
        SolidBrush m_clip = new SolidBrush(Color.Red);
        Brush m_transparent_keyframe = new SolidBrush(Color.FromArgb(128, Color.Gray));

        Font m_mini_font;

        /// <summary>
        /// Shared by all instances, so the menu commands are defined once per process.
        /// </summary>
        static bool s_menus_init;
    }
}
