

/*
 * Builds and drives the animator pane: a toolbar, a grid of animation scenes with add, remove,
 * move and zoom buttons, a time graph, and a status bar that holds an edit bar for the current
 * transform mode. One EditState, created in the constructor, is shared by the child controls, the
 * Player and the target handler. Controls change it and call Update, and the pane receives the
 * changed flags through IEditWatcher.Update. Command handlers are attached once the command set
 * exists, and each CommandsLoaded event retries this. Idle events refresh enabled states, and the
 * plugin's terminate event disposes the children.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using System;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Animator.Plugin;
	/// <summary>
	/// The animator user inteface. This is the main animator pane, that contains the animator toolbar,
	/// the animation grid pane and the graph pane.
	/// </summary>
	public class AnimatorPane : LogComposite, IEditWatcher, IPlayTarget
	{
		/// <summary>
		/// Animator toolbar. Toolbar that contains the common animator commands/
		/// controls.
		/// </summary>
		private AnimatorToolbar m_toolbar;
		/// <summary>
		/// Animator grid. Contains current animations in a graph-like interface.
		/// </summary>
		private AnimatorGrid m_anim_grid;
		/// <summary>
		/// Animator graph. Contains graphical representation of current selected
		/// scene or animation.
		/// </summary>
		private AnimatorGraph m_anims_graph;
		/// <summary>
		/// Contains the edit bar (AnimEditBar) when tranforming the selected entity.
		/// </summary>
		private LogContainer m_status_bar;
		/// <summary>
		/// Current control displayed in the edit bar. Depends on the current mode and
		/// what is selected in the graph (animator) pane.
		/// </summary>
		private LogControl m_current_status_control;
		/// <summary>
		/// State information. EditState, contains all the pointers to the current state
		/// the animator pane is in. Keeps track of modes and selections in other panes.
		/// Handles all notifications sent by the kernel API.
		/// </summary>
		EditState m_state;
		/// <summary>
		/// Player. Main player for animations.
		/// </summary>
		Player m_player;
		/// <summary>
		/// Handles different watchers. Watches state set in RoamerGUI_Animator controls.
		/// </summary>
		SimulationWatcher m_highlight_watcher;
		/// <summary>
		/// Handles updating saved viewpoint controls. Watches state set for saved viewpoints
		/// animations.
		/// </summary>
		SavedViewAnimWatcher m_savedview_watcher;
		/// <summary>
		/// Handles any targets that are sent/used for selection.
		/// </summary>
		AnimTargetHandler m_target_handler;
		/// <summary>
		/// Current edit interface used in the status bar. Pointer to the current edit mode.
		/// </summary>
		IAnimEditBar m_ibar;

		/// <summary>
		/// Buttons under the grid, created by AddButton in the constructor and enabled or disabled
		/// on each IdleUpdate.
		/// </summary>
		private LogButton m_grid_add;
		private LogButton m_grid_remove;
		private LogButton m_grid_up;
		private LogButton m_grid_down;
		private LogButton m_grid_zoomin;
		private LogButton m_grid_zoomout;
		/// <summary>
		/// Shows the graph zoom as GraphResolution divided by 0.03125, written as n or 1/n.
		/// ZoomEdited parses it back when Return is pressed or the field loses focus.
		/// </summary>
		private LogNumericTextBox m_zoom_edit = new LogNumericTextBox();

		/// <summary>
		/// Shared by every pane and loaded on first construction. Indexes follow s_imagefiles
		/// order: 0 add, 1 remove, 2 up, 3 down, 4 zoom in, 5 zoom out.
		/// </summary>
		private static Image[] s_images = null;
		private static string[] s_imagefiles = new string[] {
			"ListAdd.PNG",
			"ListRemove.PNG",
			"ListUp.PNG",
			"ListDown.PNG",
			"ZoomIn.PNG",
			"ZoomOut.PNG"
		};

		/// <summary>
		/// Playback commands looked up by name once in InitializeCommands; only the record command
		/// gets handlers in this class.
		/// </summary>
		private BaseCommand m_rewind_cmd;
		private BaseCommand m_stepback_cmd;
		private BaseCommand m_reverseplay_cmd;
		private BaseCommand m_pause_cmd;
		private BaseCommand m_stop_cmd;
		private BaseCommand m_play_cmd;
		private BaseCommand m_stepfwd_cmd;
		private BaseCommand m_fforward_cmd;
		private BaseCommand m_record_cmd;
		/// <summary>
		/// Written by SwitchAnimPlayer and read back by RestoreAnimPlayer.
		/// </summary>
		private double m_kept_graph_scale = 0; // only used in SwitchAnimationPlayer
		private double m_kept_graph_scroll = 0; // only used in SwitchAnimationPlayer
		private double m_kept_time = 0; // only used in SwitchAnimationPlayer
		/// <summary>
		/// Set once the roamer commands have been found and hooked, so InitializeCommands hooks
		/// them only one time.
		/// </summary>
		private bool m_commands_set_up = false;
		/// <summary>
		/// Set once the animations tree combo has handlers, so repeated InitializeCommands calls
		/// don't add them again.
		/// </summary>
		private bool m_plugin_commands_set_up = false;

		/// <summary>
		/// Command prefix, ie, Animator_.
		/// </summary>
		private static String m_commandPrefix = String.Empty;
		private System.Windows.Forms.Timer m_watchinit_timer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Tracks the unit settings of the document partition. IdleUpdate asks it whether units
		/// changed, so the edit bar is rebuilt rather than only refreshed.
		/// </summary>
		private LcOaUnitState m_unitstate = new LcOaUnitState(Application.MainDocument.State.GetPartition()); // Latest units used.
		/// <summary>
		/// True while a pick in the tree combo is being applied, so selection notices caused by
		/// that pick don't write the combo's selection back.
		/// </summary>
		private bool m_animation_tree_selecting;
		/// <summary>
		/// Gives the document's current saved view; its animation is shown as the combo selection
		/// in viewpoint mode.
		/// </summary>
		private LcOpCurrentSavedView m_current_savedview;
		#region Animation Selection Tree Combo
		/// <summary>
		/// Attaches execute and UI handlers to the animations tree combo. If the command isn't
		/// found yet it returns without setting the flag, so a later InitializeCommands call tries
		/// again. The combo starts disabled until AnimatorCombo_OnCmdUI enables it.
		/// </summary>
		private void InitializeControlCommands()
		{
			if (m_plugin_commands_set_up)
				return;

			TreeComboCommand anim_combo = EditState.GetCommand("Animator_AnimationsTreeCombo") as TreeComboCommand;
			if (anim_combo == null)
				return;
			{
				anim_combo.Enabled = false;
				CommandManager.AddCommandHandlers(anim_combo.CommandId, new TreeComboCommandExecuteHandler(AnimatorCombo_OnCmd), new TreeComboCommandCanExecuteHandler(AnimatorCombo_OnCmdUI));
			}
			m_plugin_commands_set_up = true;
		}
		/// <summary>
		/// Applies the combo pick as the animator selection; a null pick, or one that isn't a saved
		/// item iterator, clears it. The guard flag brackets the call because the state update
		/// inside it reaches IEditWatcher.Update, which would otherwise reset the combo.
		/// </summary>
		private void AnimatorCombo_OnCmd(TreeComboCommand cmd, TreeComboCommandEventArgs e)
		{
			AnimationsTreeIteratorRoot root = cmd.TreeIterator as AnimationsTreeIteratorRoot;
			SavedItemTreeIterator iter = e.NewValue as SavedItemTreeIterator;
			SavedItem item = null;
			if (iter != null)
			{
				item = iter.SavedItem;
			}
			m_animation_tree_selecting = true;
			UpdateAnimationSelection(item);
			m_animation_tree_selecting = false;
		}
		/// <summary>
		/// Enables the combo only when a file is loaded, no external player drives the animation
		/// and the animator display includes the player. In viewpoint mode it also selects the
		/// entry for the current saved view's animation.
		/// </summary>
		private void AnimatorCombo_OnCmdUI(TreeComboCommand cmd)
		{
			if (cmd == null)
				return;

			bool external_anim_player = m_state.HasExternalAnimPlayer();
			// A display value without the ePLAYER bit counts as simulation mode; IdleUpdate uses
			// the same test.
			bool simulation_mode = (LcOpAnimatorInterface.GetAnimatorInterface().GetDisplay() & LcOpSimulationSource.DisplayType.ePLAYER) == 0;

			cmd.Enabled = (m_state.HasFile() && !external_anim_player && !simulation_mode);

			if (m_state.Mode != EditState.AnimationMode.eVIEWPOINT) 
				return;

			if (m_current_savedview != null)
			{
				SavedViewpointAnimation sa = m_current_savedview.GetAnim() as SavedViewpointAnimation;
				AnimationsTreeIteratorRoot atir = cmd.TreeIterator as AnimationsTreeIteratorRoot;
				if (atir != null)
					cmd.SelectedItem = atir.GetTreeIterator(sa);
			}
		}
		#endregion
		#region AnimationCurrentPosition
		/// <summary>
		/// Moves playback to the slider's new value. In viewpoint mode it sets the saved view
		/// player's position, otherwise it sets the scene time on the state. Update then passes the
		/// change on.
		/// </summary>
		private void AnimationCurrentPosition_OnCmd(FloatCommand cmd, FloatCommandEventArgs e)
		{
			if (m_state != null)
			{
				if (m_state.Mode == EditState.AnimationMode.eVIEWPOINT)
				{
					LcAnSavedViewPlayer.Instance().SetPosition(e.NewValue);
				}
				else
				{
					m_state.Time = e.NewValue;
				}
				m_state.Update();
			}
        }
		/// <summary>
		/// Keeps the slider in step with playback and enables it only when the combo has a
		/// selection. The maximum is the saved view duration or the last scene time, and the
		/// display text is the whole percent: position 5 of 20 gives 25. A zero range shows 0
		/// instead of dividing. Value and text are written only when they differ.
		/// </summary>
		private void AnimationCurrentPosition_OnCmdUI(FloatCommand cmd)
		{
			if (cmd == null)
				return;

			{
				TreeComboCommand anim_combo = EditState.GetCommand("Animator_AnimationsTreeCombo") as TreeComboCommand;
				if (anim_combo != null)
					cmd.Enabled = (anim_combo.SelectedItem != null);
				else
					cmd.Enabled = false;
			}
			double pos = 0;
			if (m_state.Mode == EditState.AnimationMode.eVIEWPOINT)
			{
				cmd.MaxRange = LcAnSavedViewPlayer.Instance().GetDuration();
				pos = LcAnSavedViewPlayer.Instance().GetPosition();
			}
			else
			{
				cmd.MaxRange = m_state.LastSceneTime;
				pos = m_state.Time;
			}
			if (cmd.Value != pos)
				cmd.Value = pos;
			int percent = 0;
			if (cmd.MaxRange != 0)
				percent = (int)(pos / cmd.MaxRange * 100);
			string percent_value = percent.ToString();
			if (cmd.DisplayText != percent_value)
				cmd.DisplayText = percent_value;
		}
		#endregion
		
		/// <summary>
		/// Routes a tree pick by type. Null clears the selection, an animation group becomes the
		/// selection, and a saved viewpoint animation is loaded into the saved view player and
		/// switches to viewpoint mode. Any other item leaves selection and mode as they were, but
		/// the state is still updated.
		/// </summary>
		void UpdateAnimationSelection(SavedItem item)
		{
			if (item == null)
			{
				m_state.Selection = null;
			}
			else if (item is LcAnAnimationGroup)
			{
				m_state.Selection = item as LcAnAnimationGroup;
			}
			else
			{
				SavedViewpointAnimation saved_view_animation = item as SavedViewpointAnimation;
				if (saved_view_animation != null)
				{
					LcAnSavedViewPlayer.Instance().SetSavedViewAnimation(saved_view_animation);
					m_state.SetMode(EditState.AnimationMode.eVIEWPOINT);
				}
			}
			m_state.Update();
		}
		/// <summary>
		/// Constructor. Creates top-level pane that contains the animator toolbar, animator grid,
		/// and animator graph.
		/// </summary>
		/// <param name="plugin_prefix">Prefix for the command resource name, which is "Animator_" or "Animator"</param>
		public AnimatorPane(string plugin_prefix)
		{
			// State, saved view watcher, player and target handler are built before the child
			// controls, because the toolbar, grid and graph take the state and the player in their
			// constructors.
			Name = "AnimatorPane";
			AutoSize = false;

			m_commandPrefix = plugin_prefix;

			m_state = new EditState();
			// The pane watches edit mode, selection, time, zoom, gizmo edits, document changes and
			// file changes; IEditWatcher.Update sorts out which flags arrived.
			m_state.Watchers.Add(this, (EditState.eFlag.eEDIT_MODE | 
				EditState.eFlag.eSELECTION | EditState.eFlag.eTIME_POS |
				EditState.eFlag.eZOOM | EditState.eFlag.eGIZMO_EDIT |
				EditState.eFlag.eDOCUMENT_MODIFY | EditState.eFlag.eFILE));

			{ // Savedview watcher.
				m_savedview_watcher = new SavedViewAnimWatcher(this);
				LcAnSavedViewPlayer.Instance().RegisterNotify(m_savedview_watcher);
			}

			// Initial state info
			LcOwDocument document = Application.MainDocument.State;
			m_current_savedview = new LcOpCurrentSavedView(document);
			m_player = new Player(m_state);
			m_player.Targets.Add(m_state); // So we can keep player and state in track with each other.
			// The pane is also a play target, so each PlayTo refreshes it as a time change.
			m_player.Targets.Add(this);
			m_target_handler = new AnimTargetHandler(m_state, Application.MainDocument.State);
			// Registers the handler for the three animator gizmo types.
			// AnimatorPane_HandleDestroyed unregisters the same three before disposing it.
			GizmoUtils.InitTargetHandlers(m_target_handler,
				LcOpKernelToolGizmoType.eANIMATOR_GIZMO_ROTATE,
				LcOpKernelToolGizmoType.eANIMATOR_GIZMO_SCALE,
				LcOpKernelToolGizmoType.eANIMATOR_GIZMO_TRANSLATE);
			m_state.TargetHandler = m_target_handler;

			// We should have everything set up for our object.  Set up the layout.
			IControlLayout top_layout = Layout.AddGridPanel();
			top_layout.LayoutProperties.Dock = DockPosition.Fill;

			// Add controls.
			m_toolbar = new AnimatorToolbar(m_state, m_player);
			AddControl(m_toolbar);
			{
				IControlLayoutItem m = top_layout.AddControl(m_toolbar);
				m.CellProperties = new CellProperties(0,0, NWDirection.Horizontal);
			}
			// Below the toolbar is a horizontal split, with the grid in a scroll panel on the
			// first side and the graph on the second.
			ISplitLayout anim_layout = top_layout.AddSplitPanel(NWOrientation.Horizontal, SplitPane.Pane1, false);
			anim_layout.CellProperties = new CellProperties(0,1, NWDirection.Both);
			IControlLayout anim_scroll_pane = anim_layout.Pane1.AddScrollPanel();
			anim_scroll_pane.LayoutProperties.Dock = DockPosition.Fill;
			m_anim_grid = new AnimatorGrid(m_state);
			AddControl(m_anim_grid);
			{
				IControlLayoutItem ag = anim_scroll_pane.AddControl(m_anim_grid);
				ag.LayoutProperties.Dock = DockPosition.Fill;
			}
			
			// Loaded only when the static array is still null; the buttons below take images by
			// their position in s_imagefiles.
			if (s_images == null)
			{
				s_images = ImageUtils.LoadImages(s_imagefiles);
				ImageUtils.MakeTransparent(ref s_images, System.Drawing.Color.Blue);
			}
			LogContainer anim_control_buttons = new LogContainer();
			anim_control_buttons.InternalSpacing = false;
			AddControl(anim_control_buttons);
			IControlLayout button_layout = anim_control_buttons.Layout.AddFlowPanel(LayoutDirection.TopDown, true);
			button_layout.LayoutProperties.Dock = DockPosition.Fill;
			{
				IControlLayoutItem lim = anim_scroll_pane.AddControl(anim_control_buttons);
				lim.LayoutProperties.Dock = DockPosition.Bottom;
				// Each button acts on the shared state or the grid: it adds a scene, deletes the
				// selection, moves it in the list, or scales the graph resolution by one half or
				// by two.
				AddButton(anim_control_buttons, button_layout, s_images[0],
					delegate {
						m_state.Add();
				}, out m_grid_add);
				AddButton(anim_control_buttons, button_layout, s_images[1],
					delegate {
						m_state.Delete(m_state.Selection);
				}, out m_grid_remove);
				AddButton(anim_control_buttons, button_layout, s_images[2],
					delegate {
						m_anim_grid.MoveList(-1);
				}, out m_grid_up);
				AddButton(anim_control_buttons, button_layout, s_images[3],
					delegate {
						m_anim_grid.MoveList(2);
				}, out m_grid_down);
				AddButton(anim_control_buttons, button_layout, s_images[4],
					delegate {
						m_state.ZoomBy(1.0/2.0);
				}, out m_grid_zoomin);
				AddButton(anim_control_buttons, button_layout, s_images[5],
					delegate {
						m_state.ZoomBy(2.0);
				}, out m_grid_zoomout);

				LogLabel zoom_text = new LogLabel();
				zoom_text.Text = Application.Resources.GetStringSafe("Animator_ZoomEntry");
				anim_control_buttons.AddControl(zoom_text);
				button_layout.AddControl(zoom_text);
				
				anim_control_buttons.AddControl(m_zoom_edit);
				button_layout.AddControl(m_zoom_edit);
				// The typed zoom is applied when the field loses focus or when Return is released.
				m_zoom_edit.FocusChanged += delegate {
					if (!m_zoom_edit.HasFocus())
						ZoomEdited();
				};
				m_zoom_edit.KeyUp += delegate(object sender, NWKeyArgs e) {
					if (e.Key == System.Windows.Forms.Keys.Return)
						ZoomEdited();
				};
			}

			// The graph gets the grid's row iterator so its rows follow the grid's rows; the graph
			// is repainted whenever the grid scrolls.
			m_anims_graph = new AnimatorGraph(m_state, m_player, m_anim_grid.RowIterator);
			AddControl(m_anims_graph);
			m_anim_grid.Scrolled += delegate {
				m_anims_graph.Invalidate();
			};
			{
				IControlLayoutItem agl = anim_layout.Pane2.AddControl(m_anims_graph);
				agl.LayoutProperties.Dock = DockPosition.Fill;
			}
			// Status bar control, part of this pane
			m_status_bar = new LogContainer();
			AddControl(m_status_bar);
			{
				IControlLayoutItem stl = Layout.AddControl(m_status_bar);
				stl.LayoutProperties.Dock = DockPosition.Bottom;
			}
			// Stays hidden until ShowStatusBar puts an edit bar into it.
			m_status_bar.Hidden = true;

			// Runs IdleUpdate on every idle pass of the message loop; IdleUpdate returns early
			// once teardown has cleared the state.
			System.Windows.Forms.Application.Idle += delegate
			{
                IdleUpdate();
			};
			// Teardown is tied to the plugin's terminate event.
			AnimatorPlugin.TerminateEvent += AnimatorPane_HandleDestroyed;
			m_highlight_watcher = new SimulationWatcher(this);

			m_anim_grid.ToolTip = Application.Resources.GetStringSafe("Animator_SceneGraphTip");
			m_anims_graph.ToolTip = Application.Resources.GetStringSafe("Animator_GraphTip");
			m_grid_add.ToolTip = Application.Resources.GetStringSafe("Animator_AddScene");
			m_grid_remove.ToolTip = Application.Resources.GetStringSafe("Animator_DeleteScene");
			m_grid_up.ToolTip = Application.Resources.GetStringSafe("Animator_MoveUp");
			m_grid_down.ToolTip = Application.Resources.GetStringSafe("Animator_MoveDown");
			m_grid_zoomin.ToolTip = Application.Resources.GetStringSafe("Animator_ZoomIn");
			m_grid_zoomout.ToolTip = Application.Resources.GetStringSafe("Animator_ZoomOut");

			// Commands may not exist yet. The CommandsLoaded subscription repeats the hookup each
			// time commands are loaded.
			InitializeCommands();
			CommandManager.CommandsLoaded += OnCommandsLoaded;
		}
		/// <summary>
		/// Called whenever the commands are loaded.
		/// </summary>
		/// <param name="sender">object used.</param>
		/// <param name="e">event used.</param>
		void OnCommandsLoaded(object sender, EventArgs e)
		{
			InitializeCommands();
		}
		/// <summary>
		/// Uses the play command as the test that roamer commands exist, then hooks the record and
		/// current-position handlers and the tree combo. The position slider starts disabled, with
		/// range 0 to 100 and step 1, until its UI handler sets the real maximum. The state's
		/// cached commands are initialized on every call, including calls after setup.
		/// </summary>
		void InitializeCommands()
		{
			if (!m_commands_set_up)
			{
				// Test to see if the commands are available.  If not, we should try again.
				if (EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_PLAY") == null)
					return;
				
				/* Commands */
				m_record_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_RECORD");
				m_rewind_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_REWIND");
				m_stepback_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_STEP_BACK");
				m_reverseplay_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_REVERSE_PLAY");
				m_pause_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_PAUSE");
				m_stop_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_STOP");
				m_play_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_PLAY");
				m_stepfwd_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_STEP_FORWARD");
				m_fforward_cmd = EditState.GetRoamerCommand("RoamerGUI_OM_ANIM_FFORWARD");
				if (m_record_cmd != null) {
					CommandManager.AddCommandHandlers(m_record_cmd.CommandId, new CommandExecuteHandler(AnimationRecord_OnCmd), new CommandCanExecuteHandler(AnimationRecord_OnCmdUI));
				}
				{ /* Current animation position */
					FloatCommand current_position = EditState.GetRoamerCommand("RoamerGUI_ANIM_CURRENT_POS") as FloatCommand;
					if (current_position != null)
					{
						current_position.Enabled = false;
						current_position.HasMaxRange = true;
						current_position.HasMinRange = true;
						current_position.MinRange = 0;
						current_position.MaxRange = 100;
						current_position.Step = 1;
						CommandManager.AddCommandHandlers(current_position.CommandId,
							new FloatCommandExecuteHandler(AnimationCurrentPosition_OnCmd), new FloatCommandCanExecuteHandler(AnimationCurrentPosition_OnCmdUI));
					}
				}
				
				m_commands_set_up = true;
			}

			// Initialize the data that requires the document and the gui commands to be loaded.
			if (!m_plugin_commands_set_up)
			{
				InitializeControlCommands();
			}
			m_state.InitializeCachedCommands();
		}
		/// <summary>
		/// Animator command prefix
		/// </summary>
		internal static String CommandPrefix
		{
			get { return m_commandPrefix; }
		}
		/// <summary>
		/// Return the string with the animator modifier
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		internal static String AnimatorString( String str )
		{
			// With prefix "Animator_", "Zoom" becomes "Animator_Zoom".
			return CommandPrefix + str;
		}
		/// <summary>
		/// Updates the state, toolbar and grid, then sets enabled states. Editing controls are
		/// disabled while playing, while an external player drives the animation, or while a
		/// simulation is shown; the add button also needs a loaded file.
		/// </summary>
		public void IdleUpdate()
		{
			if (m_state == null)
				return; // we happen to call IdleUpdate after it's disposed.

			bool external_anim_player = m_state.HasExternalAnimPlayer();
			bool simulation_mode = (LcOpAnimatorInterface.GetAnimatorInterface().GetDisplay() & LcOpSimulationSource.DisplayType.ePLAYER) == 0;
			
			// Update states
			m_state.Update();

			// Update widgets
			m_toolbar.IdleUpdate();
			m_anim_grid.IdleUpdate();

			bool enabled = !m_state.IsPlaying;
			m_anim_grid.Enabled = (enabled && !external_anim_player && !simulation_mode);
			m_status_bar.Enabled = (enabled && !external_anim_player && !simulation_mode);

			m_grid_add.Enabled = (enabled && m_state.HasFile() && !external_anim_player && !simulation_mode);
			LcAnAnimationGroup anim = m_state.Selection;
			bool has_anim = anim != null;
			m_grid_remove.Enabled = (enabled && has_anim && !external_anim_player && !simulation_mode);
			// Up is disabled for the first child of the selection's parent group and down for the
			// last, so with one child both are off. With three children and the selection at index
			// 2, only up is enabled.
			if ( has_anim )
			{
				GroupItem group = anim.Parent;
				int num_children = group.Children.Count;
				int child_pos = group.Children.IndexOf(anim);
				m_grid_up.Enabled = (enabled && child_pos != 0 && !external_anim_player && !simulation_mode);
				m_grid_down.Enabled = (enabled && child_pos != num_children - 1 && !external_anim_player && !simulation_mode);
			}
			else
			{
				m_grid_up.Enabled = false;
				m_grid_down.Enabled = false;
			}

			LcOwDocument doc = Application.MainDocument.State;
			// A unit change makes the edit bar rebuild through UpdateBar; without one the bar gets
			// only its idle refresh.
			bool units_changed = m_unitstate.UpdateHasChanged( doc.GetPartition() );

			bool visible = m_status_bar.Visible;
			bool visibility_needed = !EditState.StatusBarHidden;
			bool selanim = anim is LcAnSelectionAnim;

			// Brings the status bar in line with EditState.StatusBarHidden. Hiding clears the
			// shown control, and showing rebuilds the bar for the current edit mode.
			if (visible != visibility_needed)
			{
				if (!visibility_needed) ShowStatusBar(null);
				else EditModeChanged(m_state.EditMode);
			}
			if (m_ibar != null)
			{
				if (units_changed) m_ibar.UpdateBar(); else m_ibar.IdleUpdate();
				m_status_bar.Enabled = (!external_anim_player && !simulation_mode && enabled);
			}

			// The graph and zoom field are disabled in simulation mode, and with an external
			// player the graph shows time only.
			m_anims_graph.Enabled = !(simulation_mode);
			m_anims_graph.TimeOnlyMode = external_anim_player;
			m_zoom_edit.Enabled = !simulation_mode;
		}
		/// <summary>
		/// Swaps the control shown in the status bar. A different current control is removed first,
		/// and the bar is hidden only when nothing replaces it. Passing null when nothing is shown
		/// does nothing.
		/// </summary>
		private void ShowStatusBar(LogControl statusCtrl)
		{
			if (m_current_status_control != statusCtrl && m_current_status_control != null)
			{
				if (statusCtrl == null)
					m_status_bar.Visible = false;
				m_status_bar.RemoveControl(m_current_status_control);
				m_current_status_control = null;
				m_status_bar.RefreshLayout(false);
			}
			if (statusCtrl != null)
			{
				m_current_status_control = statusCtrl;
				m_status_bar.AddControl(m_current_status_control);
				IControlLayoutItem ctrlitem = m_status_bar.Layout.AddControl(m_current_status_control);
				ctrlitem.LayoutProperties.Dock = DockPosition.Fill;
				m_status_bar.RefreshLayout(false);
				m_status_bar.Visible = true;
			}
		}
		private void AnimationRecord_OnCmd(ToggleCommand cmd)
		{
			m_state.RecordAnimation();
			m_state.Update();
		}
		/// <summary>
		/// Shows the toggle as on while recording and enables it only when not playing and the
		/// document isn't empty. The recording ribbon tab is shown or hidden to match.
		/// </summary>
		private void AnimationRecord_OnCmdUI(ToggleCommand cmd)
		{
			ToggleCommand c = cmd;
			c.On = m_state.IsRecording();
			c.Enabled = ((!m_state.IsPlaying) && (!Application.MainDocument.State.IsEmpty()));
			{
				MainWindow.ShowContextualTab("RibbonTab_RecordingTab", m_state.IsRecording());
			}
		}
		void AnimatorPane_HandleDestroyed(object sender, EventArgs e)
		{
			// A pane torn down sets up no commands when more are loaded.
			CommandManager.CommandsLoaded -= OnCommandsLoaded;
			if (m_state != null)
			{
				// The edit mode is set to eNONE and pushed out before anything is disposed, so
				// watchers see it while the state still exists. Disposal then runs grid, target
				// handler (after its gizmos are unregistered), player, graph and state, and the
				// fields are nulled so IdleUpdate returns early.
				m_state.EditMode = EditState.eEditMode.eNONE;
				m_state.Update();
			}
			
			// We should make sure that the controls are properly disposed of.
			if (m_anim_grid != null) m_anim_grid.Dispose();
			if (m_target_handler != null)
			{
				GizmoUtils.TermTargetHandlers(m_target_handler, LcOpKernelToolGizmoType.eANIMATOR_GIZMO_ROTATE, LcOpKernelToolGizmoType.eANIMATOR_GIZMO_SCALE,
					LcOpKernelToolGizmoType.eANIMATOR_GIZMO_TRANSLATE);
				m_target_handler.Dispose();
			}

			if (m_player != null)
			{
				m_player.Dispose();
			}

			if (m_anims_graph != null)
			{
				m_anims_graph.Dispose();
			}

			if (m_state != null)
			{
				m_state.Dispose();
			}

			m_anim_grid = null;
			m_anims_graph = null;
			m_target_handler = null;
			m_player = null;
			m_state = null;
		}
		/// <summary>
		/// Returns at once in viewpoint mode, which also skips the edit bar and zoom refresh. A
		/// file change switches to viewpoint mode. Otherwise an edit mode change rebuilds the edit
		/// bar, time and selection changes refresh the animation command group, and a selection
		/// change points the combo at the scene holding the selection unless the combo started it.
		/// </summary>
		void IEditWatcher.Update(EditState.eFlag changed)
		{
			if (m_state.Mode == EditState.AnimationMode.eVIEWPOINT)
				return;

			if ((changed & EditState.eFlag.eFILE) != 0)
			{
				m_state.SetMode(EditState.AnimationMode.eVIEWPOINT);
			}
			else
			{
				if ((changed & EditState.eFlag.eEDIT_MODE) != 0)
				{
					EditModeChanged(m_state.EditMode);
				}
				if ((changed & EditState.eFlag.eTIME_POS) != 0)
				{
					CommandManager.InvokeCommandGroupChanged("RoamerGUI_Animation");
				}
				if ((changed & EditState.eFlag.eSELECTION) != 0)
				{
					CommandManager.InvokeCommandGroupChanged("RoamerGUI_Animation");
					{ // update animations tree combo.
						LcAnAnimationGroup anim = m_state.Selection;
						LcAnScene scene = LcAnScene.FindSceneFor(anim);
						TreeComboCommand anim_combo = EditState.GetCommand("Animator_AnimationsTreeCombo") as TreeComboCommand;
						if (anim_combo != null)
						{
							anim_combo.Enabled = (!m_state.HasExternalAnimPlayer());
							AnimationsTreeIteratorRoot atir = anim_combo.TreeIterator as AnimationsTreeIteratorRoot;
							if (atir != null && !m_animation_tree_selecting)
							{
								anim_combo.SelectedItem = atir.GetTreeIterator(scene);
							}
						}
					}
				}
			}
			// Other flags, such as gizmo edits or document changes, reach the edit bar only
			// through this refresh.
			if (m_ibar != null)
				m_ibar.UpdateBar();
			if ((changed & EditState.eFlag.eZOOM) != 0)
				UpdateZoomText();
		}

		/// <summary>
		/// Runs when the saved view player gets a new animation. It rebuilds the combo tree from
		/// the root, clears the combo's selection and switches to viewpoint mode. It then selects
		/// the player's animation in the combo only when its saved item type code is 1; otherwise
		/// the lookup is done with null.
		/// </summary>
		public void SavedViewAnimChanged()
		{
			{ // change state for tree combo
				TreeComboCommand anim_combo = EditState.GetCommand("Animator_AnimationsTreeCombo") as TreeComboCommand;
				if (anim_combo != null)
				{
					anim_combo.TreeIterator = AnimationsTreeIteratorRoot.GetRootItem();
					anim_combo.SelectedItem = null;
				}
			}
			m_state.SetMode(EditState.AnimationMode.eVIEWPOINT);
			SavedItem saved_viewpoint = LcAnSavedViewPlayer.Instance().GetSavedViewAnimation();
			SavedItem anim_item = saved_viewpoint;
			if ((saved_viewpoint != null) && (LcOpSavedItem.GetSavedItemType(saved_viewpoint) == 1))
			{
				anim_item = saved_viewpoint;
			}
			else
			{
				anim_item = null;
			}
			{ // change state for tree combo
				TreeComboCommand anim_combo = EditState.GetCommand("Animator_AnimationsTreeCombo") as TreeComboCommand;
				if (anim_combo != null)
				{
					AnimationsTreeIteratorRoot atir = anim_combo.TreeIterator as AnimationsTreeIteratorRoot;
					if (atir != null && !m_animation_tree_selecting)
					{
						anim_combo.SelectedItem = atir.GetTreeIterator(anim_item);
					}
				}
			}
			CommandManager.InvokeCommandGroupChanged("RoamerGUI_Animation");
			m_state.Update();
		}

		/// <summary>
		/// Position changes matter only in viewpoint mode, where they refresh the slider and the
		/// other animation commands.
		/// </summary>
		public void SavedViewAnimPositionChanged()
		{
			if (m_state.Mode != EditState.AnimationMode.eVIEWPOINT)
				return;

			CommandManager.InvokeCommandGroupChanged("RoamerGUI_Animation");
			m_state.Update();
		}
		/// <summary>
		/// Called whenever the animation state changes.
		/// </summary>
		public void AnimationStateChanged()
		{
			// Before setup the animation commands have no handlers here, so nothing is refreshed.
			if (!m_commands_set_up)
				return;

			// Don't do anything if we're ignoring controls.
			if (m_state.IgnoreCommandUpdates)
				return;

			// Call the command manager to update all of the animation commands.
			CommandManager.InvokeCommandGroupChanged("RoamerGUI_Animation");
		}
		/// <summary>
		/// Creates a button, adds it to the container and to the flow layout, and wires its click.
		/// The out parameter stores it in the caller's field.
		/// </summary>
		private void AddButton(LogContainer parent, IControlLayout flowlayout, Image image, System.EventHandler onclick, out LogButton button)
		{
			button = new LogButton();
			parent.AddControl(button);
			button.Image = image;
			button.Clicked += onclick;
			flowlayout.AddControl(button);
		}
		/// <summary>
		/// Reads the field as n or n/d and sets GraphResolution to n/d × 0.03125, the inverse of
		/// UpdateZoomText. A missing or non-positive numerator becomes 1, a non-positive
		/// denominator is ignored, and the result is clamped to 0.0001 through 10000. For example,
		/// "3/4" gives 0.75 × 0.03125 = 0.0234375.
		/// </summary>
		void ZoomEdited()
		{
			string edittext = m_zoom_edit.Text;
			if (edittext == null) edittext = "";
			int pos = edittext.IndexOf('/');
			double denom = 1;
			if (pos != -1)
			{
				double parsed_denom = ParseText(edittext.Substring(pos+1));
				if (parsed_denom > 0) denom = parsed_denom;
				edittext = edittext.Substring(0, pos);
			}
			double val = ParseText(edittext);
			if (val <= 0) val = 1;
			double zoomval = val / denom;
			zoomval *= 0.03125;
			if (zoomval > 10000) zoomval = 10000;
			else if (zoomval < 0.0001) zoomval = 0.0001;
			m_state.GraphResolution = zoomval;
			m_state.Update();
		}
		/// <summary>
		/// Keeps only digits and dots before parsing, so "2.5x" reads as 2.5 and "-3" as 3. Empty
		/// text, or text that still fails to parse such as "1.2.3", gives 0.
		/// </summary>
		double ParseText(string text)
		{
			int len = text.Length;
			System.Text.StringBuilder sub = new System.Text.StringBuilder(len);
			for(int i = 0;i != len;i++)
			{
				char c = text[i];
				if ((c >= '0' && c <= '9') || c=='.')
					sub.Append(c);
			}
			double d = 0;
			double.TryParse(sub.ToString(), out d);
			return d;
		}
		/// <summary>
		/// Does nothing while the user is typing in the field. Values of 1 or more are shown whole,
		/// smaller ones as a fraction: resolution 0.0625 shows "2" and 0.015625 shows "1/2".
		/// </summary>
		void UpdateZoomText()
		{
			if (!m_zoom_edit.HasFocus())
			{
				double value = m_state.GraphResolution / 0.03125;
				if (value >= 1)
				{
					m_zoom_edit.Text = value.ToString();
				}
				else
				{
					m_zoom_edit.Text = "1/" + (1 / value).ToString();
				}
			}
		}
		/// <summary>
		/// Edit mode changed, change the status bar to required edit bar.
		/// </summary>
		/// <param name="mode"></param>
		void EditModeChanged(EditState.eEditMode mode)
		{
			// No edit bar is built while the status bar is hidden. Otherwise each transform,
			// colour or transparency mode gets a fresh bar bound to the state, filled by UpdateBar
			// and shown. eNONE and any other mode leave the bar empty.
			if (EditState.StatusBarHidden)
			{
				ShowStatusBar(null);
				return;
			}
			m_ibar = null;
			switch (mode)
			{
				case EditState.eEditMode.eTRANSLATE: m_ibar = new AnimTranslateBar();
					break;
				case EditState.eEditMode.eROTATE: m_ibar = new AnimRotateBar();
					break;
				case EditState.eEditMode.eSCALE: m_ibar = new AnimScaleBar();
					break;
				case EditState.eEditMode.eCOLOR: m_ibar = new ColourEditBar();
					break;
				case EditState.eEditMode.eTRANSPARENCY: m_ibar = new TransparencyEditBar();
					break;
				case EditState.eEditMode.eNONE:
				default: // no bar
					m_ibar = null;
					break;
			}
			EntryControlBar ecb = null;
			if (m_ibar != null)
			{
				m_ibar.SetState(m_state);
				ecb = m_ibar.Bar;
				ecb.InternalSpacing = false;
				m_ibar.UpdateBar();
			}
			ShowStatusBar(ecb);

			m_state.Update();
		}

		/// <summary>
		/// Selects the group that the highlight refers to without a selection update. It then fits
		/// the graph to the span with 20% extra width and scrolls to start 10% of the shown width
		/// early, but not before 0. Spans under one second count as one. For start 10, end 20 and
		/// width 500: resolution 12/500 = 0.024, shown width 12, scroll 10 − 1.2 = 8.8.
		/// </summary>
		public void HighlightChanged(double start, double end, SavedItemReference animator_link, SavedItemReference animator_item)
		{
			LcOpState kernel = Application.MainDocument.State;
			SavedItem anim_grp = LcAnSavedAnimationsElement.Get(kernel).Get(animator_item);
			LcAnAnimationGroup group = anim_grp as LcAnAnimationGroup;
			m_state.SetSelectionNoSelUpdate(group);
			
			double duration = end - start;
			if (duration < 1.0)
				duration = 1.0;
			double graph_width = m_anims_graph.Size.Width;
			double resolution = (duration * 1.2) / graph_width;
			if (resolution < 0.0001)
				resolution = 0.0001;
			else if (resolution > 10000)
				resolution = 10000;
			// The shown width is recomputed from the clamped resolution, so the scroll margin
			// matches what is actually drawn. A zero-width graph clamps to 10000 and gives a zero
			// margin.
			duration = resolution * graph_width;
			m_state.GraphResolution = resolution;
			m_anims_graph.ScrollSeconds = Math.Max(start - duration * 0.1, 0);
			m_state.Update();
		}

		/// <summary>
		/// Saves zoom, scroll and time, then gives the state an outside controller along with the
		/// pane's own player; RestoreAnimPlayer undoes this. A second switch before a restore
		/// overwrites the saved values.
		/// </summary>
		public void SwitchAnimPlayer(LcOpAnimationControllerBase player)
		{
			m_kept_graph_scale = m_state.GraphResolution;
			m_kept_graph_scroll = m_anims_graph.ScrollSeconds;
			m_kept_time = m_state.Time;
			m_state.SwitchAnimPlayer(player, m_player);
			m_state.Update();
		}
		/// <summary>
		/// Restores the player first, then puts back the saved zoom, time and scroll; it is skipped
		/// once the pane has been torn down.
		/// </summary>
		public void RestoreAnimPlayer()
		{
			if (m_state != null)
			{
				m_state.RestoreAnimPlayer();
				m_state.GraphResolution = m_kept_graph_scale;
				m_state.Time = m_kept_time;
				m_anims_graph.ScrollSeconds = m_kept_graph_scroll;
				m_state.Update();
			}
		}

		//////
		// IPlayTarget
		//////
		public void BeginPlay(double time)
		{
		}

		/// <summary>
		/// Each played frame is handled as a time change, refreshing the animation commands and the
		/// edit bar; in viewpoint mode that handler returns at once.
		/// </summary>
		public bool PlayTo(double time)
		{
			((IEditWatcher)this).Update(EditState.eFlag.eTIME_POS);
			return true;
		}

		public void EndPlay()
		{
		}

		/// <summary>
		/// Routes player status changes to the animation command refresh, which is skipped before
		/// setup or while command updates are ignored.
		/// </summary>
		public void UpdateStatus()
		{
			AnimationStateChanged();
		}
	} // end of class AnimatorPane
} // end of namespace
