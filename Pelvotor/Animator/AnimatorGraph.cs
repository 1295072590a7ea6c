

/*
 * Draws and edits an animation timeline: one row per animation group with coloured spans and
 * diamond keyframe markers under a time ruler, plus a current-time bar and an optional scene end
 * bar. All shared state flows through the EditState: the graph registers as a watcher and play
 * target, and each state change or play step runs FixBarExtents to keep the scrollbar and the time
 * bar in view before repainting. Painting goes DrawFullGraph to DrawBars, then DrawRuler, then
 * DrawTime into an offscreen bitmap, and DrawBars refreshes the latest-keyframe time that
 * FixBarExtents reads. Mouse input is staged: MouseDown arms a pending drag mode, MouseMove
 * promotes it once the cursor moves far enough, a timer auto-scrolls while dragging, and MouseUp
 * commits the edit before CancelDrag resets everything.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using Graphics = System.Drawing.Graphics;
using SavedItemsGrid = Autodesk.Pelvotor.Gui.Common.SavedItemsGrid;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.OdViewDll;
using Color = System.Drawing.Color;
using Application = Autodesk.Pelvotor.Api.Application;
	/// <summary>
	/// Timeline control hosted in a layout composite; receives EditState change notifications
	/// through IEditWatcher and playback steps through IPlayTarget.
	/// </summary>
	public class AnimatorGraph : Autodesk.Pelvotor.Gui.Logic.LogComposite, IEditWatcher, IPlayTarget
	{
		EditState m_state;
		GraphBoxI m_control				= new GraphBoxI();
		HScrollBar m_scroll_time		= new HScrollBar();
		/// <summary>
		/// Scene time at the left edge of the visible graph, in the same units as GraphResolution
		/// multiplied by pixels.
		/// </summary>
		double m_scroll_pos;
		SavedItemsGrid.RowItemIterator<LcAnAnimationGroup> m_rows;
		/// <summary>
		/// Time range mapped onto the scrollbar's 0..SCROLLBAR_MAX integer range; rebuilt on every
		/// FixBarExtents call.
		/// </summary>
		double m_bar_extent_min;
		double m_bar_extent_max;
		/// <summary>
		/// Set while FixBarExtents writes the scrollbar value, so hscroll_ValueChanged does not
		/// feed that value back into m_scroll_pos.
		/// </summary>
		bool m_is_changing_bar;
		/// <summary>
		/// Runs only during an active drag and scrolls the view when the cursor is outside the
		/// control horizontally.
		/// </summary>
		Timer m_scroll_timer	= new Timer();
		bool m_has_endbar;
		/// <summary>
		/// Time of the last keyframe of any interpolated span, recomputed on each DrawBars pass;
		/// widens the scrollbar range.
		/// </summary>
		double m_latest_keyframe = 0;
		bool m_time_only_mode = false;
		/// <summary>
		/// Right-edge time reached by drag auto-scroll; zeroed whenever a drag ends so the scroll
		/// range can shrink again.
		/// </summary>
		double m_drag_lasttime = 0;

		/// <summary>
		/// Integer range of the scrollbar; thumb positions are fractions of m_bar_extent_max scaled
		/// by this value.
		/// </summary>
		const double SCROLLBAR_MAX = 10000;
		const int MINOR_MARK_THRESHOLD			= 25;
		const int MIN_SPACE_SIZE				= 45;
		/// <summary>
		/// Used twice by DrawRuler: as the seconds-per-pixel level above which hour units are used,
		/// and as the target pixel spacing when picking a power-of-ten mark interval.
		/// </summary>
		const double HOURS_THRESHOLD			= 45;
		/// <summary>
		/// Seconds-per-pixel level above which the ruler counts in minutes instead of seconds.
		/// </summary>
		const double MINS_THRESHOLD				= 0.75;

		Pen m_hard_edge			= new Pen(Color.FromKnownColor(KnownColor.ControlDarkDark));
		Pen m_soft_edge			= new Pen(Color.FromKnownColor(KnownColor.ControlLight));
		Pen m_selected_edge		= new Pen(Color.FromKnownColor(KnownColor.Highlight) );
		Pen m_selected_unfocus	= new Pen(Color.FromKnownColor(KnownColor.ControlLight));

		Pen m_dragtrace_line	= new Pen( new HatchBrush(HatchStyle.LightUpwardDiagonal, 
			Color.FromKnownColor(KnownColor.ControlDarkDark), Color.FromArgb(0, 0, 0, 0)));		

		Brush m_bar_body		= new SolidBrush(Color.FromKnownColor(KnownColor.Control));
		Brush m_text_color		= new SolidBrush(Color.FromKnownColor(KnownColor.ControlText));
		Brush m_bar_color		= new SolidBrush(Color.Black);
		Brush m_diamond_selected= new SolidBrush(Color.FromKnownColor(KnownColor.White));
		Brush m_diamond_selected_unfocus= new SolidBrush(Color.FromKnownColor(KnownColor.ControlLight));
		Brush m_drag_diamond_color= new SolidBrush(Color.DarkGray);
		Brush m_element_background=new SolidBrush(Color.White);			// List Items
		Brush m_collection_background=new SolidBrush(Color.LightGray);		// Collections

		Brush m_oldbar_color	= new SolidBrush(Color.FromArgb(128, Color.DarkGray));
		Brush m_endbar_color	= new SolidBrush(Color.FromArgb(128, Color.Red));
		SolidBrush m_camera		= new SolidBrush(Color.LightGreen);
		SolidBrush m_selection	= new SolidBrush(Color.LightBlue);
		SolidBrush m_clip		= new SolidBrush(Color.Red);
		Brush m_transparent_keyframe = new SolidBrush(Color.FromArgb(128, Color.Gray));

		Font m_mini_font;

		/// <summary>
		/// eNONE means no drag; the other modes say what a left-button drag is moving.
		/// </summary>
		enum eMouseMode {eNONE = 1, eTIME_DRAG, eENDBAR_DRAG, eKEYFRAME_DRAG};
		/// <summary>
		/// m_waiting_dragmode holds the drag armed by MouseDown; it moves into m_mouse_mode only
		/// after the cursor travels DRAG_THRESHOLD pixels.
		/// </summary>
		eMouseMode m_waiting_dragmode = eMouseMode.eNONE, m_mouse_mode = eMouseMode.eNONE;
		/// <summary>
		/// Static, so menu commands are registered once for all instances, with delegates bound to
		/// whichever instance first showed a popup.
		/// </summary>
		static bool s_menus_init = false;
		
		/// <summary>
		/// Bar time at the start of a time or end-bar drag; drawn as a grey line so the old
		/// position stays visible.
		/// </summary>
		double m_old_time;
		/// <summary>
		/// Proposed new time of the keyframe being dragged; never negative.
		/// </summary>
		double m_keyframe_ghostpos;
		/// <summary>
		/// Client point of the last mouse press; the auto-scroll timer shifts its X so drag offsets
		/// stay right after scrolling, and SetBarTime reads it for context-menu moves.
		/// </summary>
		Point m_dragstart;
		/// <summary>
		/// Measured as horizontal plus vertical distance in pixels.
		/// </summary>
		const int DRAG_THRESHOLD = 4;
		LcAnKeyFrame m_keyframe_dragging;
		/// <summary>
		/// Keyframe under the cursor at the last right-button release; the target of the keyframe
		/// menu commands.
		/// </summary>
		LcAnKeyFrame m_context_click_frame;
		/// <summary>
		/// Time under the cursor at the last right-button release; where a pasted keyframe is
		/// placed.
		/// </summary>
		double m_context_target_time;
		/// <summary>
		/// Records that Bridge.StartInteractiveView was called, so EndInteractiveView runs exactly
		/// once when the drag ends or focus is lost.
		/// </summary>
		Boolean m_interactive = false;
		
		#region Public methods
		/// <summary>
		/// Subscribes to selection, time, zoom, document, grid and file changes, then docks the
		/// graph surface to fill the area with the time scrollbar above it.
		/// </summary>
		public AnimatorGraph(EditState state, Player player, SavedItemsGrid.RowItemIterator<LcAnAnimationGroup> rows)
		{
			m_state = state;
			state.Watchers.Add(this, 
				EditState.eFlag.eSELECTION 
				| EditState.eFlag.eTIME_POS
				| EditState.eFlag.eZOOM
				| EditState.eFlag.eDOCUMENT_MODIFY 
				| EditState.eFlag.eGRID_CHANGED
				| EditState.eFlag.eFILE);
			player.Targets.Add(this);
			m_rows = rows;

			m_control.Name = "m_control";
			m_control.Size = new Size(30, 1);
			// Locks the starting size as the minimum, so the control can grow but not shrink below
			// 30 by 1.
			SetMinSize(m_control);			
			AddControl(m_control);
			Layout.AddControl(m_control).LayoutProperties.Dock = DockPosition.Fill;

			m_scroll_time.Name = "m_scroll_time";
			m_scroll_time.Minimum = 0;
			m_scroll_time.Maximum = (int)SCROLLBAR_MAX;
			m_scroll_time.Size = new Size(30, m_scroll_time.Height);
			SetMinSize(m_scroll_time);			
			AddControl(m_scroll_time);
			Layout.AddControl(m_scroll_time).LayoutProperties.Dock = DockPosition.Top;

			AutoSize = true;
			Size = new Size(1, 1);

			Ctrl.Paint += new PaintEventHandler(Ctrl_Paint);
			Ctrl.MouseMove += new MouseEventHandler(Ctrl_MouseMove);
			Ctrl.MouseDown += new MouseEventHandler(Ctrl_MouseDown);
			Ctrl.MouseDoubleClick += new MouseEventHandler(Ctrl_MouseDoubleClick);
			Ctrl.MouseUp += new MouseEventHandler(Ctrl_MouseUp);
			Ctrl.MouseWheel += new MouseEventHandler(Ctrl_MouseWheel);
			Ctrl.LostFocus += new EventHandler(Ctrl_LostFocus);
			Ctrl.KeyUp += new KeyEventHandler(Ctrl_KeyUp);
			// Small font for the ruler labels, which must fit in the header strip.
			m_mini_font = new Font(Ctrl.Font.FontFamily, 5);

			m_scroll_timer.Interval = 250; // fire every 250ms
			m_scroll_timer.Tick += new EventHandler(m_scroll_timer_Tick);

			m_scroll_time.ValueChanged += new EventHandler(hscroll_ValueChanged);
			// Sizes the scrollbar thumb for the initial state before the first update arrives.
			FixBarExtents();
		}

		/// <summary>
		/// Declared with new, so it runs only when called through an AnimatorGraph reference; it
		/// detaches the surface event handlers before the base disposal.
		/// </summary>
		public new void Dispose()
		{
			Ctrl.Paint -= new PaintEventHandler(Ctrl_Paint);
			Ctrl.MouseMove -= new MouseEventHandler(Ctrl_MouseMove);
			Ctrl.MouseDown -= new MouseEventHandler(Ctrl_MouseDown);
			Ctrl.MouseDoubleClick -= new MouseEventHandler(Ctrl_MouseDoubleClick);
			Ctrl.MouseUp -= new MouseEventHandler(Ctrl_MouseUp);
			Ctrl.MouseWheel -= new MouseEventHandler(Ctrl_MouseWheel);
			Ctrl.LostFocus -= new EventHandler(Ctrl_LostFocus);
			Ctrl.KeyUp -= new KeyEventHandler(Ctrl_KeyUp);

			base.Dispose();
		}

		/// <summary>
		/// Position of left hand side of visible timeline
		/// </summary>
		public double ScrollSeconds
		{
			get{ return m_scroll_pos; }
			set
			{
				m_scroll_pos = value;
				Ctrl.Invalidate();
			}
		}

		/// <summary>
		/// Truncates to whole pixels; for example a scroll of 12.5 at a resolution of 0.25 per
		/// pixel gives 50.
		/// </summary>
		public long ScrollPixels
		{
			get{ return (long)(m_scroll_pos / m_state.GraphResolution); }
			set{ ScrollSeconds = value * m_state.GraphResolution; }
		}

		/// <summary>
		/// Timeline corresponding to a specific pixel
		/// </summary>
		public double XPixelToTime(int pos)
		{
			// Example: resolution 0.5, scroll 10 and pixel 20 give time 20.
			double newtime = (double)pos * m_state.GraphResolution;
			newtime += this.ScrollSeconds;
			return newtime;
		}

		/// <summary>
		/// Pixel at the specified time
		/// </summary>
		public int TimeToXPixel(double time)
		{
			double npos = time - this.ScrollSeconds;
			npos = npos / m_state.GraphResolution;

			// The cast truncates toward zero, so a time less than one pixel left of the view still
			// maps to pixel 0; for example time 9.8 with scroll 10 and resolution 0.5 gives -0.4,
			// then 0.
			return (int)npos;
		}

		public void Invalidate()
		{
			this.m_control.Invalidate();
		}

		/// <summary>
		/// Paints synchronously instead of waiting for a paint message, so playback and drags show
		/// each step at once.
		/// </summary>
		public void RedrawNow()
		{
			Graphics gr = Graphics.FromHwnd(this.Ctrl.Handle);
			this.DrawFullGraph(gr);
		}

		#endregion

		public bool GraphEnabled
		{
			get{ return Ctrl.Enabled; }
			set{ Ctrl.Enabled = value; }
		}

		public bool TimeOnlyMode
		{
			get{ return m_time_only_mode; }
			set{ m_time_only_mode = value; }
		}

		/// <summary>
		/// Repaints on any watched change; the end bar exists only for a selected scene that is not
		/// infinite.
		/// </summary>
		void IEditWatcher.Update(EditState.eFlag changed)
		{
			if ((changed & EditState.eFlag.eFILE) != 0)
			{
				// A newly loaded file gets a zoom fitted to its longest animation.
				InitialiseZoom();
			}

			this.m_control.Invalidate();

			LcAnScene scene = m_state.SelectedScene;
			m_has_endbar = scene!= null && !scene.IsInfinite();
			FixBarExtents();
		}

		// Sets up a sensible default zoom level based on the longest scene time
		void InitialiseZoom()
		{
			LcAnRootFolder root = (LcAnRootFolder)AnimGroupEnumerator.Root;
			if (root != null)
			{
				double animation_time = root.GetLongestTime();
				// With no animation time the current resolution is kept.
				if (animation_time > 0)
				{
					double graph_pixels = this.Size.Width;

					double scenetime_per_pixel = animation_time / graph_pixels;

					// we need a 2's exponent
					double log2 = Math.Log(scenetime_per_pixel, 2);
					// Truncation toward zero: 600 time units over 400 pixels gives 1.5 per pixel,
					// log2 0.58, truncated to 0, resolution 1; 0.3 per pixel gives log2 -1.74,
					// truncated to -1, resolution 0.5.
					log2 = (int)log2;
					double rounded = Math.Pow(2, log2);

					if (rounded > 0)
						m_state.SetGraphResolutionSafe(rounded);
				}
			}
		}

		/// <summary>
		/// Keeps the current-time bar in view and rebuilds the scrollbar mapping; called from state
		/// updates, each play step and each auto-scroll tick.
		/// </summary>
		public void FixBarExtents()
		{
			m_is_changing_bar = true;

			int ctrl_width = m_control.Width;
			int scroll_threshold = ScrollThreshold(ctrl_width);
			double bartime = m_state.Time;
			// scroll_zero and scroll_end are taken before any change to m_scroll_pos, so the
			// extents below use the view as it was on entry.
			int xpixel = TimeToXPixel(bartime);
			double scroll_zero = XPixelToTime(0);
			double scroll_end = XPixelToTime(ctrl_width);
			
			// scroll_zero equals m_scroll_pos here; a bar left of the view is brought back by the
			// bartime check further down.
			if (xpixel < 0)
			{
				m_scroll_pos = scroll_zero;
			}
			else if (m_mouse_mode == eMouseMode.eNONE)
			{
				// Outside a drag, a bar closer to the right edge than the threshold scrolls the
				// view so it sits at the threshold; for example width 400, threshold 50 and bar at
				// pixel 380 give delta 30 and shift the view 30 pixels.
				int delta = xpixel - (ctrl_width - scroll_threshold);

				if (delta > 0)
				{
					m_scroll_pos = XPixelToTime(delta);
				}
			}
			else
			{
				// During a drag the view follows the cursor rather than the bar, so only a
				// negative scroll is clamped.
				if (m_scroll_pos < 0)
					m_scroll_pos = 0;

			}

			// We need to use the scrollbar as the thumb and by dragging it away, we can enlarge
			// the scroll space. 
			m_bar_extent_min = 0;
			
			// furthest extent of either the scroll position, the cached scene time, or the
			// bar time
			m_bar_extent_max = Math.Max(
				Math.Max(m_latest_keyframe, 
				Math.Max(scroll_end, m_drag_lasttime)), 
				m_scroll_pos)
				* 1.05; // we give a little extra overrun - nice to see 

			// Width of the visible window in time; sets the thumb size.
			double view_extent_time = ctrl_width*m_state.GraphResolution;
			
			// When the view has been scrolled past the whole range, the range start moves up so
			// the thumb stays within the bar.
			if (m_scroll_pos >= m_bar_extent_max)
				// if we've dragged away the scroll time, we need to modify the scroll space
				m_bar_extent_min = m_scroll_pos - m_bar_extent_max;
			else if (bartime < scroll_zero)		// allows the moving of the current time out of the
				m_scroll_pos = Math.Max(bartime, 0); // current bounds.

			// Example: range max 200, scroll 50 and minimum 0 put the thumb at 2500; a 400-pixel
			// view at resolution 0.25 covers 100 time units, so the thumb extent is 5000.
			int thumb_pos = (int)(((m_scroll_pos - m_bar_extent_min) / m_bar_extent_max )*SCROLLBAR_MAX);
			int thumb_extent = (int)(view_extent_time / m_bar_extent_max * SCROLLBAR_MAX);

			m_scroll_time.Value = Math.Max(thumb_pos, 0);
			m_scroll_time.LargeChange = thumb_extent;
			// A small step is one eighth of the visible window, plus one so it is never zero.
			m_scroll_time.SmallChange = thumb_extent / 8 + 1;

			m_is_changing_bar = false;
		}

		void hscroll_ValueChanged(object sender, EventArgs e)
		{
			if (!m_is_changing_bar)
			{
				// Maps the thumb back as a fraction of m_bar_extent_max; m_bar_extent_min is not
				// included on this path.
				m_scroll_pos = (m_scroll_time.Value / SCROLLBAR_MAX)*m_bar_extent_max;					
				m_control.Invalidate();
			}
		}

		/// <summary>
		/// Arrow keys step, Home and End wind the player, other keys go to the keypress navigator;
		/// the final Update broadcasts the new time.
		/// </summary>
		void Ctrl_KeyUp(object sender, KeyEventArgs e)
		{
			if (!Enabled)
				return;

			switch (e.KeyCode)
			{
			case Keys.Left:
				m_state.Player.OnStepBack();
				break;
			case Keys.Right:
				m_state.Player.OnStepForward();
				break;
			case Keys.Home:
				m_state.Player.OnWindToStart();
				break;
			case Keys.End:
				m_state.Player.OnWindToEnd();
				break;
			default:
				m_state.KeypressNavigator.KeyPressed(e.KeyCode); 
				break;
			}

			m_state.Update();
		}

		#region IPlayTarget Members

		public void BeginPlay(double time)
		{
			PlayTo(time);
		}

		/// <returns>true if the movie should continue play</returns>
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

		#endregion

		#region Private methods

		GraphBoxI Ctrl
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return m_control; }
		}

		HScrollBar ScrollTime
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return m_scroll_time; }
		}


		static int ScrollThreshold(int width)
		{
			// At most 50 pixels and under half the width; width 400 gives 50, width 60 gives 29.
			return Math.Min(50, (width - 1) / 2);
		}

		static void SetMinSize(Control control)
		{
			control.MinimumSize = control.Size;
			control.AutoSize = true;
		}

		void Ctrl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics gr = e.Graphics;
			DrawFullGraph(gr);
		}

		/// <summary>
		/// Renders into an offscreen bitmap to avoid flicker; bars go first so the ruler header and
		/// the time lines draw over them. Painting also refreshes m_latest_keyframe, and afterwards
		/// publishes the right-edge time as LastTimeBound.
		/// </summary>
		void DrawFullGraph(Graphics gr)
		{
			Rectangle bounds = Ctrl.ClientRectangle;
			Bitmap bmap = new Bitmap(bounds.Width, bounds.Height, gr);
			Graphics b_graphics = Graphics.FromImage(bmap);

			DrawBars(b_graphics, bounds);
			DrawRuler(b_graphics, bounds);
			DrawTime(b_graphics, bounds);

			gr.DrawImageUnscaled(bmap, 0, 0);
			b_graphics.Dispose();
			bmap.Dispose();

			m_state.LastTimeBound = XPixelToTime(bounds.Width);
		}

		void DrawRuler(Graphics graphics, Rectangle rect)
		{
			int header_size = m_state.GridHeaderSize;
			int width = rect.Width;

			// Draw the edges of the area
			graphics.DrawLine(m_hard_edge, 0, header_size - 1,
				width, header_size - 1);

			graphics.DrawLine(m_soft_edge, 0, header_size - 2,
				width, header_size - 2);

			graphics.FillRectangle(m_bar_body, 0, 0, 
				width, header_size - 2);

			// Now we have to work out what is the right relationship between
			// clock time and our target label time, how many marks to draw and
			// where to draw them.
		
			double graph_resolution = m_state.GraphResolution;

			// Example: resolution 0.1 stays in seconds; 0.1 × 45 = 4.5, log10 0.65 rounds to 1, so
			// marks fall every 10 seconds, 100 pixels apart. Resolution 2 switches to minutes:
			// 2/60 × 45 = 1.5 rounds to a one-minute interval, 30 pixels apart.
			double metric_scale = graph_resolution; // units representing resolution
			double unit_conversion = 1; // conversion factor from graph resolution to hours minutes seconds
			if (graph_resolution > HOURS_THRESHOLD)
			{
				unit_conversion = 60*60;
			}
			else if (graph_resolution > MINS_THRESHOLD)
			{
				unit_conversion = 60;
			}
			// and convert for use with H M S
			metric_scale /= unit_conversion; 

			// we'd like the interval between unit markings to be 1-9 in decimal or 1-8 in 
			// time format, so convert the base value to a decimal to figure out the decimal
			// unit
			double agreed_value = metric_scale*HOURS_THRESHOLD;
			double log10 = Math.Log10(agreed_value);

			
			// Rounding the logarithm keeps the mark spacing between about 14 and 142 pixels, since
			// the interval is always a power of ten near 45 pixels' worth of time.
			double sectionsize = Math.Pow(10, Math.Round(log10));

			// now convert the major scale back to seconds
			metric_scale /= sectionsize;

			// Now we can work out how many pixels to the metric unit
			double pixels_to_xtime = 1/metric_scale;		// how many pixels to each metric

			// Labelled marks use half the header height, unlabelled ones a third, minor ticks a
			// quarter.
			int halfsize = header_size / 2;
			int quartersize = header_size / 3;
			int quatersize2 = header_size / 4;

			// For maths convenience, we consider the values in the original native time scale,
			// but have to convert back to the metric scale periodically.

			int firstscreen_mark_ns = (int)(m_scroll_pos / unit_conversion / sectionsize);

			double first_mark_time = firstscreen_mark_ns*sectionsize;
			double first_pixel_delta = (first_mark_time * unit_conversion - m_scroll_pos) / graph_resolution;

			// Parity follows the mark index, not the loop counter, so the same marks keep their
			// labels while the view scrolls.
			bool shouldposlabel = (firstscreen_mark_ns & 1)==0;

			// Two extra marks cover the partial intervals at both edges.
			int numberofmarks = (int)((double)width/pixels_to_xtime)+2;
			// At 25 pixels or more every mark is labelled; below that only alternate marks are.
			// Four minor ticks are drawn only above 15 pixels.
			bool hasminormarks = pixels_to_xtime >= MINOR_MARK_THRESHOLD;
			bool hasminorminormarks = pixels_to_xtime > 15;
			
			double smallmarkinterval = pixels_to_xtime/5;
			// Hour fields are shown once the right edge is past 3600 seconds.
			bool displayhours = this.XPixelToTime(width) > 60*60;

			for (int i = 0; i != numberofmarks; i++)
			{
				int xpos = (int)((double)pixels_to_xtime*i + first_pixel_delta);
				int size = shouldposlabel ? halfsize : quartersize;
				int ypos = header_size - size;

				graphics.DrawLine(m_hard_edge, xpos, header_size-1, xpos, ypos);

				if (hasminorminormarks)
				{
					for (int j = 1; j != 5; j++)
					{
						int minorypos = xpos + (int)(smallmarkinterval * j);
						graphics.DrawLine(m_hard_edge, minorypos, header_size-1, minorypos, 
							header_size - quatersize2);
					}
				}

				if (shouldposlabel || hasminormarks)
				{
					double time = (first_mark_time + (i*sectionsize)) * unit_conversion;
					string text_h = null, text_m = null;
					TimeFormat.AsTimeHoursMinsSeconds(time, displayhours, out text_m, out text_h);
					
					// With an hours part the label takes two lines, hours on top; otherwise one
					// line centred on the quarter height.
					if (!string.IsNullOrEmpty(text_h))
					{
						Size hms = TextRenderer.MeasureText(text_h, m_mini_font);
						graphics.DrawString(text_h, 
							this.m_mini_font, this.m_text_color, 
							(float)(xpos - hms.Width/2),  0);
						Size mss = TextRenderer.MeasureText(text_m, m_mini_font);
						graphics.DrawString(text_m, 
							this.m_mini_font, this.m_text_color, 
							(float)(xpos - mss.Width/2), hms.Height);
					}
					else
					{
						Size mss = TextRenderer.MeasureText(text_m, m_mini_font);
						graphics.DrawString(text_m, 
							this.m_mini_font, this.m_text_color, 
							(float)(xpos - mss.Width/2), quatersize2 - mss.Height/2);
					}
				}
				shouldposlabel = !shouldposlabel;
			}
		}

		/// <summary>
		/// Walks the shared row iterator from the top, so it must Reset first; AnimationAt uses the
		/// same iterator for hit testing.
		/// </summary>
		void DrawBars(Graphics graphics, Rectangle rect)
		{
			int row_height		= m_state.GridHeaderSize;
			int width			= rect.Width;
			bool focused		= m_control.Focused;

			graphics.FillRectangle(m_bar_body, 
				0, row_height, width, rect.Height - row_height);

			m_rows.Reset();
			int y	= m_state.GridHeaderSize;

			// Cleared here and rebuilt from the rows drawn, so FixBarExtents sees only animations
			// currently listed.
			m_latest_keyframe	= 0;
			
			double time	= m_state.Time;
			double keyframetollerance = m_state.KeyFrameActiveTollerance();
			
			bool dragging = m_mouse_mode == eMouseMode.eKEYFRAME_DRAG;
			LcAnAnimationGroup animgroup = m_state.Selection;
			while (m_rows.MoveNext())
			{
				int bar_height				= m_rows.Height;
				LcAnAnimationGroup group	= m_rows.Item;
							
				if (group != null)
				{
					// The selected row takes the highlight edge, dimmed when the graph lacks
					// focus.
					bool issel				= NativeHandle.ReferenceEquals(group, animgroup);
					
					Pen bar_edge			= issel 
						? (focused ? m_selected_edge : m_selected_unfocus) 
						: m_soft_edge;

					graphics.DrawLine(bar_edge, rect.X,
						y, rect.Width, y);
					
					int yb					= y + bar_height - 1;

					graphics.DrawLine(bar_edge, rect.X, 
						yb, rect.Width, yb);

					LcAnAnimation anim		= group as LcAnAnimation;
					bool iselement			= anim != null;

					// Animations get a white row, other groups a grey one.
					Brush back				= iselement ? m_element_background : m_collection_background;

					int rhs					= rect.Width;
					graphics.FillRectangle(back, 
						rect.X, y + 1, rhs, bar_height - 2);

					if (iselement)
					{
						LcAnKeyFrame draggingframe=null;
						// Only the row owning the dragged keyframe marks it, so its diamond is
						// drawn in the drag colour.
						if (dragging && m_keyframe_dragging != null)
						{
							if (NativeHandle.ReferenceEquals(m_keyframe_dragging.Parent, anim))
							{
								draggingframe = m_keyframe_dragging;
							}
						}

						// The active frame is the one within tolerance of the current time; it
						// gets an inner diamond below.
						LcAnKeyFrame activeframe = anim.KeyFrameAt(time, keyframetollerance);

						LcAnKeyFrameVec keyframes = new LcAnKeyFrameVec();
						anim.GetOrderedKeyFrames(keyframes);
						int keyframecount = keyframes.Size();
						if (keyframecount != 0)
						{
							int top				= y+2;

							int ht				= bar_height-4;

							// Span colour by animation kind: clip red, camera green, others blue.
							SolidBrush pbt		= anim is LcAnClipAnim ? m_clip 
								: anim is LcAnCameraAnim ? m_camera : m_selection;

							if (!anim.IsActive())
							{
								// Inactive animations are washed toward light grey.
								pbt = new SolidBrush(BlendColors(pbt.Color, Color.LightGray));
							}
							
							double graphres		= m_state.GraphResolution;
							int lastxpos		= TimeToXPixel(keyframes.ItemAt(0).GetTime());

							for (int i = 1; i < keyframecount; i++)
							{
								LcAnKeyFrame frame	= keyframes.ItemAt(i);
								double cur_time		= frame.GetTime();
								int xpos			= TimeToXPixel(cur_time);
								
								// A span is filled only when its starting keyframe interpolates.
								// It is clipped to the control: from -20 to 50 with width 400
								// fills 0..50; from 0 to 500 fills 400 pixels; a span wholly left
								// of the view gets width 0.
								if (keyframes.ItemAt(i-1).GetInterpolate())
								{
									int x_lhs		= Math.Max(lastxpos, 0);
									int x_width		= Math.Max(Math.Min(xpos - x_lhs, rhs - x_lhs), 0);
									graphics.FillRectangle(pbt, 
										x_lhs, top, x_width, ht);

									bool islastkey	= i == keyframecount-1;
									if (islastkey && cur_time > m_latest_keyframe)
									{
										// Capped so TimeToXPixel of this time still fits in an
										// int.
										m_latest_keyframe = Math.Min(cur_time, (int.MaxValue - 1)*graphres);
									}

									if (islastkey)
									{
										// After the last interpolated keyframe, looped or
										// ping-pong animations show a half-transparent tail up to
										// the scene end, or to the control's right edge for an
										// infinite scene.
										bool islooped			= anim.IsLooped();
										bool ispingpong			= anim.IsPingPong();
										if (islooped || ispingpong)
										{
											LcAnScene scene			= LcAnScene.FindSceneFor(frame);
											int xend				= m_control.Width;
											if (!scene.IsInfinite())
											{
												double scene_end	= scene.HasEndTime() 
													? scene.GetEndTime() : m_state.LastSceneTime;
												xend				= TimeToXPixel(scene_end);
											}
											// case: not looped, but pingpong
											if (!islooped && ispingpong)
											{
												if (i != 0)
												{
													double first_time = keyframes.ItemAt(0).GetTime();													
													double frame_delta = cur_time - first_time;
													int pongpos = TimeToXPixel(cur_time + frame_delta);
													if (pongpos < xend)
													{
														xend		= pongpos;
													}
												}
												else
												{
													xend = xpos;
												}
											}

											SolidBrush alloop
												= new SolidBrush(Color.FromArgb(128, pbt.Color));

											graphics.FillRectangle(alloop, 
												xpos, top, xend - xpos, ht);
										}
									}
								}

								lastxpos			= xpos;
							}

							// think about key frames
							int dmwdthhlf			= ht/2;
							int f_top				= top + dmwdthhlf;
							int f_left				= -dmwdthhlf;
							int f_right				= rhs + dmwdthhlf;

							for (int i = 0; i != keyframecount; i++)
							{
								LcAnKeyFrame frame	= keyframes.ItemAt(i);
								double time_f		= frame.GetTime();

								int xpos_f			= TimeToXPixel(time_f);

								// A diamond whose centre lies up to half a width beyond either
								// edge is still partly visible; keyframes are ordered, so the
								// first one past the right limit ends the loop.
								if (xpos_f>= f_left)
								{
									if (xpos_f > f_right)
									{
										break;
									}

									bool brdr_act	= NativeHandle.ReferenceEquals(activeframe, frame);
									Point centre	= new Point(xpos_f, f_top);
									Brush main_c	= NativeHandle.ReferenceEquals(draggingframe, frame) 
										? m_drag_diamond_color : m_bar_color;
									DrawDiamondAt(graphics, centre, dmwdthhlf, main_c);

									if (brdr_act)
									{
										Brush border	= issel 
											? (focused ? m_diamond_selected : m_diamond_selected_unfocus) 
											: m_element_background;
									
										// An inner diamond three pixels smaller marks the keyframe
										// at the current time.
										DrawDiamondAt(graphics, centre, dmwdthhlf - 3, border);
									}
								}
							}
						
							// The ghost at the proposed time is drawn translucent, with a hatched
							// line from the row top up to the header.
							if (draggingframe != null)
							{
								int ghostx			= TimeToXPixel(m_keyframe_ghostpos);
								DrawDiamondAt(graphics, new Point(ghostx, f_top),
									dmwdthhlf, m_transparent_keyframe);
								graphics.DrawLine(m_dragtrace_line, 
									ghostx, y, ghostx, m_state.GridHeaderSize);
							}
						}
					}

					y += bar_height;
				}
			}
		}

		/// <summary>
		/// width is the half-diagonal, so the diamond spans 2 × width pixels each way.
		/// </summary>
		void DrawDiamondAt(Graphics graphics, Point centre, int width, Brush brush)
		{
			Point[] diamond = new Point[]
				{
					new Point(centre.X - width, centre.Y), 
					new Point(centre.X, centre.Y - width), 
					new Point(centre.X + width, centre.Y), 
					new Point(centre.X, centre.Y + width)
				};
			
			graphics.FillPolygon(brush, diamond);
		}

		/// <summary>
		/// Draws the current-time bar, the grey old position during time or end-bar drags, and the
		/// red end bar for a finite scene with a positive end time.
		/// </summary>
		void DrawTime(Graphics graphics, Rectangle rect)
		{
			if (!m_state.HasTime)
				return;

			DrawTimeLine(graphics, rect, TimeToXPixel(m_state.Time), m_bar_color, true);

			if (m_mouse_mode == eMouseMode.eTIME_DRAG || m_mouse_mode == eMouseMode.eENDBAR_DRAG)
			{
				int old_xpixel = TimeToXPixel(m_old_time);
				DrawTimeLine(graphics, rect, old_xpixel, m_oldbar_color, true);
			}

			if (m_has_endbar)
			{
				double endbartime = m_state.LastSceneTime;
				if (endbartime > 0)
				{
					DrawTimeLine(graphics, rect, TimeToXPixel(endbartime), m_endbar_color, true);
				}
			}
		}

		void DrawTimeLine(Graphics graphics, Rectangle rect, int xpos, Brush brush, bool markerTriangle)
		{
			// The bar is three pixels wide, centred on xpos, so it may still show one pixel
			// outside the control.
			if (xpos < -1 || xpos > m_control.Width + 1)
				return;

			int header_size = m_state.GridHeaderSize;
			int height = rect.Height - header_size;

			graphics.FillRectangle(brush, xpos - 1, header_size, 3, height);

			if (markerTriangle)
			{
				int halfsize = header_size / 2;
				// The header marker is a downward triangle whose top is a full header wide;
				// IsOverBar uses the same shape for hit testing.
				Point[] pts = new Point[]{
											 new Point(xpos - halfsize, 0),
											 new Point(xpos, halfsize),
											 new Point(xpos + halfsize, 0),
										 };

				graphics.FillPolygon(brush, pts);
			}
		}

		static Color BlendColors(Color a, Color b)
		{
			// Averages each channel, alpha included: light blue (173,216,230) with light gray
			// (211,211,211) gives (192,213,220).
			Color result = Color.FromArgb((a.A + b.A)/2, (a.R + b.R)/2, (a.G + b.G)/2, (a.B + b.B)/2);
			return result;
		}

		/// <summary>
		/// Registers the menu command handlers on the first popup; the optional second delegate
		/// sets enabled or checked state when a menu shows.
		/// </summary>
		void DefineMenuCommands()
		{
			if (!s_menus_init)
			{
				m_state.DefineMenuCommand("Animator_KeyFrameEdit",
					delegate { KeyFrameEdit(); });

				m_state.DefineMenuCommand("Animator_KeyFrameGoTo",
					delegate { GoToKeyFrame(); });

				m_state.DefineMenuCommand("Animator_KeyFrameCut",
					delegate { KeyFrameCut(); });

				m_state.DefineMenuCommand("Animator_KeyFrameCopy",
					delegate { KeyFrameCopy(); });

				m_state.DefineMenuCommand("Animator_KeyFramePaste",
					delegate { KeyFramePaste(); }, 
					delegate (ToggleCommand command) { command.Enabled = CanPaste(); });

				m_state.DefineMenuCommand("Animator_KeyFrameDelete",
					delegate { KeyFrameDelete(); });

				m_state.DefineMenuCommand("Animator_KeyFrameInterpolate",
					delegate { KeyFrameToggleInterpolate(); }, 
					delegate (ToggleCommand command) { UpdateKeyFrameInterpolate(command); });

				CommandCanExecuteHandler fix_ebar = delegate(ToggleCommand command) { 
					command.Enabled = HasDragableEndbar(); };

				m_state.DefineMenuCommand("Animator_EndBarCanMove",
					delegate { ToggleEndBarMove(); },
					delegate (ToggleCommand command) { UpdateToggleEndBar(command); });

				m_state.DefineMenuCommand("Animator_EndBarReset",
					delegate { ResetEndBar(); }, fix_ebar);

				m_state.DefineMenuCommand("Animator_MoveTimeHere",
					delegate { SetBarTime(false); });

				m_state.DefineMenuCommand("Animator_MoveEndBarHere",
					delegate { SetBarTime(true); }, fix_ebar);
					
				s_menus_init = true;
			}
		}

		/// <summary>
		/// A clipboard keyframe can be pasted only into a selected animation of the matching kind:
		/// camera, selection or clip.
		/// </summary>
		bool CanPaste()
		{
			object clip = m_state.Clipboard;
			if (clip == null)
				return false;
			
			LcAnAnimation target = m_state.Selection as LcAnAnimation;

			if (target == null)
				return false;
			
			if (clip is LcAnCameraKeyFrame && target is LcAnCameraAnim)
				return true;
			
			if (clip is LcAnSelectionKeyFrame && target is LcAnSelectionAnim)
				return true;

			if (clip is LcAnClipKeyFrame && target is LcAnClipAnim)
				return true;

			return false;
		}

		void GoToKeyFrame()
		{
			if (m_context_click_frame != null)
				m_state.Time = m_context_click_frame.GetTime();
		}

		void KeyFrameEdit()
		{
			EditKeyFrame(this.m_context_click_frame);
		}

		void KeyFrameCut()
		{
			// Copy runs first because KeyFrameDelete clears m_context_click_frame.
			KeyFrameCopy();
			KeyFrameDelete();
		}

		void KeyFrameCopy()
		{
			if (m_context_click_frame == null)
				return;
			m_state.Clipboard = m_context_click_frame.CreateCopy();
		}

		/// <summary>
		/// Uses a copy of the clipboard object, retimed to the right-click position and appended at
		/// the end of the selected animation's children when that child type is allowed.
		/// </summary>
		void KeyFramePaste()
		{
			LcAnKeyFrame newframe = m_state.Clipboard as LcAnKeyFrame;
			if (newframe == null)
				return;

			LcAnAnimation anim = m_state.Selection as LcAnAnimation;
			if (anim == null)
				return;

			LcAnKeyFrame copy = (LcAnKeyFrame)newframe.CreateCopy();
			copy.SetTime(m_context_target_time);

			if (LcOpGroupItem.CanAddType(anim,
				LcOpSavedItem.GetSavedItemType(copy)))
			{
				using (CenterFixer fix = new CenterFixer(copy))
				{
					LcOpState state = Application.MainDocument.State;
					LcAnSavedAnimationsElement.InsertItemCopy(state, anim, anim.Children.Count, copy);
				}
			}

			m_context_click_frame = null;
			m_state.Update();
		}

		void KeyFrameDelete()
		{
			if (m_context_click_frame == null)
				return;

			// The keyframe is deleted by its index in its parent through the document element.
			GroupItem group = m_context_click_frame.Parent;
			if (group == null)
				return;

			int index = group.Children.IndexOf(m_context_click_frame);

			LcOpState state = Application.MainDocument.State;
			bool ok = LcAnSavedAnimationsElement.DeleteItem(state, group, index);

			m_context_click_frame = null;
			m_state.Update();
		}

		/// <summary>
		/// The keyframe is changed by replacing it with an edited copy through the document
		/// element, not by setting the flag on the original.
		/// </summary>
		void KeyFrameToggleInterpolate()
		{
			if (m_context_click_frame == null)
				return;

			LcAnKeyFrame copy = (LcAnKeyFrame)m_context_click_frame.CreateCopy();

			copy.SetInterpolate(!m_context_click_frame.GetInterpolate());		// toggle

			LcOpState state = Application.MainDocument.State;
			LcAnSavedAnimationsElement.ReplaceItemWithCopy(state, 
				m_context_click_frame, copy);

			m_context_click_frame = null;
			m_state.Update();
		}

		void UpdateKeyFrameInterpolate(IBaseCommand command)
		{
			ToggleCommand tcmd = command as ToggleCommand;

			if (m_context_click_frame == null)
			{
				tcmd.Enabled = false;
				tcmd.On = false;
			}
			else
			{
				tcmd.Enabled = true;
				tcmd.On = m_context_click_frame.GetInterpolate();
			}
		}

		/// <summary>
		/// Opens the dialog for the keyframe's type; other types get no dialog.
		/// </summary>
		void EditKeyFrame(LcAnKeyFrame frame)
		{
			if (frame != null)
			{
				LcAnKeyFrame edited = null;				
				KeyFrameDlgBase editdlg = null;

				if (frame is LcAnCameraKeyFrame)
					editdlg = new CameraDlg((LcAnCameraKeyFrame)frame);
				else if (frame is LcAnSelectionKeyFrame)
					editdlg = new TransformDlg((LcAnSelectionKeyFrame)frame);
				else if (frame is LcAnClipKeyFrame)
					editdlg = new ClipPlaneDlg((LcAnClipKeyFrame)frame);

				// Checked before the dialog opens, so if the frame sat at the current time, the
				// time follows it to its edited time.
				bool istimeframe = FloatUtils.Equals(frame.GetTime(),
					m_state.Time, m_state.KeyFrameActiveTollerance());

				if (editdlg != null && editdlg.ShowModal() == NWDialogResult.OK)
				{
					edited = editdlg.BaseFrame;
				}

				if (edited != null)
				{
					using (CenterFixer fix = new CenterFixer(edited))
					{
						LcOpState state = Application.MainDocument.State;
						LcAnSavedAnimationsElement.ReplaceItemWithCopy(state, frame, edited);

						if (istimeframe)
						{
							m_state.Time = edited.GetTime();						
						}
					}
				}

				// The dialog is disposed whether or not it was accepted.
				if (editdlg != null)
					editdlg.Dispose();
			}
		}

		
		void ResetEndBar()
		{
			m_state.ResetSceneLastTime(true);
			m_state.Update();
		}

		/// <summary>
		/// Turning dragging off also resets the end time and clears the stored end time from the
		/// scene through a copy.
		/// </summary>
		void ToggleEndBarMove()
		{
			this.m_state.CanDragEndBar = !m_state.CanDragEndBar;
			if (!m_state.CanDragEndBar)
			{
				ResetEndBar();
				LcAnScene scene = m_state.SelectedScene;

				if (scene != null)
				{
					LcAnScene copy = (LcAnScene)scene.CreateCopy();
					copy.ClearEndTime();

					LcOpState state = Application.MainDocument.State;
					LcAnSavedAnimationsElement.ReplaceItemWithCopy(state, scene, copy);
				}
			}
		}

		/// <summary>
		/// Updates the end bar menu toggle
		/// </summary>
		void UpdateToggleEndBar(IBaseCommand command)
		{
			// Enabled only when a finite scene is selected; checked when the end bar can be
			// dragged.
			ToggleCommand tcmd = command as ToggleCommand;
			tcmd.Enabled = m_has_endbar;
			tcmd.On = HasDragableEndbar();
		}

		void SetBarTime(bool endbar)
		{
			// m_dragstart holds the point where the right button was pressed, which is where the
			// menu was opened.
			double pos = XPixelToTime(m_dragstart.X);
			if (endbar)
			{
				m_state.LastSceneTime = pos;
			}
			else
			{
				m_state.Time = pos;
			}

			m_state.Update();
		}

		bool HasDragableEndbar()
		{
			return m_has_endbar && m_state.CanDragEndBar;
		}

		void Ctrl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MouseMoveHandler(e.Location);
		}

		/// <summary>
		/// Shared by real mouse moves and the auto-scroll timer, which replays the last cursor
		/// point after scrolling.
		/// </summary>
		void MouseMoveHandler(Point e)
		{
			// Check for drag start
			System.Windows.Forms.Cursor cursor = Cursors.Arrow;

			if (m_waiting_dragmode != eMouseMode.eNONE)
			{
				int totaldist = Math.Abs(e.X - m_dragstart.X) + Math.Abs(e.Y - m_dragstart.Y);
				// Crossing the threshold starts the drag, the interactive view mode and the
				// auto-scroll timer together; CancelDrag and LostFocus undo all three.
				if (totaldist >= DRAG_THRESHOLD)
				{
					m_mouse_mode = m_waiting_dragmode;
					m_waiting_dragmode = eMouseMode.eNONE;
					// Start fast mode
					Bridge.StartInteractiveView();
					m_interactive = true;
					m_scroll_timer.Start();
				}
			}

			// Times left of zero clamp to zero.
			double newpos = Math.Max(XPixelToTime(e.X), 0);
			switch (m_mouse_mode) 
			{
				case eMouseMode.eTIME_DRAG: 
					m_state.Time = newpos;
					RedrawNow();
					break;
				case eMouseMode.eENDBAR_DRAG:
					m_state.LastSceneTime = newpos;
					break;
				case eMouseMode.eKEYFRAME_DRAG:
					if (m_keyframe_dragging != null)
					{
						double deltapixels = e.X - m_dragstart.X;
						// Ghost time is the keyframe's time plus the pixel offset from the press;
						// resolution 0.1 and a 30-pixel drag move a frame at 4 to 7.
						double deltatime = deltapixels * m_state.GraphResolution;
						m_keyframe_ghostpos 
							= Math.Max(m_keyframe_dragging.GetTime() + deltatime, 0);	
						
						RedrawNow();
					}
					break;
				case eMouseMode.eNONE:
					// With no drag only the cursor changes; the end bar and keyframes are not
					// offered in time-only mode.
					if (IsOverTimeBar(e))
					{
						cursor = Cursors.Hand;
					}
					else if (!m_time_only_mode) 
					{
						if ((m_state.CanDragEndBar && IsOverEndBar(e)) 
							|| KeyFrameAt(e) != null)
							cursor = Cursors.Hand;
					}
					break;
			}

			System.Windows.Forms.Cursor.Current = cursor;
			m_state.Update();
		}

		void Ctrl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A press during a drag or playback only cancels.
			if (this.m_mouse_mode != eMouseMode.eNONE || m_state.IsPlaying)
			{
				// The form may have lost focus, so this may be our first message
				CancelDrag();
				return;
			}

			// Time-only mode accepts just a left press on the time bar.
			if (m_time_only_mode && (e.Button != MouseButtons.Left || !IsOverTimeBar(e.Location)))
				return;

			m_control.Focus();
			int barheight;
			LcAnAnimationGroup group = AnimationAt(e.Y, out barheight);
			m_dragstart = e.Location;
			// Hit priority is time bar, then end bar, then a keyframe below the header; pressing a
			// keyframe also moves the current time onto it and selects its row.
			if (e.Button == MouseButtons.Left) 
			{
				if (IsOverTimeBar(e.Location))
				{
					m_waiting_dragmode = eMouseMode.eTIME_DRAG;
					m_control.Capture = true;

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
					LcAnKeyFrame selected = KeyFrameAt(e.Location);
					if (selected != null)
					{
						m_control.Capture = true;

						m_waiting_dragmode = eMouseMode.eKEYFRAME_DRAG;
						m_keyframe_dragging = selected;
						
						double selecttime = selected.GetTime();
						m_keyframe_ghostpos = Math.Max(selecttime, 0);
						m_state.Time = selecttime;
					}

					if (group != null)
						m_state.Selection = group;
				}
			}
			else if (e.Button == MouseButtons.Right && e.Y > m_state.GridHeaderSize && !IsOverEndBar(e.Location))
			{
				// A right press selects the row under it, which may be null when no row is there.
				m_state.Selection = group;
			}

			m_state.Update();
		}

		void Ctrl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_control.Capture)
				m_control.Capture = false;

			// The right button opens a menu chosen by area: header, keyframe, end bar or empty
			// graph.
			if (e.Button == MouseButtons.Right)
			{
				if (m_state.IsPlaying)
					return;

				if (!m_time_only_mode)
				{
					if (m_control.ClientRectangle.Contains(e.Location))
					{
						m_context_click_frame = KeyFrameAt(e.Location);
						m_context_target_time = XPixelToTime(e.X);

						IPopupMenu popup = null;

						if (e.Y < m_state.GridHeaderSize)
						{
							popup = EditState.GetMenu("Animator_HeaderMenu");
						}
						else if (m_context_click_frame != null)
						{
							popup = EditState.GetMenu("Animator_GraphKeyFrameMenu");
						}
						else
						{
							if (m_has_endbar && IsOverEndBar(e.Location))
							{
								popup = EditState.GetMenu("Animator_EndBarMenu");
							}
							else
							{
								popup = EditState.GetMenu("Animator_GraphEmptyMenu");
							}
						}

						if (popup != null)
						{
							DefineMenuCommands();
							// The menu opens at the cursor's screen position, not at the client
							// point in e.
							Point mouse = System.Windows.Forms.Cursor.Position;

							popup.ShowPopupMenu(mouse, string.Empty /* parameters */);
						}
					} 
				}
			}
			else
			{
				// Do move
				switch (m_mouse_mode) 
				{
					// In time-only mode a plain click on a keyframe jumps the time to it; a time
					// drag needs no commit because the time was set during the moves.
					case eMouseMode.eNONE:
						if (m_time_only_mode)
						{
							LcAnKeyFrame etframe = KeyFrameAt(e.Location);
							if (etframe != null)
							{
								m_state.Time = etframe.GetTime();
							}
						}
						break;
					case eMouseMode.eKEYFRAME_DRAG:
						DropDraggingFrame();
						break;
					case eMouseMode.eENDBAR_DRAG:
						// The dragged end time is stored in the scene by replacing it with a copy
						// carrying the new end time.
						LcAnScene scene = m_state.SelectedScene;
						if (scene != null)
						{
							LcAnScene copy = (LcAnScene)scene.CreateCopy();
							copy.SetEndTime(m_state.LastSceneTime);

							LcOpState state = Application.MainDocument.State;
							LcAnSavedAnimationsElement.ReplaceItemWithCopy(state, 
								scene, copy);

						}
						break;
				}
			}

			CancelDrag();
			m_state.Update();
		}

		void Ctrl_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any positive wheel delta zooms by a factor of 2, any other by 0.5.
			if (e.Delta > 0)
			{
				m_state.ZoomBy(2);
			}
			else
			{
				m_state.ZoomBy(0.5);
			}

			m_state.Update();
		}

		/// <summary>
		/// Same reset as CancelDrag but leaves m_context_click_frame set, so menu commands run
		/// after focus moves still have their target.
		/// </summary>
		void Ctrl_LostFocus(object sender, EventArgs e)
		{
			m_scroll_timer.Stop();
			m_drag_lasttime = 0;
			m_mouse_mode = eMouseMode.eNONE;
			m_waiting_dragmode = eMouseMode.eNONE;
			m_keyframe_dragging = null;
			m_control.Invalidate();
			System.Windows.Forms.Cursor.Current = Cursors.Arrow;

			if (m_interactive)
			{
				Bridge.EndInteractiveView();
				m_interactive = false;
			}

			m_state.Update();
		}

		void CancelDrag()
		{
			m_scroll_timer.Stop();
			m_drag_lasttime = 0;
			m_mouse_mode = eMouseMode.eNONE;
			m_waiting_dragmode = eMouseMode.eNONE;
			m_keyframe_dragging = null;
			m_control.Invalidate();
			m_context_click_frame = null;
			System.Windows.Forms.Cursor.Current = Cursors.Arrow;

			if (m_interactive)
			{
				Bridge.EndInteractiveView();
				m_interactive = false;
			}

			m_state.Update();
		}


		/// <summary>
		/// A move is made by setting a copy at the new time, then deleting the frame still found at
		/// the old time.
		/// </summary>
		void DropDraggingFrame()
		{
			if (m_mouse_mode == eMouseMode.eKEYFRAME_DRAG && m_keyframe_dragging != null)
			{
				double aftertime = m_keyframe_ghostpos;

				using (AnimEditLock editlock = new AnimEditLock())
				{
					double beforetime		= m_keyframe_dragging.GetTime();
					SavedItemPathInt path	= new SavedItemPathInt();
					// The parent path is recorded first so the animation can be found again after
					// SetKeyFrame changes the document.
					LcOpSavedItem.MakePath(m_keyframe_dragging.Parent, path);

					LcAnKeyFrame passcopy	= (LcAnKeyFrame)m_keyframe_dragging.CreateCopy();
					passcopy.SetTime(aftertime);

					if (m_state.SetKeyFrame(passcopy, editlock, true, m_keyframe_dragging))
					{
						// update path
						LcOwDocument doc		= Application.MainDocument.State;
						LcAnSavedAnimationsElement anele	
							= LcAnSavedAnimationsElement.Get(doc);
				
						LcAnAnimation anim		= anele.Get(path) as LcAnAnimation;

						// indexing may have changed
						LcAnKeyFrame newcreated	= anim.KeyFrameAt(beforetime, m_state.KeyFrameActiveTollerance());
						LcAnSavedAnimationsElement.DeleteItem(doc, anim, 
							anim.Children.IndexOf(newcreated));

						m_state.Time			= aftertime;
					}
				}
			}

			// Runs in every case, so a drop always ends the drag.
			CancelDrag();
		}

		void Ctrl_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && !m_time_only_mode)
			{
				LcAnKeyFrame keyframe = KeyFrameAt(e.Location);
				EditKeyFrame(keyframe);
				m_state.Update();
			}
		}

		/// <summary>
		/// Only animation rows can hold keyframes; collection rows return null.
		/// </summary>
		LcAnKeyFrame KeyFrameAt(Point point)
		{	
			int barheight;
			LcAnAnimation group = AnimationAt(point.Y, out barheight) as LcAnAnimation;

			if (group == null)
			{
				return null;
			}
			
			return KeyFrameAtX(point.X, barheight, group);
		}

		// get the anim at y and the bar height at which it resides			
		LcAnAnimationGroup AnimationAt(int yat, out int barheight)
		{
			// Sums row heights from below the header; a point in the header or below the last row
			// returns null, and barheight then holds the last height examined.
			m_rows.Reset();
			int y							= m_state.GridHeaderSize;
			barheight						= 0;
			LcAnAnimation group						= null;

			while (m_rows.MoveNext() && group == null)
			{
				barheight					= m_rows.Height;
				int y2						= yat - y;

				if (y2 >= 0 && y2 < barheight) 
					return m_rows.Item;
									
				y							+= barheight;
			}

			return null;
		}

		/// <summary>
		/// A keyframe hits when its pixel is less than half the bar height from x. Frames are
		/// ordered, so the search stops once the error grows: with half size 10 and frames at 95,
		/// 102 and 110, a click at 104 gives errors 9, 2, then 6, which stops it and returns 102;
		/// on equal errors the first wins.
		/// </summary>
		LcAnKeyFrame KeyFrameAtX(int x, int barheight, LcAnAnimation anim)
		{
			LcAnKeyFrameVec vec		= new LcAnKeyFrameVec();
			anim.GetOrderedKeyFrames(vec);
			int keyframecount			= vec.Size();
			int halfsize				= barheight/2;
			int leasterr				= int.MaxValue;
			LcAnKeyFrame leastframe			= null;

			// sequential find to minimise pixel error				
			for (int i = 0; i != keyframecount; i++)
			{
				LcAnKeyFrame frame		= vec.ItemAt(i);
				double time			= frame.GetTime();
				int xpos			= TimeToXPixel(time);
				int dltax			= Math.Abs(xpos - x);
				if (dltax < halfsize)
				{
					if (dltax >= leasterr)
					{
						// once we are going backwards in
						// pixel error, we can stop... since the
						// next iteration can only be as bad
						break;
					}
					leasterr		= dltax;
					leastframe		= frame;
				}
			}

			return leastframe;
		}

		bool IsOverTimeBar(Point e)
		{
			return IsOverBar(e, m_state.Time);
		}

		bool IsOverEndBar(Point e)
		{
			// The end bar is hit only when not playing, present and at a positive time.
			return !m_state.IsPlaying && m_has_endbar && m_state.LastSceneTime > 0 
				&& IsOverBar(e, m_state.LastSceneTime);
		}

		bool IsOverBar(System.Drawing.Point e, double bartime)
		{
			if (!m_state.HasTime)
			{
				return false;
			}

			int pos = TimeToXPixel(bartime);
			int mousepos = e.X;
			int diff = (mousepos - pos);
			// Math.Abs throws on int.MinValue, so that difference counts as a miss.
			if (diff == int.MinValue)
			{
				return false;
			}
			int abs_diff = Math.Abs(diff);

			int triangle_hheight = m_state.GridHeaderSize / 2;

			// Below the triangle the bar hits within two pixels; inside it the allowed distance is
			// the height above the triangle's tip, so with a 24-pixel header a point at y 4 hits
			// within 8 pixels.
			if (e.Y > triangle_hheight)
			{
				return (abs_diff < 3);
			}
			else 
			{
				int pix_height = (triangle_hheight - e.Y);
				return pix_height > 0 && abs_diff < pix_height;
			}
		}		

		/// <summary>
		/// Each tick scrolls by how far the cursor is outside the control horizontally; at
		/// resolution 0.5, 20 pixels past the right edge scroll by 10.
		/// </summary>
		void m_scroll_timer_Tick(object sender, EventArgs e)
		{
			Point where = System.Windows.Forms.Cursor.Position;
			int x = where.X;

			Rectangle rc = this.Control.ClientRectangle;
			Rectangle rcclient = this.Control.RectangleToScreen(rc);
			
			int delta = 0;
			if (x < rcclient.X)
			{
				delta = x - rcclient.X;
			}
			else if (x > rcclient.Right)
			{
				delta = x - rcclient.Right;
			}

			if (delta == 0)
				return;
			double deltatime = delta * m_state.GraphResolution;
			m_scroll_pos += deltatime;
			// Moving the drag start the other way keeps the offset from the press correct after
			// the view shifts.
			m_dragstart.X = m_dragstart.X - delta;
			// Stretches the scrollbar range so the scrolled-to area stays reachable.
			m_drag_lasttime = m_scroll_pos + XPixelToTime(rc.Width);

			FixBarExtents();
			// The move is replayed at the current cursor so the dragged item follows the new
			// scroll position. The screen point is converted to client coordinates first.
			MouseMoveHandler(m_control.PointToClient(where));
		}

		#endregion
	}
}
