/*
 * Builds and drives the animator pane: a toolbar, a split area with the scene grid and its buttons
 * on the left and the timeline graph on the right, and a status bar that holds an edit bar chosen
 * by the current edit mode. One EditState object is shared by every part; the pane registers as
 * its watcher and as a play target, and on each idle pass recomputes which controls are enabled.
 * Commands from the main command layout (scene combo, time bar, time slider, record and transport)
 * are bound once that layout has loaded. From then on their controls write time and selection into
 * EditState, or in viewpoint mode into the saved-view player, with guard flags that stop a
 * control's programmatic update from echoing back as a user edit. The same source also holds the
 * key frame dialogs, the AnimatorGrid that shows animation groups as rows with check-box columns,
 * and the combo type used by the scene dropdown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Utilities;
using PelvoTor.Gui.Events;
using System.Text;
using PelvoTor.clr;
using pelvotor.animator.plugin;

namespace PelvoTor.Animator
{
	public class AnimatorPane : Gui.Logic.LogComposite, IEditWatcher, IPlayTarget
	{
		/// <summary>
		/// The prefix goes into a static field, so CommandPrefix and AnimatorString use whatever
		/// the most recently constructed pane supplied.
		/// </summary>
		public AnimatorPane(string plugin_prefix)
		{
			Name = "AnimatorPane";
            m_commandPrefix = plugin_prefix;

			m_state = new EditState();
			// IEditWatcher.Update acts on edit mode, selection, time, zoom and file changes;
			// gizmo-edit and document-modify notifications only reach its final edit-bar refresh.
			m_state.Watchers.Add(this, EditState.eFlag.eEDIT_MODE | EditState.eFlag.eSELECTION | EditState.eFlag.eTIME_POS | EditState.eFlag.eZOOM | EditState.eFlag.eGIZMO_EDIT | EditState.eFlag.eDOCUMENT_MODIFY | EditState.eFlag.eFILE);

			m_savedview_watcher = new SavedViewAnimWatcher(this);
			LcAnSavedViewPlayer.Instance().RegisterNotify(m_savedview_watcher);

			// The player drives two targets: the state itself and this pane, whose PlayTo pushes
			// each played time into the time bar and slider.
			m_player = new Player(m_state);
			m_player.Targets.Add(m_state);
			m_player.Targets.Add(this);

			// The gizmo is hooked up as the handler for the translate, rotate and scale gizmo
			// types.
			m_gizmo = new AnimGizmo(m_state, OdViewDll.Bridge.GetRoamerState());
			OdViewDll.ObjManipUpdate.Init(m_gizmo, LcOpKernelTool.GizmoType.kTransformGizmo, LcOpKernelTool.GizmoType.kRotateGizmo, LcOpKernelTool.GizmoType.kScaleGizmo);

            Gui.Interface.IControlLayout allcontrols = Layout.AddGridPanel();
			allcontrols.LayoutProperties.Dock = DockPosition.eCENTRE;

			Gui.Interface.IControlLayout toolbar_layout = allcontrols.AddFlowPanel(LayoutDirection.eHORIZONTAL, true);
			toolbar_layout.CellProperties = new CellProperties(0, 0, NWDirection.eNORTH);

			m_toolbar = new AnimatorToolbar(m_state, m_player);
			AddControl(m_toolbar);
			toolbar_layout.AddControl(m_toolbar);

			Gui.Interface.ISplitLayout split_layout = allcontrols.AddSplitPanel(NWOrientation.eHORIZONTAL, PelvoTor.Gui.Interface.SplitPane.eFIRST, false);
			split_layout.CellProperties = new CellProperties(0, 1, NWDirection.eWEST);

            Gui.Interface.IControlLayout left_scrollpane = split_layout.Pane1.AddScrollPanel();
            left_scrollpane.LayoutProperties.Dock = DockPosition.eCENTRE;

			m_anim_grid = new AnimatorGrid(m_state);
			AddControl(m_anim_grid);
			left_scrollpane.AddControl(m_anim_grid).LayoutProperties.Dock = DockPosition.eCENTRE;

			// The button images are loaded once and kept in a static array shared by every pane;
			// indices 0 to 5 follow the order of s_imagefiles, which the AddButton calls below
			// rely on.
			if (s_images == null)
			{
				s_images = Gui.Utilities.ImageUtils.LoadImages(s_imagefiles);
				// Pixels of pure blue in the images become transparent.
				Gui.Utilities.ImageUtils.MakeTransparent(ref s_images, Color.Blue);
			}
			Gui.Logic.LogContainer left_panel = new Gui.Logic.LogContainer();
            left_panel.InternalSpacing = false;
			AddControl(left_panel);

			Gui.Interface.IControlLayout left_panel_buttons = left_panel.Layout.AddFlowPanel(LayoutDirection.eHORIZONTAL, true);
			left_panel_buttons.LayoutProperties.Dock = DockPosition.eCENTRE;

			Gui.Interface.IControlLayoutItem left_panel_button_panel_layout = left_scrollpane.AddControl(left_panel);
			left_panel_button_panel_layout.LayoutProperties.Dock = DockPosition.eSOUTH;

			AddButton(left_panel, left_panel_buttons, s_images[0], delegate(object a, EventArgs b) { m_state.Add(); }, out m_grid_add);
			AddButton(left_panel, left_panel_buttons, s_images[1], delegate(object a, EventArgs b) { m_state.Delete(m_state.Selection); }, out m_grid_remove);
			// Moving up passes -1 and moving down passes 2: for a selection at index 1 these give
			// target positions 0 and 3, and MoveList accepts targets up to the child count.
			AddButton(left_panel, left_panel_buttons, s_images[2], delegate(object a, EventArgs b) { m_anim_grid.MoveList(-1); }, out m_grid_up);
			AddButton(left_panel, left_panel_buttons, s_images[3], delegate(object a, EventArgs b) { m_anim_grid.MoveList(2); }, out m_grid_down);
			// Zoom in halves and zoom out doubles through ZoomBy; the resulting zoom text is
			// refreshed when the state reports a zoom change.
			AddButton(left_panel, left_panel_buttons, s_images[4], delegate(object a, EventArgs b) { m_state.ZoomBy(0.5); }, out m_grid_zoomin);
			AddButton(left_panel, left_panel_buttons, s_images[5], delegate(object a, EventArgs b) { m_state.ZoomBy(2.0); }, out m_grid_zoomout);

			Gui.Logic.LogLabel zoom_label = new Gui.Logic.LogLabel();
			zoom_label.Text = Gui.NWString.GetResString("Animator_ZoomEntry");
			left_panel.AddControl(zoom_label);
			left_panel_buttons.AddControl(zoom_label);

			left_panel.AddControl(m_zoom_edit);
			left_panel_buttons.AddControl(m_zoom_edit);
			// Typed zoom text is applied when the box loses focus or when Enter is released, not
			// on every keystroke.
			m_zoom_edit.FocusChanged += delegate(object a, EventArgs b) { if (!m_zoom_edit.HasFocus()) ZoomEdited(); };
			m_zoom_edit.KeyUp += delegate(object sender, Gui.Events.NWKeyArgs e) { if (e.Key == Keys.Enter) ZoomEdited(); };

			m_anims_graph = new AnimatorGraph(m_state, m_player, m_anim_grid.RowIterator);
			AddControl(m_anims_graph);
			// The graph draws its rows through the grid's row iterator, so it is repainted
			// whenever the grid scrolls to keep the two sides lined up.
			m_anim_grid.Scrolled += delegate(object a, EventArgs b) { m_anims_graph.Invalidate(); };

			split_layout.Pane2.AddControl(m_anims_graph).LayoutProperties.Dock = DockPosition.eCENTRE;

			m_status_bar = new Gui.Logic.LogContainer();
			AddControl(m_status_bar);

			Gui.Interface.IControlLayoutItem status_layout = Layout.AddControl(m_status_bar);
			status_layout.LayoutProperties.Dock = DockPosition.eSOUTH;
			// The status bar starts hidden; the first idle pass reconciles it with
			// EditState.StatusBarHidden.
			m_status_bar.Hidden = true;

			// IdleUpdate runs each time the message loop goes idle, which keeps enabled states and
			// the edit bar current without explicit notifications.
			Application.Idle += delegate(object a, EventArgs b) { IdleUpdate(); };

            // When the plugin terminates, edit mode is cleared and the gizmo and state are
            // disposed.
            AnimatorPlugin.TerminateEvent += AnimatorPane_HandleDestroyed;

            m_highlight_watcher = new SimulationWatcher(this);

			m_anim_grid.ToolTip = Gui.NWString.GetResString("Animator_SceneGraphTip");
			m_anims_graph.ToolTip = Gui.NWString.GetResString("Animator_GraphTip");
			m_grid_add.ToolTip = Gui.NWString.GetResString("Animator_AddScene");
			m_grid_remove.ToolTip = Gui.NWString.GetResString("Animator_DeleteScene");
			m_grid_up.ToolTip = Gui.NWString.GetResString("Animator_MoveUp");
			m_grid_down.ToolTip = Gui.NWString.GetResString("Animator_MoveDown");
			m_grid_zoomin.ToolTip = Gui.NWString.GetResString("Animator_ZoomIn");
			m_grid_zoomout.ToolTip = Gui.NWString.GetResString("Animator_ZoomOut");

            // The animator commands may not exist when the pane is built, so binding is deferred
            // until the command layout reports that it has loaded.
            Gui.ToolkitWrappers.NWForm.ApplicationMainWnd.CommandManager.CommandLayoutLoaded += InitializeCommands;
		}

        /// <summary>
        /// The first load binds the commands; any later load only re-pushes the current state into
        /// the already-bound controls.
        /// </summary>
        public void InitializeCommands(object sender, EventArgs e)
        {
            // SetUpCommands can return without binding when the play command is not yet
            // registered; the flag then stays false and the next layout load tries again.
            if (!m_commands_set_up)
                SetUpCommands();
            else
                RefreshCommands();
        }

        /// <summary>
        /// Reinitialises commands for animator pane.
        /// </summary>
        private void RefreshCommands()
        {
            // In viewpoint mode the saved-view player is the time source, so both of its callbacks
            // are replayed; otherwise a synthetic selection and time change makes Update refill
            // the combo, time bar and slider.
            if (m_state.Mode == EditState.AnimationMode.eVIEWPOINT)
            {
                SavedViewAnimChanged();
                SavedViewAnimPositionChanged();
            }
            else
                ((IEditWatcher)this).Update(EditState.eFlag.eSELECTION | EditState.eFlag.eTIME_POS);
        }

        internal static string CommandPrefix { get { return m_commandPrefix;  } }

        /// <summary>
        /// Prefixes a resource or command key with the plugin prefix, for example prefix "P_" and
        /// "Key" give "P_Key".
        /// </summary>
        internal static string AnimatorString(string str)
        {
            return CommandPrefix + str;
        }

		public void IdleUpdate()
		{
            // playExt is true while an external animation player controls time; disabled is true
            // when the simulation display flags lack the source-enabled bit.
            bool playExt = m_state.HasExternalAnimPlayer();
            bool disabled = (LcOpAnimatorInterface.GetAnimatorInterface().GetDisplay() & LcOpSimulationSource.SourceEnabledFlags.kSimulationSourceEnabled) == 0;
            // The state and child controls are refreshed first so the enabled checks below read
            // current values.
            m_state.Update();
            m_toolbar.IdleUpdate();
			m_anim_grid.IdleUpdate();

            bool playerStopped = !m_state.IsPlaying;

            m_anim_grid.Enabled = playerStopped && !playExt && !disabled;
			m_status_bar.Enabled = playerStopped && !playExt && !disabled;
			
			// Adding a scene also needs a loaded file.
			m_grid_add.Enabled = playerStopped && m_state.HasFile() && !playExt && !disabled;

			LcAnAnimationGroup sel = m_state.Selection;
			// IsInstanceOfType is false for null, so selExists means there is a selected animation
			// group.
			bool selExists = (typeof(LcAnAnimationGroup).IsInstanceOfType(sel));
			m_grid_remove.Enabled = playerStopped && selExists && !playExt && !disabled;
			if (selExists)
			{
				// Up is disabled for the first child and down for the last, using the selection's
				// index among its parent's children.
				LcOpGroupItem parent = sel.GetParent();
				int count = parent.GetNumChildren();
				int index = parent.FindChild(sel);

				m_grid_up.Enabled = playerStopped && index != 0 && !playExt && !disabled;
				m_grid_down.Enabled = playerStopped && index != count - 1 && !playExt && !disabled;
			}
			else
			{
				m_grid_up.Enabled = false;
				m_grid_down.Enabled = false;
			}

            // UpdateHasChanged is polled on every idle pass; when units change, the edit bar is
            // rebuilt below instead of just idle-updated.
            bool unitsChanged = m_unitstate.UpdateHasChanged(OdViewDll.Bridge.GetPartition());
            bool statusCtrlShown = m_status_bar.Visible;
            bool statusCtrlShouldBeShown = !EditState.StatusBarHidden;
            // If the bar should be hidden its control is removed; if it should be shown, the edit
            // bar for the current mode is recreated. With no edit mode nothing is created, the bar
            // stays hidden and this branch runs again on the next idle.
            if (statusCtrlShown != statusCtrlShouldBeShown)
            {
                if (!statusCtrlShouldBeShown)
                    ShowStatusBar(null);
                else
                {
                    EditModeChanged(m_state.EditMode);
                }
            }
			if (m_ibar != null)
			{
                if (unitsChanged)
                    m_ibar.UpdateBar();
                else
				    m_ibar.IdleUpdate();
                m_status_bar.Enabled = (!playExt && !disabled ? playerStopped : false);
			}

            if (m_commands_set_up)
            {
                m_animator_combo_cmd.Enabled = m_state.HasFile() && !playExt && !disabled;
                // With an external player the time bar and slider are always usable; otherwise
                // they need the display enabled and a scene or view named in the combo.
                bool commandsEnabled = playExt || (!disabled && !string.IsNullOrEmpty(m_animator_combo.Text));
                m_time_bar_cmd.Enabled = commandsEnabled;
                m_time_slider_cmd.Enabled = commandsEnabled;
            }

			m_anims_graph.Enabled = !disabled;
			// While an external player runs, the graph is put in time-only mode.
			m_anims_graph.TimeOnlyMode = playExt;
			m_zoom_edit.Enabled = !disabled;
		}

		/// <summary>
		/// Swaps the control shown in the status bar; passing null removes the current one and
		/// hides the bar.
		/// </summary>
		private void ShowStatusBar(Gui.Logic.LogControl statusCtrl)
		{
			if (m_current_status_control != statusCtrl && m_current_status_control != null)
			{
				if (statusCtrl == null)
					m_status_bar.Visible = false;	// workaround a refresh bug!
				m_status_bar.RemoveControl(m_current_status_control);
				m_current_status_control = null;
				m_status_bar.RefreshLayout();
			}
			if (statusCtrl != null)
			{
				m_current_status_control = statusCtrl;
				m_status_bar.AddControl(m_current_status_control);
				// A control must be added both as a child of the container and as an item in its
				// layout to be owned and positioned.
				Gui.Interface.IControlLayoutItem layout = m_status_bar.Layout.AddControl(m_current_status_control);
				layout.LayoutProperties.Dock = DockPosition.eCENTRE;
				m_status_bar.RefreshLayout();

				m_status_bar.Visible = true;
			}
		}

		private void SetUpCommands()
		{
			if (m_commands_set_up)
				return;

			// The play command is used as the test that the animator commands have been
			// registered.
			if (EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_PLAY") == null)
				return;	// not loaded yet!
			m_state.CommandsLoaded();

			// Any lookup may return null; each binding below checks for that and leaves the
			// matching command unbound.
			m_animator_combo_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_DROPDOWN");
			m_time_bar_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_EDIT");
			m_time_slider_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_SLIDER");
			m_record_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_RECORD");

			m_rewind_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_REWIND");
			m_stepback_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_STEP_BACK");
			m_reverseplay_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_REVERSE_PLAY");
			m_pause_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_PAUSE");
			m_stop_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_STOP");
			m_play_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_PLAY");
			m_stepfwd_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_STEP_FORWARD");
			m_fforward_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_FFORWARD");

			// Combo, time bar and slider start disabled; IdleUpdate and the watcher callbacks
			// enable them once there is something to show.
			if (m_animator_combo_cmd != null)
			{
				m_animator_combo_cmd.Enabled = false;
				// If the command's input control is not the expected type, the control field stays
				// null and no handlers are attached, while the command field is still set.
				m_animator_combo = m_animator_combo_cmd.InputControl as AnimatorCombo;
				if (m_animator_combo != null)
				{
					m_animator_combo.SelectionChanged += new EventHandler(m_animator_combo_SelectionChanged);
					// The combo is given AnimatorComboRoot as its item source.
					m_animator_combo.Interface = new AnimatorComboRoot();
				}
			}
			if (m_time_bar_cmd != null)
			{
				m_time_bar_cmd.Enabled = false;
				m_time_bar = m_time_bar_cmd.InputControl as AnimTimeBar;
				if (m_time_bar != null)
					m_time_bar.ValueChanged += new EventHandler(m_time_bar_ValueChanged);
			}
			if (m_time_slider_cmd != null)
			{
				m_time_slider_cmd.Enabled = false;
				m_time_slider = m_time_slider_cmd.InputControl as Gui.Logic.LogSlider;
				if (m_time_slider != null)
				{
					m_time_slider.ValueChanged += new PelvoTor.Gui.Events.DoubleValueChangedArgs.Handler(m_time_slider_ValueChanged);
					m_time_slider.MouseDown += new PelvoTor.Gui.Events.NWMouseArgs.Handler(m_time_slider_MouseDown);
					m_time_slider.MouseUp += new PelvoTor.Gui.Events.NWMouseArgs.Handler(m_time_slider_MouseUp);
				}
			}
			if (m_record_cmd != null)
			{
				m_record_cmd.ClickHandler = new NWCommandEventHandler(this.AnimationRecord_OnCmd);
				m_record_cmd.UpdateHandler = new NWCommandEventHandler(this.AnimationRecord_OnCmdUI);
			}
			m_commands_set_up = true;
		}

		/// <summary>
		/// In viewpoint mode the value goes to the saved-view player. The m_updating_saved_view
		/// guard ignores changes made by SavedViewAnimPositionChanged itself, and m_timeedit_userop
		/// stops that callback from writing back into the time bar during the user's edit.
		/// </summary>
		private void m_time_bar_ValueChanged(object sender, EventArgs e)
		{
			if (m_state.Mode == EditState.AnimationMode.eVIEWPOINT)
			{
				if (m_updating_saved_view)
					return;
				m_timeedit_userop = true;
				LcAnSavedViewPlayer.Instance().SetPosition(m_time_bar.Value);
				m_timeedit_userop = false;
			}
			else
				m_state.Time = m_time_bar.Value;
			m_state.Update();
		}

		/// <summary>
		/// A null item clears the selection, an animation group becomes the selection, and a saved
		/// animated view starts the saved-view player and switches to viewpoint mode; any other
		/// item changes nothing before the update.
		/// </summary>
		private void m_animator_combo_SelectionChanged(object sender, EventArgs e)
		{
			LcOpSavedItem item = m_animator_combo.SelectedItem;

			if (item == null)
			{
				m_state.Selection = null;
			}
			else if (typeof(LcAnAnimationGroup).IsInstanceOfType(item))
			{
				m_state.Selection = item as LcAnAnimationGroup;
			}
			else if (typeof(LcOpAnimView).IsInstanceOfType(item))
			{
				LcAnSavedViewPlayer.Instance().SetSavedViewAnimation(item as LcOpAnimView);
				m_state.SetMode(EditState.AnimationMode.eVIEWPOINT);
			}

			m_state.Update();
		}

		/// <summary>
		/// Slider presses and releases are forwarded only in viewpoint mode, where the saved-view
		/// player tracks dragging itself.
		/// </summary>
		private void m_time_slider_MouseDown(object sender, NWMouseArgs e)
		{
			if (m_state.Mode == EditState.AnimationMode.eVIEWPOINT)
				LcAnSavedViewPlayer.Instance().SliderMouseDown();
			m_state.Update();
		}

		private void m_time_slider_MouseUp(object sender, NWMouseArgs e)
		{
			if (m_state.Mode == EditState.AnimationMode.eVIEWPOINT)
				LcAnSavedViewPlayer.Instance().SliderMouseUp();
			m_state.Update();
		}

		/// <summary>
		/// In viewpoint mode the slider fraction is scaled to the view's duration: maximum 100,
		/// value 25 and duration 8 seconds give position 2.
		/// </summary>
		private void m_time_slider_ValueChanged(double newValue)
		{
			if (m_state.Mode == EditState.AnimationMode.eVIEWPOINT)
			{
				if (m_updating_saved_view)
					return;
				// m_slider_userop stops SavedViewAnimPositionChanged from moving the slider while
				// the user drags it.
				m_slider_userop = true;
				double dur = LcAnSavedViewPlayer.Instance().GetDuration();
				double pos = (newValue / m_time_slider.Maximum) * dur;
				LcAnSavedViewPlayer.Instance().OnHScroll(pos);
				m_slider_userop = false;
			}
			else if (!m_slider_updating)
			{
                double fraction = Math.Min(newValue / m_time_slider.Maximum, 1.0);
                // With a forced range the time is low plus fraction times range, capped at the
                // last scene time: low 10, range 12 and fraction 0.5 give 16; otherwise the
                // fraction scales the last scene time.
                if (m_force_toolbar_slider)
                    m_state.Time = Math.Min(m_state.LastSceneTime, fraction * m_forced_toolbar_slider_range + m_forced_toolbar_slider_low);
                else
                    m_state.Time = fraction * m_state.LastSceneTime;
            }

			m_state.Update();
		}

		private void AnimationRecord_OnCmd(Gui.Interface.ICommand cmd)
		{
			m_state.RecordAnimation();
			m_state.Update();
		}

		/// <summary>
		/// The record button shows as pressed while recording and is disabled during playback.
		/// </summary>
		private void AnimationRecord_OnCmdUI(Gui.Interface.ICommand cmd)
		{
			cmd.On = m_state.IsRecording();
			cmd.Enabled = !m_state.IsPlaying;
		}

		/// <summary>
		/// Clearing the edit mode and updating lets watchers drop edit-mode state before the gizmo
		/// and then the state it was built on are disposed.
		/// </summary>
		private void AnimatorPane_HandleDestroyed(object sender, EventArgs e)
		{
			m_state.EditMode = EditState.eEditMode.eNONE;
			m_state.Update();
			m_gizmo.Dispose();
			m_state.Dispose();
		}

		void IEditWatcher.Update(EditState.eFlag changed)
		{
			// In viewpoint mode the saved-view callbacks own these controls, so every
			// notification, zoom included, is ignored.
			if (m_state.Mode == EditState.AnimationMode.eVIEWPOINT)
				return;

			// A file change switches to viewpoint mode and skips the other flags in the same
			// notification.
			if ((changed & EditState.eFlag.eFILE) != 0)
			{
				m_state.SetMode(EditState.AnimationMode.eVIEWPOINT);
			}
			else
			{
				if ((changed & EditState.eFlag.eEDIT_MODE) != 0)
					EditModeChanged(m_state.EditMode);

				if ((changed & EditState.eFlag.eTIME_POS) != 0)
				{
					double time = m_state.Time;
					double end = m_state.LastSceneTime;
					if (m_time_bar != null)
					{
						m_time_bar.Value = time;
						m_time_bar.Refresh();
					}
					if (m_time_slider != null)
					{
						m_slider_updating = true;
						// A zero last scene time disables the slider, which also avoids dividing
						// by zero below.
						if (m_state.LastSceneTime > 0.0)
						{
							double pos;
							// The forced mapping inverts the one in m_time_slider_ValueChanged:
							// time 16, low 10, range 12 and maximum 100 give 50. The result is
							// then clamped to the slider's range.
							if (m_force_toolbar_slider)
								pos = (m_state.Time - m_forced_toolbar_slider_low) / m_forced_toolbar_slider_range * m_time_slider.Maximum;
							else
								pos = (Math.Min(m_state.Time / m_state.LastSceneTime, 1.0)) * m_time_slider.Maximum;
							m_time_slider.Value = Math.Min(Math.Max(pos, 0), m_time_slider.Maximum);
							m_time_slider.Refresh();
							m_time_slider_cmd.Enabled = true;
						}
						else
						{
							m_time_slider_cmd.Enabled = false;
						}
						m_slider_updating = false;
					}
				}

				if ((changed & EditState.eFlag.eSELECTION) != 0)
				{
					LcAnAnimationGroup sel = m_state.Selection;
					// The time bar and slider are enabled only while an animation group is
					// selected.
					bool valid = typeof(LcAnAnimationGroup).IsInstanceOfType(sel);
					if (m_time_bar != null)
						m_time_bar_cmd.Enabled = valid;
					if (m_time_slider != null)
						m_time_slider_cmd.Enabled = valid;
					// The combo lists scenes, so it shows the scene that contains the selection
					// rather than the selection itself.
					LcAnScene scene = LcAnScene.FindSceneFor(sel);
					if (m_animator_combo != null)
					{
                        m_animator_combo_cmd.Enabled = !m_state.HasExternalAnimPlayer();
						m_animator_combo.SelectedItem = scene;
					}
				}
			}

			// The edit bar is refreshed for every notification handled outside viewpoint mode.
			if (m_ibar != null)
				m_ibar.UpdateBar();

			if ((changed & EditState.eFlag.eZOOM) != 0)
				UpdateZoomText();
		}

		#region IPlayTarget Members

		public void BeginPlay(double time)
		{
		}

		/// <summary>
		/// Each played step refreshes the time bar and slider; returning true lets playback
		/// continue.
		/// </summary>
		public bool PlayTo(double time)
		{
			((IEditWatcher)this).Update(EditState.eFlag.eTIME_POS);
			return true;
		}

		public void EndPlay()
		{
		}

		#endregion

		/// <summary>
		/// Switches to viewpoint mode and puts the player's current saved animated view into the
		/// combo. Time controls are enabled only if the combo then shows a name; any other item
		/// clears the combo and disables them.
		/// </summary>
		public void SavedViewAnimChanged()
		{
			if (!m_commands_set_up)
				return;

			m_state.SetMode(EditState.AnimationMode.eVIEWPOINT);
			LcOpSavedItem anim_saved_view = LcAnSavedViewPlayer.Instance().GetSavedViewAnimation();
			if (anim_saved_view != null && anim_saved_view.GetType() == LcOpSavedItemType.eANIM_VIEW)
			{
				m_animator_combo.SelectedItem = anim_saved_view;
				m_time_bar_cmd.Enabled = !string.IsNullOrEmpty(m_animator_combo.Text);
				m_time_slider_cmd.Enabled = !string.IsNullOrEmpty(m_animator_combo.Text);
			}
			else if (m_commands_set_up)
			{
				m_animator_combo.SelectedItem = null;
				m_time_bar_cmd.Enabled = false;
				m_time_slider_cmd.Enabled = false;
			}
			m_state.Update();
		}

		/// <summary>
		/// Copies the saved-view player's position into the slider and time bar.
		/// m_updating_saved_view is held for the whole call so their change handlers ignore these
		/// writes, and a control the user is currently operating is skipped.
		/// </summary>
		public void SavedViewAnimPositionChanged()
		{
			if (!m_commands_set_up)
				return;
			if (m_state.Mode != EditState.AnimationMode.eVIEWPOINT)
				return;

			m_updating_saved_view = true;
			double pos = LcAnSavedViewPlayer.Instance().GetPosition();

			if (!m_slider_userop && m_time_slider != null)
			{
				double dur = LcAnSavedViewPlayer.Instance().GetDuration();
				// The slider maps position over duration: position 3 of duration 12 with maximum
				// 100 gives 25; a zero duration puts it at 0.
				if (dur != 0.0)
					m_time_slider.Value = pos / dur * m_time_slider.Maximum;
				else
					m_time_slider.Value = 0;
				m_time_slider.Refresh();
			}
			if (!m_timeedit_userop && m_time_bar != null)
			{
				m_time_bar.Value = pos;
				m_time_bar.Refresh();
			}

			m_state.Update();
			m_updating_saved_view = false;
		}

		/// <summary>
		/// Runs each transport command's update handler directly so its on and enabled state follow
		/// a change in playback without waiting for the command system.
		/// </summary>
		public void AnimationStateChanged()
		{
			if (!m_commands_set_up)
				return;

			if (m_rewind_cmd != null)
				m_rewind_cmd.UpdateHandler(m_rewind_cmd);
			if (m_stepback_cmd != null)
				m_stepback_cmd.UpdateHandler(m_stepback_cmd);
			if (m_reverseplay_cmd != null)
				m_reverseplay_cmd.UpdateHandler(m_reverseplay_cmd);
			if (m_pause_cmd != null)
				m_pause_cmd.UpdateHandler(m_pause_cmd);
			if (m_stop_cmd != null)
				m_stop_cmd.UpdateHandler(m_stop_cmd);
			if (m_play_cmd != null)
				m_play_cmd.UpdateHandler(m_play_cmd);
			if (m_stepfwd_cmd != null)
				m_stepfwd_cmd.UpdateHandler(m_stepfwd_cmd);
			if (m_fforward_cmd != null)
				m_fforward_cmd.UpdateHandler(m_fforward_cmd);
			if (m_record_cmd != null)
				m_record_cmd.UpdateHandler(m_record_cmd);
		}

        /// <summary>
        /// Creates a button owned by the container and placed in the flow layout; both
        /// registrations are needed for it to appear and be positioned.
        /// </summary>
        void AddButton(Gui.Logic.LogContainer parent, Gui.Interface.IControlLayout flowlayout, Image image, EventHandler onclick, out Gui.Logic.LogButton button)
        {
            button = new Gui.Logic.LogButton();
            parent.AddControl(button);
            button.Image = image;
            button.Clicked += onclick;
            flowlayout.AddControl(button);
        }

        /// <summary>
        /// A zoom of 1 equals a graph resolution of 1/32. The text may be a number or a fraction,
        /// for example "1/2" gives 1/2 × 1/32 = 0.015625 and "4" gives 0.125. A non-positive or
        /// unreadable numerator counts as 1, a non-positive denominator is ignored, and the result
        /// is clamped to 0.0001 through 10000.
        /// </summary>
        private void ZoomEdited()
        {
            const double STd_ZOOM = 0.03125;
            // parse edit text, e.g. 1/32 or 9.2
            string str = m_zoom_edit.Text;
            if (str == null)
                str = "";
            int pos = str.IndexOf('/');
            double denom = 1.0;
            if (pos != -1)
            {
                double d = ParseText(str.Substring(pos + 1));
                if (d > 0.0)
                    denom = d;
                str = str.Substring(0, pos);
            }
            double numerator = ParseText(str);
            if (numerator <= 0.0)
                numerator = 1.0;
            double resval = numerator / denom * STd_ZOOM;
            if (resval > 10000.0)
                resval = 10000.0;
            else if (resval < 0.0001)
                resval = 0.0001;
            m_state.GraphResolution = resval;
            m_state.Update();
        }

		/// <summary>
		/// Keeps only digits and dots before parsing, so "-3" reads as 3 and "1e3" as 13; text that
		/// still fails to parse, such as "1.2.3", gives 0.
		/// </summary>
		private double ParseText(string text)
		{
			int len = text.Length;
			StringBuilder str = new StringBuilder(len);
			int a;
			char ch;
			for (a = 0; a != len; ++a)
			{
				ch = text[a];
				if ((ch >= '0' && ch <= '9') || ch == '.')
					str.Append(ch);
			}
			double result = 0.0;
			double.TryParse(str.ToString(), out result);
			return result;
		}

		/// <summary>
		/// Inverse of ZoomEdited: resolution 0.125 shows "4" and 0.015625 shows "1/2". Nothing is
		/// written while the box has focus, so typing is never overwritten.
		/// </summary>
		private void UpdateZoomText()
		{
            const double STd_ZOOM = 0.03125;
			if (!m_zoom_edit.HasFocus())
			{
				double res = m_state.GraphResolution / STd_ZOOM;
				if (res >= 1.0)
					m_zoom_edit.Text = res.ToString();
				else
					m_zoom_edit.Text = "1/" + (1.0 / res).ToString();
			}
		}

		/// <summary>
		/// Builds a new edit bar for the mode and puts it in the status bar, or removes it for any
		/// other mode or when the status bar is configured hidden.
		/// </summary>
		private void EditModeChanged(EditState.eEditMode mode)
		{
			if (EditState.StatusBarHidden)
			{
				ShowStatusBar(null);
				return;
			}
			m_ibar = null;

			switch (mode)
			{
				case EditState.eEditMode.eTRANSLATE:
					{
						m_ibar = new AnimTranslateBar();
						break;
					}
				case EditState.eEditMode.eROTATE:
					{
						m_ibar = new AnimRotateBar();
						break;
					}
				case EditState.eEditMode.eSCALE:
					{
						m_ibar = new AnimScaleBar();
						break;
					}
				case EditState.eEditMode.eCOLOR:
					{
						m_ibar = new ColourEditBar();
						break;
					}
				case EditState.eEditMode.eTRANSPARENCY:
					{
						m_ibar = new TransparencyEditBar();
						break;
					}
				case EditState.eEditMode.eNONE:
				default:
					{
						m_ibar = null;
						break;
					}
			}

			Gui.Logic.LogComposite statusCtrl = null;
			if (m_ibar != null)
			{
				// The bar must receive the state before UpdateBar fills it from the selection.
				m_ibar.SetState(m_state);
				statusCtrl = m_ibar.Bar;
				statusCtrl.InternalSpacing = false;
				m_ibar.UpdateBar();
			}
			ShowStatusBar(statusCtrl);

			m_state.Update();
		}

        /// <summary>
        /// Selects the highlighted group, zooms the graph to show the range with 20 percent margin,
        /// and forces the slider to map over that range. For start 10, end 20 and a 600-pixel
        /// graph, the scale is 12/600 = 0.02, the range becomes 12, the scroll goes to 8.8 and the
        /// slider covers 10 to 22.
        /// </summary>
        public void HighlightChanged(double start, double end, LcOpElementItemPath animator_link, LcOpElementItemPath animator_item)
        {
            LcOpAnimatorElement elem = LcAnSavedAnimationsElement.Get(OdViewDll.Bridge.GetRoamerState());
            LcOpSavedItem selected = elem.Get(animator_item);
            LcAnAnimationGroup selection = selected as LcAnAnimationGroup;
            m_state.SetSelectionNoSelUpdate(selection);

            double range = end - start;
            // Ranges under a second are widened to one second, and the clamped scale is turned
            // back into the range actually shown.
            if (range < 1.0)
                range = 1.0;
            int graph_width = (int)m_anims_graph.Size.Width;
            double graph_scale = range * 1.2 / graph_width;
            if (graph_scale < 0.0001)
                graph_scale = 0.0001;
            // A zero-width graph gives an infinite scale, which the upper clamp turns into 10000.
            if (graph_scale > 10000.0)
                graph_scale = 10000.0;
            range = graph_scale * graph_width;
            m_state.GraphResolution = graph_scale;

            m_anims_graph.ScrollSeconds = Math.Max(start - range * 0.1, 0.0);

            m_force_toolbar_slider = true;
            m_forced_toolbar_slider_low = start;
            m_forced_toolbar_slider_range = range;

            m_state.Update();
        }

        /// <summary>
        /// Saves graph scale, scroll and time for RestoreAnimPlayer. The calls must be paired,
        /// since a second switch overwrites the saved values.
        /// </summary>
        public void SwitchAnimPlayer(LcOpAnimationControllerBase player)
        {
            m_kept_graph_scale = m_state.GraphResolution;
            m_kept_graph_scroll = m_anims_graph.ScrollSeconds;
            m_kept_time = m_state.Time;
            m_state.SwitchAnimPlayer(player, m_player);
            m_state.Update();
        }

        public void RestoreAnimPlayer()
        {
            m_state.RestoreAnimPlayer();
            m_state.GraphResolution = m_kept_graph_scale;
            m_state.Time = m_kept_time;
            m_anims_graph.ScrollSeconds = m_kept_graph_scroll;
            // Restoring also ends the forced slider range set by HighlightChanged.
            m_force_toolbar_slider = false;
            m_state.Update();
        }

        public void UpdateStatus()
        {
            AnimationStateChanged();
        }

		private AnimatorToolbar m_toolbar;
        /// <summary>
        /// Created here because the constructor places it before any other setup touches it.
        /// </summary>
        private Gui.Logic.LogNumericTextBox m_zoom_edit = new Gui.Logic.LogNumericTextBox();
        private AnimatorGrid m_anim_grid;
        private AnimatorGraph m_anims_graph;
        private Gui.Logic.LogContainer m_status_bar;
        private Gui.Logic.LogControl m_current_status_control;
        private AnimGizmo m_gizmo;
        private IAnimEditBar m_ibar;
        private PelvoTor.Gui.Logic.LogButton m_grid_add;
        private PelvoTor.Gui.Logic.LogButton m_grid_remove;
        private PelvoTor.Gui.Logic.LogButton m_grid_up;
        private PelvoTor.Gui.Logic.LogButton m_grid_down;
        private PelvoTor.Gui.Logic.LogButton m_grid_zoomin;
        private PelvoTor.Gui.Logic.LogButton m_grid_zoomout;
		private static Image[] s_images = null;
		private static string[] s_imagefiles = { "ListAdd.PNG", "ListRemove.PNG", "ListUp.PNG", "ListDown.PNG", "ZoomIn.PNG", "ZoomOut.PNG" };

        private Gui.Interface.ICommand m_rewind_cmd = null;
        private Gui.Interface.ICommand m_stepback_cmd = null;
        private Gui.Interface.ICommand m_reverseplay_cmd = null;
        private Gui.Interface.ICommand m_pause_cmd = null;
        private Gui.Interface.ICommand m_stop_cmd = null;
        private Gui.Interface.ICommand m_play_cmd = null;
        private Gui.Interface.ICommand m_stepfwd_cmd = null;
        private Gui.Interface.ICommand m_fforward_cmd = null;
        private Gui.Interface.ICommand m_animator_combo_cmd = null;
        private Gui.Interface.ICommand m_time_bar_cmd = null;
        private Gui.Interface.ICommand m_time_slider_cmd = null;
        private Gui.Interface.ICommand m_record_cmd = null;

        private AnimatorCombo m_animator_combo = null;
        private AnimTimeBar m_time_bar = null;
        private Gui.Logic.LogSlider m_time_slider = null;
        /// <summary>
        /// Guard flags that tell the slider and time bar handlers whether a change came from code
        /// or from the user; each is set only around the write it guards.
        /// </summary>
        private bool m_slider_updating = false;
        private bool m_updating_saved_view = false;
        private bool m_slider_userop = false;
        private bool m_timeedit_userop = false;
        private EditState m_state;
        private Player m_player;
        private Timer m_watchinit_timer = new Timer();
        private SimulationWatcher m_highlight_watcher = null;
        private SavedViewAnimWatcher m_savedview_watcher = null;
        private LcOaUnitState m_unitstate = new LcOaUnitState(OdViewDll.Bridge.GetPartition());
        private double m_kept_graph_scale = 0.0;
        private double m_kept_graph_scroll = 0.0;
        private double m_kept_time = 0.0;
        private bool m_commands_set_up = false;
        /// <summary>
        /// While set, the slider maps over m_forced_toolbar_slider_low plus range instead of the
        /// whole scene length.
        /// </summary>
        private bool m_force_toolbar_slider = false;
        static private string m_commandPrefix = string.Empty;
        private double m_forced_toolbar_slider_low = 0.0;
        private double m_forced_toolbar_slider_range = 1.0;
    }
}

namespace PelvoTor.Animator {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using System.Collections.Generic;
	using PelvoTor.Gui;
	using PelvoTor.Gui.Events;
	using PelvoTor.Gui.Interface;
	using PelvoTor.Gui.Logic;
	using PelvoTor.Gui.Utilities;
	using PelvoTor.CommonGUI;
	using PelvoTor.CommonGUI.SavedItemsGrid;
	using PelvoTor;
	using Clr = PelvoTor.clr;
	#region KeyFrame dlg base
	/// <summary>
	/// Base for key frame dialogs: opening one begins an edit on the roamer state and Dispose ends
	/// it, so each dialog must be disposed to close its edit. Units preferences are read once when
	/// the dialog is created.
	/// </summary>
	public abstract class KeyFrameDlgBase : LogDialog, System.IDisposable {
		private Clr.LcOaUnit.Linear m_linear = Clr.LcOaUnitProps.GetLinearUnitPref();
		private Clr.LcOaUnit.Angular m_angular = Clr.LcOaUnitProps.GetAngularUnitPref();

		public KeyFrameDlgBase()
			: base(new LogContainer(), DialogButtons.eOK_CANCEL, NWString.GetResString(AnimatorPane.CommandPrefix + "Animator_EditKeyFrame")) {
			OdViewDll.Bridge.GetRoamerState().BeginEdit();
		}

		public void Dispose() {
			OdViewDll.Bridge.GetRoamerState().EndEdit();
		}

		public abstract Clr.LcAnKeyFrame BaseFrame {
			get;
		}

		protected Clr.LcOaUnit.Linear LinearUnits { get { return m_linear; } }
		protected Clr.LcOaUnit.Angular AngularUnits { get { return m_angular; } }
	}
	#endregion

	#region KeyFrame dlg
	/// <summary>
	/// Edits a copy of the key frame; the caller reads Frame after OK and can compare it with
	/// OrigFrame. Row 0 holds the time label in column 0, the value in column 3 and the seconds
	/// control in column 4; subclasses add rows below.
	/// </summary>
	public class KeyFrameDlg<KeyFrameType> : KeyFrameDlgBase where KeyFrameType : Clr.LcAnKeyFrame {
		private IControlLayout m_grid;
		private CommonGUI.TimeBar m_time;
		private LogCheckBox m_interpolate;
		private KeyFrameType m_frame;
		private KeyFrameType m_orig_frame;

		public KeyFrameDlg(KeyFrameType frame) {
			m_frame = (KeyFrameType)frame.Copy();
			m_orig_frame = frame;

			m_grid = ChildContainer.Layout.AddGridPanel();
			m_grid.LayoutProperties.Dock = DockPosition.eFILL;

			m_time = new CommonGUI.TimeBar();
			m_time.ControlChanged += new EventHandler(m_time_ControlChanged);
			m_time.Value = frame.GetTime();

			AddGridCell(m_time.LabelControl, new CellProperties(0, 0, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE));
			AddGridCell(m_time.FloatControl, new CellProperties(3, 0, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_HORZ));
			AddGridCell(m_time.SecondsControl, new CellProperties(4, 0, 4, 1, AlignH.eALIGN_LEFT, AlignV.eALIGN_CENTRE, NWDirection.eNONE));
		}

		protected IControlLayoutItem AddGridCell(ILogicalControl control, CellProperties cell_properties) {
			return AddGridCellOther(control, cell_properties, ChildContainer, m_grid);
		}

		/// <summary>
		/// The control is owned by the container and placed by the grid, so it must be added to
		/// both.
		/// </summary>
		protected IControlLayoutItem AddGridCellOther(ILogicalControl control, CellProperties cell_properties, ILogicalContainer container, IControlLayout grid) {
			container.AddControl(control);
			IControlLayoutItem item = grid.AddControl(control);
			item.CellProperties = cell_properties;
			return item;
		}

		/// <summary>
		/// Adds an interpolate label in column 0 and a check box in column 1 of the given row,
		/// starting from the copy's flag; toggling writes straight into the copy.
		/// </summary>
		protected void AddInterpolate(int row) {
			LogLabel label = new LogLabel();
			ChildContainer.AddControl(label);
			label.Text = NWString.GetResString("GenericGUI_Bar_Interpolate");

			IControlLayoutItem control_label = m_grid.AddControl(label);
			control_label.CellProperties = new CellProperties(0, row, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE);

			m_interpolate = new LogCheckBox();
			ChildContainer.AddControl(m_interpolate);
			m_interpolate.CheckState = m_frame.GetInterpolate() ? NWCheckState.eNWCHECK_CHECKED : NWCheckState.eNWCHECK_NOT_CHECKED;

			IControlLayoutItem control_interp = m_grid.AddControl(m_interpolate);
			control_interp.CellProperties = new CellProperties(1, row, 1, 1, AlignH.eALIGN_LEFT, AlignV.eALIGN_CENTRE, NWDirection.eNONE);

			m_interpolate.CheckStateEvent += new CheckArgs.Handler(m_interpolate_CheckStateEvent);
		}

		#region Properties
		public KeyFrameType Frame { get { return m_frame; } }
		public KeyFrameType OrigFrame { get { return m_orig_frame; } }
		public override Clr.LcAnKeyFrame BaseFrame { get { return Frame; } }

		protected LogContainer ChildContainer { get { return ChildControl as LogContainer; } }
		protected IControlLayout Grid { get { return m_grid; } }
		protected CommonGUI.TimeBar Time { get { return m_time; } }
		#endregion

		#region Event Handlers
		void m_interpolate_CheckStateEvent(NWCheckState newState) {
			m_frame.SetInterpolate(newState == NWCheckState.eNWCHECK_CHECKED);
		}

		/// <summary>
		/// Negative times become 0 and values above 1e14 are capped.
		/// </summary>
		void m_time_ControlChanged(object sender, EventArgs e) {
			double n = m_time.Value;
			n = Math.Min(Math.Max(0.0, n), 1e14);
			m_frame.SetTime(n);
		}


		#endregion
	}
	#endregion

	#region Clip Plane dlg
	/// <summary>
	/// Adds a section-plane group in row 2 spanning nine columns, with the interpolate row at 3.
	/// The plane bar is filled from the frame passed in, and its planes are written into the copy
	/// only when OK is clicked.
	/// </summary>
	public class ClipPlaneDlg : KeyFrameDlg<Clr.LcAnClipKeyFrame> {
		private CommonGUI.ClipPlaneBar m_clip_bar;

		public ClipPlaneDlg(Clr.LcAnClipKeyFrame frame)
			: base(frame) {
			m_clip_bar = new CommonGUI.ClipPlaneBar();

			// An empty label fills column 2 of the time row.
			AddGridCell(new LogLabel(), new CellProperties(2, 0, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eNONE));

			LogGroupBox group = new LogGroupBox();
			group.Text = NWString.GetResString("GenericGUI_SectionPlanes");
			AddGridCell(group, new CellProperties(0, 2, 9, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH));

			IControlLayout inner_grid = group.Contents.Layout.AddGridPanel();
			group.Contents.AddControl(m_clip_bar.List);

			IControlLayoutItem item_clipList = inner_grid.AddControl(m_clip_bar.List);
			item_clipList.CellProperties = new CellProperties(0, 0, 4, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH);

			LogContainer buttons_container = new LogContainer();
			buttons_container.InternalSpacing = false;
			group.Contents.AddControl(buttons_container);
			IControlLayoutItem item_plane_buttons = inner_grid.AddControl(buttons_container);
			item_plane_buttons.CellProperties = new CellProperties(0, 1, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH);

			IControlLayout button_grid = buttons_container.Layout.AddFlowPanel(LayoutDirection.eLTR, false);
			buttons_container.AddControl(m_clip_bar.AddButton);
			button_grid.AddControl(m_clip_bar.AddButton);
			m_clip_bar.AddButton.ExternalSpacing = false;
			buttons_container.AddControl(m_clip_bar.DeleteButton);
			button_grid.AddControl(m_clip_bar.DeleteButton);
			m_clip_bar.DeleteButton.ExternalSpacing = false;

			AddGridCellOther(m_clip_bar.DistControlLabel, new CellProperties(0, 2, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE), group.Contents, inner_grid);
			AddGridCellOther(m_clip_bar.DistControl, new CellProperties(3, 2, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH), group.Contents, inner_grid);

			AddGridCellOther(m_clip_bar.PlaneControlLabel, new CellProperties(0, 3, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE), group.Contents, inner_grid);
			AddGridCellOther(m_clip_bar.PlaneControl, new CellProperties(3, 3, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH), group.Contents, inner_grid);

			AddGridCellOther(m_clip_bar.EnableControlLabel, new CellProperties(0, 4, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE), group.Contents, inner_grid);
			AddGridCellOther(m_clip_bar.EnableControl, new CellProperties(3, 4, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH), group.Contents, inner_grid);

			AddInterpolate(3);

			m_clip_bar.ClipPlanes = frame.EditPlanes();

			OKClicked += new System.ComponentModel.CancelEventHandler(ClipPlaneDlg_OKClicked);
		}

		void ClipPlaneDlg_OKClicked(object sender, CancelEventArgs e) {
			Frame.SetPlanes(m_clip_bar.ClipPlanes);
		}
	}

	#endregion

	#region Saved Items Grid

	/// <summary>
	/// Shows animation groups as tree rows with four check-box columns and writes user edits back
	/// as replaced items. It keeps the grid's selection and the shared state's selection in step,
	/// and rebuilds when the file or document changes.
	/// </summary>
	public class AnimatorGrid : Grid<Clr.LcAnAnimationGroup>, IUpdateGridEx<Clr.LcAnAnimationGroup>, IEditWatcher {
		private enum eIcons {
			Folder,

			NumIcons,
		}

		/// <summary>
		/// Column indices stay -1 until SetUpColumns assigns them in the constructor.
		/// </summary>
		private int m_column_active = -1;
		private int m_column_loop = -1;
		private int m_column_pingpong = -1;
		private int m_column_infinite = -1;

		/// <summary>
		/// Loaded on the first ImageFor call and then reused.
		/// </summary>
		private Icon[] s_images;
		private string[] s_image_names = new string[]{"FoldersIcon.ico"};
		private EditState m_state;

		private StateWatcher m_doc_reset;

		#region Column Specification
		private void SetUpColumns() {
			m_column_active = AddColumn(NWString.GetResString("Animator_ActiveColumn"), CellEntry.eCellType.eCHECK_BOX);
			m_column_loop = AddColumn(NWString.GetResString("Animator_LoopColumn"), CellEntry.eCellType.eCHECK_BOX);
			m_column_pingpong = AddColumn(NWString.GetResString("Animator_PingPongColumn"), CellEntry.eCellType.eCHECK_BOX);
			m_column_infinite = AddColumn(NWString.GetResString("Animator_InfiniteColumn"), CellEntry.eCellType.eCHECK_BOX);
		}
		#endregion

		#region IUpdateGrid interface
		/// <summary>
		/// Folders hide all four columns. An animation shows active, loop and ping-pong. Every
		/// scene hides active and shows infinite; an infinite scene shows loop and ping-pong
		/// unchecked and disabled, while a finite scene shows its own loop and ping-pong flags.
		/// </summary>
		void IUpdateGrid<Clr.LcAnAnimationGroup>.UpdateFrom(Clr.LcAnAnimationGroup item, RowEntry row) {
			if (item == null) return;

			// Let's see if it's a folder
			if (item as Clr.LcAnFolder != null) {
				row[m_column_active].Visible = false;
				row[m_column_loop].Visible = false;
				row[m_column_pingpong].Visible = false;
				row[m_column_infinite].Visible = false;
				return;
			}

			// It must be an animation then
			bool is_active = item.IsActive();
			bool is_looped = item.IsLooped();
			bool is_pingpong = item.IsPingPong();
			bool is_infinite = false;
			bool can_loop = true;

			if (item as Clr.LcAnAnimation != null) {
				row[m_column_active].Visible = true;
				row[m_column_infinite].Visible = false;
			} else if (item as Clr.LcAnScene != null) {
				Clr.LcAnScene scene = item as Clr.LcAnScene;
				bool inf_loop = scene.IsInfinite();
				row[m_column_infinite].Value = inf_loop;
				row[m_column_infinite].Visible = true;
				can_loop = !inf_loop;
				is_infinite = true;
			}

			row[m_column_active].Value = is_active && !is_infinite;
			row[m_column_active].Visible = !is_infinite;
			row[m_column_loop].Value = is_looped && can_loop;
			row[m_column_loop].Enabled = can_loop;
			row[m_column_pingpong].Value = is_pingpong && can_loop;
			row[m_column_pingpong].Enabled = can_loop;
		}

		/// <summary>
		/// Folders and scenes are the rows that can hold children.
		/// </summary>
		bool IUpdateGrid<Clr.LcAnAnimationGroup>.IsFolder(Clr.LcAnAnimationGroup item) {
			return item as Clr.LcAnFolder != null || item as Clr.LcAnScene != null;
		}

		/// <summary>
		/// Only folders have an icon; other rows return null.
		/// </summary>
		Icon IUpdateGrid<Clr.LcAnAnimationGroup>.ImageFor(Clr.LcAnAnimationGroup item) {
			if (s_images == null) {
				s_images = ImageUtils.LoadIcons(s_image_names);
			}

			if (item as Clr.LcAnFolder != null) {
				return s_images[(int)eIcons.Folder];
			}

			return null;
		}

		/// <summary>
		/// Changes are made on a copy and written back with EditReplace only if something changed.
		/// Loop, ping-pong and active count as changed when the copy's flags differ; infinite marks
		/// the change itself when its value actually toggles.
		/// </summary>
		void IUpdateGrid<Clr.LcAnAnimationGroup>.ColumnChanged(EntryT<Clr.LcAnAnimationGroup> item, RowEntry row, int column) {
			Clr.LcAnAnimationGroup sorig = item.ItemT;
			Clr.LcAnAnimationGroup s = sorig.Copy() as Clr.LcAnAnimationGroup;
			Clr.LcAnAnimation anim = s as Clr.LcAnAnimation;
			Clr.LcAnScene scene = s as Clr.LcAnScene;

			CommonGUI.SavedItemsGrid.CellEntry cell = row[column];

			// Reads the edited cell's check state as a bool.
			bool bval = cell.GetSafeBoolValue();

			bool changed = false;

			if (anim != null || scene != null) {

				if (column == m_column_loop) {
					s.SetLooped(bval);
				} else if (column == m_column_pingpong) {
					s.SetPingPong(bval);
				} else if (anim != null && column == m_column_active) {
					anim.SetActive(bval);
				} else if (scene != null && column == m_column_infinite) {
					bool current = scene.IsInfinite();
					if (current != bval) {
						scene.SetInfinite(bval);
						changed = true;
					}
				}

				changed |= (s.GetFlags() != sorig.GetFlags());

				if (changed) {
					item.EditReplace(ref s);
				}
			}
		}

		IEnumerator<Clr.LcAnAnimationGroup> IUpdateGrid<Clr.LcAnAnimationGroup>.GetRootItems() {
			return new AnimGroupEnumerator();
		}

		Clr.LcOpKernel IUpdateGrid<Clr.LcAnAnimationGroup>.GetState() {
			return OdViewDll.Bridge.GetRoamerState();
		}

		ISavedItemElement<Clr.LcAnAnimationGroup> IUpdateGrid<Clr.LcAnAnimationGroup>.GetElementInterface() {
			return m_state;
		}

		void IUpdateGrid<Clr.LcAnAnimationGroup>.DeletePressed() {
			m_state.Delete(m_state.Selection);
		}

		void IUpdateGrid<Clr.LcAnAnimationGroup>.FinishedUpdating() {
			m_state.Update();
		}
		#endregion

		#region IUpdateGridEx Interface
		/// <summary>
		/// The same scene popup menu is shown for every item, at the mouse position.
		/// </summary>
		void IUpdateGridEx<Clr.LcAnAnimationGroup>.RightClick(Clr.LcAnAnimationGroup item) {
			IMenu m = EditState.GetMenu("Animator_SceneMenu");
			m_state.DefineCommonPopups(m);
			EditState.UpdateMenu(m);
			m.Show(Cursor.Position);
		}

		/// <summary>
		/// Only animations can be dragged, and both the source and the target must belong to a
		/// scene; otherwise the grid gets false.
		/// </summary>
		bool IUpdateGridEx<Clr.LcAnAnimationGroup>.CanDrag(Clr.LcAnAnimationGroup from, Clr.LcAnAnimationGroup target, ref bool asMove, ref bool asCopy) {
			Clr.LcAnAnimation anim = from as Clr.LcAnAnimation;
			if (anim == null) return false;

			Clr.LcAnScene from_scene = Clr.LcAnScene.FindSceneFor(from);
			Clr.LcAnScene to_scene = Clr.LcAnScene.FindSceneFor(target);

			if (to_scene == null || from_scene == null) return false;

			// Can't drag a clip onto a camera track and return
			bool display_invalid_miu = false;
			if (anim as Clr.LcAnClipAnim != null) {
				if (!to_scene.CanAddClipAnim()) {
					display_invalid_miu = true;
				}
			} else if (anim as Clr.LcAnCameraAnim != null) {
				if (!to_scene.CanAddCameraAnim()) {
					display_invalid_miu = true;
				}
			}

			// True makes the grid apply the flags: when the target scene cannot add that kind of
			// animation (clip or camera), copy is refused, and a move is allowed only inside the
			// same scene.
			if (display_invalid_miu) {
				asCopy = false;
				asMove = Clr.NWBase.nwRefsEqual(from_scene, to_scene);
				return true;
			}

			// A clip or camera animation that the target scene can add, and any other kind of
			// animation, is left to the grid's own checks.
			return false;
		}
		#endregion

		/// <summary>
		/// The grid acts as its own data source and keypress navigator and watches selection,
		/// document, new-item and file changes. A document reset on the roamer state triggers a
		/// full rebuild.
		/// </summary>
		public AnimatorGrid(EditState state) {
			m_state = state;

			// Register for changes
			m_state.KeypressNavigator = this;
			state.Watchers.Add(this, EditState.eFlag.eSELECTION | EditState.eFlag.eDOCUMENT_MODIFY | EditState.eFlag.eEDITOR_NEW | EditState.eFlag.eFILE);

			Interface = this;

			// A user selection in the grid is pushed into the shared state, which other watchers
			// then see as a selection change.
			SelectionChanged += delegate {
				m_state.Selection = Selection;
			};

			// Columns must exist before rows are filled, since UpdateFrom indexes rows by these
			// column numbers.
			SetUpColumns();

			m_doc_reset = new StateWatcher();
			m_doc_reset.BeginWatch((Clr.LcOpState)OdViewDll.Bridge.GetRoamerState(), Clr.LcOpPluginEnum.Part.eDOCUMENT_RESET);
			m_doc_reset.OnNotify += delegate {
				Rebuild();
			};
		}

		/// <summary>
		/// Publishes the current header height to the shared state before the base idle work.
		/// </summary>
		public override void IdleUpdate() {
			m_state.GridHeaderSize = HeaderHeight;
			base.IdleUpdate();
		}

		#region IEditWatcher

		/// <summary>
		/// A file change rebuilds, a document change refreshes rows, a selection change copies the
		/// state's selection, and a new item starts name editing. Every call then sets the
		/// grid-changed flag.
		/// </summary>
		void IEditWatcher.Update(EditState.eFlag changed) {
			if ((changed & EditState.eFlag.eFILE) != 0) {
				Rebuild();
			}

			if ((changed & EditState.eFlag.eDOCUMENT_MODIFY) != 0) {
				Update();
			}

			if ((changed & EditState.eFlag.eSELECTION) != 0) {
				Selection = m_state.Selection;
				Invalidate();
			}

			if ((changed & EditState.eFlag.eEDITOR_NEW) != 0) {
				EditName();
			}

			m_state.SetFlag(EditState.eFlag.eGRID_CHANGED);
		}
		#endregion

		/// <summary>
		/// Moves the selection within its parent through MoveItem and reselects it on success. It
		/// returns false with no selection or parent, a negative target, or a target above the
		/// child count: with three children, index 2 plus 2 is rejected while index 1 plus 2 is
		/// allowed.
		/// </summary>
		public bool MoveList(int delta) {
			Clr.LcAnAnimationGroup item = m_state.Selection;
			if (item == null) return false;

			Clr.LcOpGroupItem parent = (Clr.LcOpGroupItem)item.GetParent();
			if (parent == null) return false;

			int current = parent.FindChild(item);
			int new_pos = current + delta;
			if (new_pos < 0) return false;

			int n = parent.GetNumChildren();  // Remember hidden!!
			if (new_pos >= n + 1) return false;

			bool ok = Clr.LcAnSavedAnimationsElement.MoveItem(OdViewDll.Bridge.GetRoamerState(), parent, new_pos, item);

			if (ok) {
				m_state.Selection = item;
			}
			return ok;
		}

		/// <summary>
		/// Each read returns a new iterator from the grid.
		/// </summary>
		public RowItemIterator<Clr.LcAnAnimationGroup> RowIterator {
			get { return GetRowItemIterator(); }
		}
	}
	#endregion

	#region Animator presence in combo box

	/// <summary>
	/// Specializes the saved-items combo for LcOpSavedItem; AnimatorPane binds it to the dropdown
	/// command and supplies its item source.
	/// </summary>
	public class AnimatorCombo : SavedItemsCombo<Clr.LcOpSavedItem> {
	}
	#endregion
}
