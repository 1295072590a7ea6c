/*
 * A WPF control that shows six section-plane rows, each with a checkbox, an alignment combo, a
 * highlight rectangle, a label and a reselect button, and keeps them in step with the clip plane
 * set from SectionBarCommands. Global option and current viewpoint changes mark the view out of
 * sync, and the redraw happens at once if the control is visible or later when it becomes visible.
 * User edits go back out as SectionBarCommands calls made under a shared Lockable, so control
 * writes made during a redraw do not send commands again. Each row control's Tag holds its row
 * index, and a combo's selected index maps to an alignment through m_alignments.
 */
using System;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.InteropHelper;
using Autodesk.Pelvotor.Gui.Utilities;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Shapes;
using Application = Autodesk.Pelvotor.Api.Application;
using CommandManager = Autodesk.Pelvotor.Gui.Command.CommandManager;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
	public partial class SectionPlaneSettingsControl : UserControl
	{
		#region Declarations

		/// <summary>
		/// Built in the constructor by passing _GetBitmapImage to MemoUtility.Memoize, so it must
		/// not be called before the constructor has set it.
		/// </summary>
		Func<string, int, BitmapImage> GetBitmapImage;

		/// <summary>
		/// Each array has six entries indexed by row, and each entry's Tag is set to that same
		/// index.
		/// </summary>
		private ComboBox[] m_combos = new ComboBox[6];
		private CheckBox[] m_checkboxes = new CheckBox[6];
		private Rectangle[] m_rectangles = new Rectangle[6];
		private Label[] m_labels = new Label[6];
		private Button[] m_reselect_buttons = new Button[6];
		/// <summary>
		/// Held while the GUI is written or a command is sent; handlers that see it locked return
		/// at once, so changes made by code are not echoed back as commands.
		/// </summary>
		private readonly Lockable m_gui_lock = new Lockable();
		/// <summary>
		/// Runs parallel to the combo items: position i gives the alignment for item i, and the
		/// separator slots hold None.
		/// </summary>
		private ClipPlaneAlignment[] m_alignments;

		private ClipPlaneAlignment[] m_reselectable_alignments_list;
		private ClipPlaneAlignment[] m_pickable_alignments;

		/// <summary>
		/// Forces the first sync to redraw even when the snapshot already matches the current set.
		/// </summary>
		private bool m_first_refresh = true;
		private bool m_out_of_sync;
		/// <summary>
		/// Snapshot of the last synced clip plane set, used by SyncGUIToState to skip redraws when
		/// nothing changed.
		/// </summary>
		private ClipPlaneSet m_prev_value = new ClipPlaneSet();
		private Style m_current_plane_style;
		private Style m_non_current_plane_style;
		private Style m_textblock_style;
		private Style m_enabled_style;
		private Style m_disabled_style;
		/// <summary>
		/// True only between BeginPick and EndPick, while cmbo_SelectionChanged reverts any user
		/// selection.
		/// </summary>
		private bool m_picking;
		private bool m_combo_first_layout;
		private bool m_canceling_selection;
		#endregion Declarations

		#region Initialization
		public SectionPlaneSettingsControl()
		{
			// InitializeComponent can raise Checked and selection events, and holding the lock
			// makes those handlers return without sending commands.
			using (new ChangeLock(m_gui_lock))
			{
				InitializeComponent();
				GetBitmapImage = MemoUtility.Memoize<string, int, BitmapImage>(_GetBitmapImage);

				MainDocumentInteropExtensions.GlobalOptionsChanged += OnGlobalOptionsChanged;
				Application.MainDocument.CurrentViewpoint.Changed += OnCurrentViewpointChanged;

				m_combos[0] = cmboP1;
				m_combos[1] = cmboP2;
				m_combos[2] = cmboP3;
				m_combos[3] = cmboP4;
				m_combos[4] = cmboP5;
				m_combos[5] = cmboP6;

				m_checkboxes[0] = chkP1;
				m_checkboxes[1] = chkP2;
				m_checkboxes[2] = chkP3;
				m_checkboxes[3] = chkP4;
				m_checkboxes[4] = chkP5;
				m_checkboxes[5] = chkP6;

				m_rectangles[0] = rectangle1;
				m_rectangles[1] = rectangle2;
				m_rectangles[2] = rectangle3;
				m_rectangles[3] = rectangle4;
				m_rectangles[4] = rectangle5;
				m_rectangles[5] = rectangle6;

				m_labels[0] = lblP1;
				m_labels[1] = lblP2;
				m_labels[2] = lblP3;
				m_labels[3] = lblP4;
				m_labels[4] = lblP5;
				m_labels[5] = lblP6;

				m_reselect_buttons[0] = reselect1;
				m_reselect_buttons[1] = reselect2;
				m_reselect_buttons[2] = reselect3;
				m_reselect_buttons[3] = reselect4;
				m_reselect_buttons[4] = reselect5;
				m_reselect_buttons[5] = reselect6;

				// Tags refer to the index into the checkbox list, used in a bunch of places
				for (int i = 0; i < m_checkboxes.Length; ++i)
					m_checkboxes[i].Tag = i;
				for (int i = 0; i < m_rectangles.Length; ++i)
					m_rectangles[i].Tag = i;
				for (int i = 0; i < m_labels.Length; ++i)
					m_labels[i].Tag = i;
				for (int i = 0; i < m_reselect_buttons.Length; ++i)
					m_reselect_buttons[i].Tag = i;


				// FindResource throws if a key is missing, so these styles must be reachable from
				// the rectangle's resources.
				m_current_plane_style = (Style)m_rectangles[0].FindResource("current_plane");
				m_non_current_plane_style = (Style)m_rectangles[0].FindResource("non_current_plane");
				m_textblock_style = (Style)m_rectangles[0].FindResource("in_combo_textblock");
				m_enabled_style = (Style)m_rectangles[0].FindResource("enabled_image_button");
				m_disabled_style = (Style)m_rectangles[0].FindResource("disabled_image_button");

				// The texts line up with m_alignments below: Top to Right at 0–5, separators at 6
				// and 8, View at 7, Surface at 9 and Line at 10.
				string[] item_texts =
				{
				CommandManager.RemoveAccelerator( Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_TOP")),
				CommandManager.RemoveAccelerator(Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_BOTTOM")),
				CommandManager.RemoveAccelerator(Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_FRONT")),
				CommandManager.RemoveAccelerator(Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_BACK")),
				CommandManager.RemoveAccelerator(Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_LEFT")),
				CommandManager.RemoveAccelerator(Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_RIGHT")),
				"-",
				CommandManager.RemoveAccelerator(Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_ALIGN")),
				"-",
				CommandManager.RemoveAccelerator(Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_FROMPLANE")),
				CommandManager.RemoveAccelerator(Application.Resources.GetStringSafe("RoamerGUI_OM_SECTION_FROMLINE")),
			};

				// For example, selected index 7 gives View and index 9 gives Surface, while the
				// separators at 6 and 8 give None.
				m_alignments = new[] {
									ClipPlaneAlignment.Top,
									ClipPlaneAlignment.Bottom,
									ClipPlaneAlignment.Front,
									ClipPlaneAlignment.Back,
									ClipPlaneAlignment.Left,
									ClipPlaneAlignment.Right,
									ClipPlaneAlignment.None,
									ClipPlaneAlignment.View,
									ClipPlaneAlignment.None,
									ClipPlaneAlignment.Surface,
									ClipPlaneAlignment.Line,
								};

				// A row's reselect button is enabled only when its alignment is one of these.
				m_reselectable_alignments_list = new[]
												 {
												 ClipPlaneAlignment.Line,
												 ClipPlaneAlignment.Surface,
												 ClipPlaneAlignment.View
											 };
				// Choosing one of these alignments wraps AlignPlane in BeginPick and EndPick.
				m_pickable_alignments = new[]
										{
										ClipPlaneAlignment.Surface,
										ClipPlaneAlignment.Line,
									};

				m_combo_first_layout = true;

				string lightbulb;
				// FindDataFile returns the resolved path through the out parameter, and that path
				// and the width of 16 form the cache key.
				LcUResource.FindDataFile("images", "lightbulb_on.png", out lightbulb);
				bulb.Source = GetBitmapImage.Invoke(lightbulb, 16);

				lightbulb = "";
				// The same variable is reused for the reapply icon, and each button's Content must
				// be an Image or the cast below throws.
				LcUResource.FindDataFile("images", "reapply.ico", out lightbulb);
				foreach (Button reselect_button in m_reselect_buttons)
				{
					Image image = (Image)reselect_button.Content;
					image.Source = GetBitmapImage.Invoke(lightbulb, 16);
				}
			}
		}
		/// <summary>
		/// Loads the image between BeginInit and EndInit, decoding it to the given pixel width; the
		/// path must be absolute for the Uri constructor.
		/// </summary>
		private BitmapImage _GetBitmapImage(string abs_path, int width)
		{
			BitmapImage ret = new BitmapImage();
			ret.BeginInit();
			ret.UriSource = new Uri(abs_path);
			ret.DecodePixelWidth = width;
			ret.EndInit();

			return ret;
		}

		/// <summary>
		/// A null image still adds an empty 16×16 Image, so text stays aligned with rows that have
		/// icons.
		/// </summary>
		private StackPanel CreateComboItemStackPanel(string text, string image)
		{
			StackPanel panel = new StackPanel();
			panel.Orientation = Orientation.Horizontal;
			Image icon = new Image();
			if (image != null)
			{
				icon.Source = GetBitmapImage.Invoke(image, 16);
				panel.Children.Add(icon);
			}
			else
			{
				icon.Height = icon.Width = 16d;
				panel.Children.Add(icon);
			}
			TextBlock item_text = new TextBlock();
			item_text.Text = text;
			item_text.Style = m_textblock_style;
			panel.Children.Add(item_text);
			// stackpanel_Click reads the panel's Tag as an index into m_alignments, so the Tag
			// must be set before the panel can be clicked.
			panel.MouseUp += stackpanel_Click;
			return panel;
		}


		private void OnGlobalOptionsChanged(object sender, EventArgs e)
		{
			Notify();
		}

		private void OnCurrentViewpointChanged(object sender, EventArgs e)
		{
			Notify();
		}

		/// <summary>
		/// Marks the view dirty; while hidden, the redraw is deferred until
		/// UserControl_IsVisibleChanged calls SyncGUIToState.
		/// </summary>
		private void Notify()
		{
			m_out_of_sync = true;
			if (IsVisible)
				SyncGUIToState();
		}
		#endregion

		#region GUI synchronization
		/// <summary>
		/// Returns at once when clean, and after the first refresh also clears the flag without
		/// redrawing when the set value-equals the snapshot.
		/// </summary>
		private void SyncGUIToState()
		{
			if (!m_out_of_sync)
				return;
			if (!m_first_refresh && m_prev_value.ValueEquals(SectionBarCommands.GetClipPlaneSet()))
			{
				m_out_of_sync = false;
				return;
			}
			ForceSyncGUIToState();
		}
		private void ForceSyncGUIToState()
		{
			LcOaPartition partition = SectionBarCommands.GetPartition();
			ClipPlaneSet value = SectionBarCommands.GetClipPlaneSet();
			// The control is disabled when there is no partition or set, when the set is disabled,
			// or when it is in Box mode.
			IsEnabled = partition != null && value != null && value.Enabled && value.Mode != ClipPlaneSetMode.Box;

			// The snapshot is updated before the lock check, so even a refresh caused by this
			// control's own command records the new state.
			if (value != null)
				m_prev_value.CopyFrom(value);
			else
				m_prev_value = new ClipPlaneSet();

			// When the lock is held, it returns before the controls are rewritten and before
			// m_out_of_sync is cleared.
			if (m_gui_lock.IsLocked()) return;

			using (new ChangeLock(m_gui_lock))
			{
				// Every rectangle is reset first so that only the current plane keeps the
				// highlight.
				for (int loop = 0; loop < m_rectangles.Length; ++loop)
					m_rectangles[loop].Style = m_non_current_plane_style;

				if (IsEnabled)
				{
					int cur_plane_idx = value.CurrentPlaneIndex;
					// CurrentPlaneIndex indexes the six-element array directly, so it must be in
					// 0–5.
					m_rectangles[cur_plane_idx].Style = m_current_plane_style;
					LinkSectionPlanes.IsChecked = value.Linked;
					// The loop is bounded by both the six rows and the set's size, so a smaller
					// set leaves the extra rows untouched.
					for (int loop = 0; loop < m_combos.Length && loop < value.Size(); ++loop)
					{
						ClipPlane plane = value.Get(loop);
						bool enabled = plane.Enabled;
						m_checkboxes[loop].IsChecked = enabled;

						ClipPlaneAlignment alignment = plane.Alignment;
						// A None alignment leaves the combo's selection as it was; otherwise the
						// first item that is a SectionPlaneNameImageSet whose m_alignments entry
						// matches is selected.
						if (alignment != ClipPlaneAlignment.None)
						{
							for (int i = 0; i < m_combos[loop].Items.Count; ++i)
							{
								SectionPlaneNameImageSet item = m_combos[loop].Items[i] as SectionPlaneNameImageSet;
								if (item != null)
								{
									if (m_alignments[i] == alignment)
									{
										m_combos[loop].SelectedIndex = i;
										break;
									}
								}
							}
						}
						EnableReselect(loop, alignment);
					}
				}
			}
			m_out_of_sync = false;
			m_first_refresh = false;
		}

		/// <summary>
		/// Skipped while locked, which is how checkbox events raised during a redraw are ignored.
		/// </summary>
		private void Enable(int idx, bool enabled)
		{
			if (m_gui_lock.IsLocked()) return;
			using (new ChangeLock(m_gui_lock))
				SectionBarCommands.Instance.SetSectionEnable(idx, enabled);
		}
		#endregion


		#region GUI event handlers
		// Callback: enable section plane(n)
		private void chk_Checked(object sender, RoutedEventArgs e)
		{
			CheckBox checkbox = (CheckBox)sender;
			Enable((int)checkbox.Tag, true);
		}
		// Callback: disable section plane(n)
		private void chk_Unchecked(object sender, RoutedEventArgs e)
		{
			CheckBox checkbox = (CheckBox)sender;
			Enable((int)checkbox.Tag, false);
		}

		private void LinkSectionPlanes_Checked(object sender, RoutedEventArgs e)
		{
			if (m_gui_lock.IsLocked()) return;
			using (new ChangeLock(m_gui_lock))
				SectionBarCommands.Instance.LinkSectionPlanes(LinkSectionPlanes.IsChecked.Value);
		}

		// To prevent tabbing into widgets while picking
		void SetTabStops(bool enabled)
		{
			LinkSectionPlanes.IsTabStop = enabled;
			foreach (ComboBox combo in m_combos)
				combo.IsTabStop = enabled;
			foreach (CheckBox checkbox in m_checkboxes)
				checkbox.IsTabStop = enabled;
			foreach (Button button in m_reselect_buttons)
				button.IsTabStop = enabled;
		}
		void BeginPick()
		{
			m_picking = true;
			SetTabStops(false);
		}
		void EndPick()
		{
			SetTabStops(true);
			m_picking = false;
		}

		/// <summary>
		/// Called from KeyUp, DropDownClosed, reselect clicks and item clicks, so the current
		/// alignment can be applied again even when the selection did not change.
		/// </summary>
		private void cmbo_SelectionChange(ComboBox combo)
		{
			if (m_gui_lock.IsLocked()) return;
			if (combo.SelectedIndex == -1)
				// the caller is an artifact of changing the items in the combo
				return;
			ClipPlaneAlignment alignment = m_alignments[combo.SelectedIndex];
			// Parses the Tag's string form, so this works whether the Tag holds an int or a
			// numeric string.
			int idx = int.Parse(combo.Tag.ToString());
			using (new ChangeLock(m_gui_lock))
			{
				// While a pick runs, tab stops are off and cmbo_SelectionChanged reverts stray
				// selections.
				if (IsPickable(alignment)) BeginPick();
				SectionBarCommands.Instance.AlignPlane(idx, alignment);
				if (IsPickable(alignment)) EndPick();
			}
			// After Surface or Line the whole control is redrawn from the resulting set; other
			// alignments only update this row's reselect button.
			if ((alignment == ClipPlaneAlignment.Surface) || (alignment == ClipPlaneAlignment.Line))
			{
				ForceSyncGUIToState();
				return;
			}
			EnableReselect(idx, alignment);
		}

		// Triggered by change to plane alignment combobox, so that reselect button conditionally enabled
		private void EnableReselect(int row, ClipPlaneAlignment align)
		{
			Button button = m_reselect_buttons[row];
			button.IsEnabled = IsReselectable(align);
		}
		#endregion

		#region originally from collydescope


		private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			SyncGUIToState();
		}

		/// <summary>
		/// Compares by value against the three reselectable alignments; IsPickable below does the
		/// same with the two pickable ones.
		/// </summary>
		bool IsReselectable(ClipPlaneAlignment alignment)
		{
			return m_reselectable_alignments_list.Any(a_x => a_x == alignment);
		}

		bool IsPickable(ClipPlaneAlignment alignment)
		{
			return m_pickable_alignments.Any(a_x => a_x == alignment);
		}

		/// <summary>
		/// Redraws only when SetCurrentPlane reports success.
		/// </summary>
		void ClickRow(int row)
		{
			if (SectionBarCommands.Instance.SetCurrentPlane(row))
				ForceSyncGUIToState();
		}
		private void rectangle_MouseUp(object sender, MouseButtonEventArgs e)
		{
			Rectangle rect = (Rectangle)sender;
			ClickRow((int)rect.Tag);
		}

		private void label_MouseUp(object sender, MouseButtonEventArgs e)
		{
			Label label = (Label)sender;
			ClickRow((int)label.Tag);
		}

		private void reselect_Click(object sender, RoutedEventArgs e)
		{
			Button button = (Button)sender;
			cmbo_SelectionChange(m_combos[(int)button.Tag]);
		}

		private void FixComboWidth(ref bool layout_first, ComboBox combo)
		{
		}

		private void cmbo_LayoutUpdated(object sender, EventArgs e)
		{
			if (m_combos[0] != null)
				FixComboWidth(ref m_combo_first_layout, m_combos[0]);
		}

		/// <summary>
		/// The panel's parent must be a ComboBox that has a selection, since a SelectedIndex of -1
		/// would index outside m_alignments.
		/// </summary>
		public void stackpanel_Click(object sender, EventArgs e)
		{
			StackPanel panel = (StackPanel)sender;
			ComboBox combo = (ComboBox)panel.Parent;
			ClipPlaneAlignment alignment = m_alignments[(int)panel.Tag];
			// Reapply only when the clicked item is the current, reselectable selection
			if (((m_alignments[combo.SelectedIndex] == alignment) && IsReselectable(alignment)))
			{
				cmbo_SelectionChange(combo);
			}
		}
		// Workaround for grey scale image for disabled Button Content
		private void reselect_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Swaps the Image style to match the button's enabled state.
			Button button = (Button)sender;

			Image image = (Image)button.Content;
			if (button.IsEnabled)
				image.Style = m_enabled_style;
			else
				image.Style = m_disabled_style;
		}
		#endregion

		/// <summary>
		/// Any key release in a combo applies its current selection again through
		/// cmbo_SelectionChange.
		/// </summary>
		private void cmbo_KeyUp(object sender, KeyEventArgs e)
		{
			cmbo_SelectionChange((ComboBox)sender);
		}

		private void cmbo_DropDownClosed(object sender, EventArgs e)
		{
			cmbo_SelectionChange((ComboBox)sender);
		}

		private void cmbo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Guard against an endless loop by ignoring the event while cancelling the previous one
			if (m_canceling_selection)
				return;
			// Setting SelectedItem back to the removed item raises this event again, which the
			// flag above turns into an early return.
			if (m_picking)
			{
				m_canceling_selection = true;
				ComboBox combo = (ComboBox)sender;
				if (e.RemovedItems.Count > 0)
					combo.SelectedItem = e.RemovedItems[0];
				m_canceling_selection = false;
			}
		}
	}
}
