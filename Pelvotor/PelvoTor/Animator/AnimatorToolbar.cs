using System;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.clr;
using PelvoTor.Gui.WinformsWrappers.ManipPopup;
using PelvoTor.RoamerGUI;
using PelvoTor.Gui.Logic;
using Drawing = System.Drawing;
using PelvoTor.CommonGUI;
using WF = System.Windows.Forms;
using PelvoTor.OdViewDll;

namespace PelvoTor.Animator
{
	/// <summary>
	/// Toolbar for the animator: edit mode, keyframe, snap, colour and transparency buttons, then a
	/// scene combo, a time slider and transport controls. It watches EditState for selection, time
	/// and document changes and is a play target of the Player, so it follows playback.
	/// </summary>
	public class AnimatorToolbar : ComponentEditToolbar, IEditWatcher, IPlayTarget
	{
		AnimTimeBar m_time_pos;
		ScenesCombo m_scene_combo = new ScenesCombo();

		private delegate void ButtonAction();
		private delegate void ButtonEnable(ICommand command);

		TransportControls m_transport_controls;

		public TransportControls TransportControls { get { return m_transport_controls; } }

		private EditState m_state;
		private Player m_player;
		private bool m_updating;
		
		public AnimatorToolbar(EditState state, Player player) : base(true)
		{
			// BarLayout fixes the left-to-right order, so the spacers and controls below are added
			// in the order they appear.
			IControlLayout layout = BarLayout;
			m_state = state;
			state.Watchers.Add(this, EditState.eFlag.eSELECTION | EditState.eFlag.eTIME_POS | EditState.eFlag.eDOCUMENT_MODIFY);

			m_player = player;
			m_player.Targets.Add(this);

			// toolbar buttons: the edit mode buttons come before the keyframe button
			for (int index = 0; index != (int)eButtons.eKEYFRAME; index++)
			{
				// Copy into a local so each lambda captures its own button; capturing the loop
				// variable would give every handler the last index.
				eButtons button = (eButtons)index;
				Button(button).Clicked += (a, b) => Toolbar_EditModeChanged(button);
			}
			Button(eButtons.eKEYFRAME).Clicked += (a, b) => Toolbar_KeyFrame();
			Button(eButtons.eSNAP).Clicked += (a, b) => Toolbar_ToggleSnap();
			Button(eButtons.eCOLOR).ToolTip = NWString.GetResString("Animator_Color");
			Button(eButtons.eKEYFRAME).ToolTip = NWString.GetResString("Animator_Keyframe");
			Button(eButtons.eROTATE).ToolTip = NWString.GetResString("Animator_Rotate");
			Button(eButtons.eSCALE).ToolTip = NWString.GetResString("Animator_Scale");
			Button(eButtons.eSNAP).ToolTip = NWString.GetResString("Animator_Snap");
			Button(eButtons.eMOVE).ToolTip = NWString.GetResString("Animator_Translate");
			Button(eButtons.eTRANSPARENCY).ToolTip = NWString.GetResString("Animator_Transparency");

			layout.AddSpacer();

			// scene combo
			m_scene_combo.DefaultText = NWString.GetResString("Animator_NoScene");
			m_scene_combo.ToolTip = NWString.GetResString("Animator_SceneCombo");
			// SelectionChanged is ignored while m_updating is set, so setting SelectedItem from
			// IEditWatcher.Update does not write the selection back into m_state.
			m_scene_combo.SelectionChanged += (a,b) => { if (!m_updating) m_state.Selection = m_scene_combo.SelectedItem; };
			AddControl(m_scene_combo);

			IControlLayoutItem scene_box_layout_item = layout.AddControl(m_scene_combo);
			scene_box_layout_item.LayoutProperties.VerticalAlignment = AlignV.Centred;
			m_scene_combo.Interface = new ScenesComboRoot();

			// time position slider
			m_time_pos = new AnimTimeBar();
			AddControl(m_time_pos);
			m_time_pos.ValueChanged += m_time_pos_ValueChanged;
			m_time_pos.ToolTip = NWString.GetResString("Animator_TimeText");
			IControlLayoutItem item = layout.AddControl(m_time_pos);
			item.LayoutProperties.VerticalAlignment = AlignV.Centred;

			layout.AddSpacer();

			// Transport controls
			m_transport_controls = new TransportControls();
			AddControl(m_transport_controls);

			// Each transport button below follows one pattern: a click action, a menu command name
			// and an enable callback. The name also keys the tooltip resource.
			ButtonAction abutton = () => { m_state.Player.OnPlay(); };
			string cmdname = "RoamerGUI_OM_ANIM_PLAY";
			ButtonEnable aenable = command => {
				bool state = false;
				command.Enabled = m_state.Player.OnUpdatePlay(ref state);
				command.On = state;
			};
			ConnectButtonClick(TransportControls.eButton.eTRANSPORT_PLAY,
				   abutton, cmdname, aenable);

			ButtonAction rbutton = () => { m_state.Player.OnReversePlay(); };
			string rcmdname = "RoamerGUI_OM_ANIM_REVERSE_PLAY";
			ButtonEnable renable = command => {
				bool state = false;
				command.Enabled = m_state.Player.OnUpdateReversePlay(ref state);
				command.On = state;
			};
			ConnectButtonClick(TransportControls.eButton.eTRANSPORT_REVERSE,
				rbutton, rcmdname, renable);

			ButtonAction prbutton = () => { m_state.Player.OnWindToStart(); };
			string prcmdname = "RoamerGUI_OM_ANIM_REWIND";
			ButtonEnable prenable = command => {
				command.Enabled = m_state.Player.OnUpdateWindToStart();
			};
			ConnectButtonClick(TransportControls.eButton.eTRANSPORT_START,
				prbutton, prcmdname, prenable);

			ButtonAction ffbutton = () => { m_state.Player.OnWindToEnd(); };
			string ffcmdname = "RoamerGUI_OM_ANIM_FFORWARD";
			ButtonEnable ffenable = command => {
				command.Enabled = m_state.Player.OnUpdateWindToEnd();
			};
			ConnectButtonClick(TransportControls.eButton.eTRANSPORT_END,
				ffbutton, ffcmdname, ffenable);

			ButtonAction sbbutton = () => { m_state.Player.OnStepBack(); };
			string sbcmdname = "RoamerGUI_OM_ANIM_STEP_BACK";
			ButtonEnable sbenable = command => {
				command.Enabled = m_state.Player.OnUpdateStepBack();
			};
			ConnectButtonClick(TransportControls.eButton.eTRANSPORT_STEPBACK,
				sbbutton, sbcmdname, sbenable);

			ButtonAction sfbutton = () => { m_state.Player.OnStepForward(); };
			string sfcmdname = "RoamerGUI_OM_ANIM_STEP_FORWARD";
			ButtonEnable sfenable = command => {
				command.Enabled = m_state.Player.OnUpdateStepForward();
			};
			ConnectButtonClick(TransportControls.eButton.eTRANSPORT_STEPFORWARD,
				sfbutton, sfcmdname, sfenable);

			ButtonAction stopbutton = () => { m_state.Player.OnStop(); };
			string stopcmdname = "RoamerGUI_OM_ANIM_STOP";
			ButtonEnable stopenable = command => {
				command.Enabled = m_state.Player.OnUpdateStop();
			};
			ConnectButtonClick(TransportControls.eButton.eTRANSPORT_STOP,
				stopbutton, stopcmdname, stopenable);

			ButtonAction pausebutton = () => { m_state.Player.OnPause(); };
			string pausecmdname = "RoamerGUI_OM_ANIM_PAUSE";
			ButtonEnable pauseenable = command => {
				bool state = false;
				command.Enabled = m_state.Player.OnUpdatePause(ref state);
				command.On = state;
			};
			ConnectButtonClick(TransportControls.eButton.eTRANSPORT_PAUSE,
				pausebutton, pausecmdname, pauseenable);

			IControlLayoutItem cxaa = layout.AddControl(m_transport_controls);
			cxaa.LayoutProperties.VerticalAlignment = AlignV.Centred;
		}

		// Upkeep our state
		// We go around configuring the control states every time ticker time
		public void IdleUpdate()
		{
			bool external_anim_player = m_state.HasExternalAnimPlayer();
			// Bit 0 of the animator display setting set means animation controls may be used; when
			// it is clear every control here is disabled.
			bool no_animation_toggles = ((int)LcOpAnimatorInterface.GetAnimatorInterface().GetDisplay() & 1) == 0;
			// Checked and enabled changes made here can raise Clicked; m_updating stops
			// ConnectButtonClick handlers from acting on them.
			m_updating = true;

			// Things that require an open animator doc
			bool has_document = m_state.HasFile();

			// Things that require a selected scene
			// NB: if no scene is selected then there is no animation selected
			// Can select one without the other but cannot select animation unless there is a scene
			LcAnAnimationGroup scene = m_state.Selection;
			bool has_scene = (scene != null);

			// Things that require a selected scene that lets the scene be animated
			bool can_animate = (has_scene && LcAnScene.FindSceneFor(scene) != null);
			LcOpAnimationControllerBase player = m_player.AnPlayer;
			// Transport Controls

			// Player-based controls follow
			LogCheckBox play = m_transport_controls[TransportControls.eButton.eTRANSPORT_PLAY] as LogCheckBox;
			bool playing = false;
			play.Enabled = player.OnUpdatePlay(ref playing) && can_animate && !no_animation_toggles;
			play.Checked = playing;
			LogCheckBox reverse = m_transport_controls[TransportControls.eButton.eTRANSPORT_REVERSE] as LogCheckBox;
			bool reversing = false;
			reverse.Enabled = player.OnUpdateReversePlay(ref reversing) && can_animate && !no_animation_toggles;
			reverse.Checked = reversing;
			bool playing_at_all = playing || reversing;
			LogCheckBox paused = m_transport_controls[TransportControls.eButton.eTRANSPORT_PAUSE] as LogCheckBox;
			bool pausing = false;
			// Uses m_player.AnPlayer directly, which is the same object as player above.
			paused.Enabled = m_player.AnPlayer.OnUpdatePause(ref pausing) && can_animate && !no_animation_toggles;
			paused.Checked = pausing;

			m_transport_controls[TransportControls.eButton.eTRANSPORT_STEPBACK].Enabled = player.OnUpdateStepBack() && can_animate && !no_animation_toggles;
			m_transport_controls[TransportControls.eButton.eTRANSPORT_STEPFORWARD].Enabled = player.OnUpdateStepForward() && can_animate && !no_animation_toggles;
			m_transport_controls[TransportControls.eButton.eTRANSPORT_STOP].Enabled = player.OnUpdateStop() && can_animate && !no_animation_toggles;
			m_transport_controls[TransportControls.eButton.eTRANSPORT_END].Enabled = player.OnUpdateWindToEnd() && can_animate && !no_animation_toggles;
			m_transport_controls[TransportControls.eButton.eTRANSPORT_START].Enabled = player.OnUpdateWindToStart() && can_animate && !no_animation_toggles;

			// Keyframing is not allowed if any player is on
			LogCheckBox keyframe = Button(eButtons.eKEYFRAME);
			// The keyframe button acts as a one-shot push, so it is never left checked.
			keyframe.Checked = false;
			keyframe.Enabled = ((m_state.Selection is LcAnAnimation) && !playing_at_all && !external_anim_player && !no_animation_toggles);

			LogCheckBox snap = Button(eButtons.eSNAP);
			// Snap toggle is allowed always when there is a document - usually important to prep snap before
			// the first operation of the session
			snap.Enabled = !external_anim_player && !no_animation_toggles;
			snap.Checked = m_state.Snap;

			if (!has_scene) // nothing to animate
			{
				// With no scene the slider is reset to zero and locked.
				m_time_pos.Value = 0.0;
				m_time_pos.Enabled = false;
			}
			else
			{
				// NB: Scrubbing is allowed unless playing or animator takes the app over
				m_time_pos.Enabled = (playing_at_all || no_animation_toggles ? false : can_animate);
			}

			// Changing scene during playback or while an external player is active is not allowed.
			m_scene_combo.Enabled = (has_document && !playing_at_all && !external_anim_player && !no_animation_toggles);

			// Editing control access is allowed only if we are editing an animation - not a light or camera for example
			EditState.eEditMode emode = m_state.EditMode;
			// Edit mode buttons need an LcAnSelectionAnim, which is narrower than the
			// LcAnAnimation the keyframe button needs.
			bool selection_is_animation = scene is LcAnSelectionAnim;
			for (int index = 0; index != (int)eButtons.eKEYFRAME; ++index)
			{
				// Edit mode buttons share their index with EditState.eEditMode values, so the
				// button whose index matches the mode is shown checked.
				bool active = index == (int)emode;
				LogCheckBox button = Button((eButtons)index);
				button.Checked = active;
				button.Enabled = !playing_at_all && selection_is_animation
					&& !external_anim_player && !no_animation_toggles;
			}

			m_updating = false;
		}

		/// <summary>
		/// Returns 0.0 when there is no viewer or navigator. The navigator read is bracketed by
		/// BeginEditing and EndEditing.
		/// </summary>
		public static double GetFocalDistance()
		{
			LcOaViewer viewer = Bridge.GetRoamerState().GetViewer();
			if (viewer == null)
				return 0.0;
			LcNvNavigator nav = viewer.GetNavigator();
			if (nav == null)
				return 0.0;
			nav.BeginEditing();
			double retval = nav.RequireFocalDistance();
			nav.EndEditing();
			return retval;
		}

		void IEditWatcher.Update(EditState.eFlag changed)
		{
			if ((changed & EditState.eFlag.eTIME_POS) != 0)
			{
				double time = m_state.Time;
				m_time_pos.Value = time;
			}
			// Scene combo sync is guarded so that IdleUpdate, which shares the flag, sees an
			// update in progress.
			if ((changed & (EditState.eFlag.eSELECTION | EditState.eFlag.eDOCUMENT_MODIFY)) != 0)
			{
				m_updating = true;
				m_scene_combo.SelectedItem = m_state.SelectedScene;
				m_updating = false;
			}
		}

		// Hooks up every event we need for the transport controls
		private void ConnectButtonClick(TransportControls.eButton button, ButtonAction action,
			string commandname, ButtonEnable enable)
		{
			LogButton b = m_transport_controls[button];
			// Clicks raised while IdleUpdate sets the check state are ignored, so only user clicks
			// run the action.
			b.Clicked += (a, e) => { if (!m_updating) action(); };
			// The name is passed by ref, so DefineMenuCommand may change it; the tooltip lookup
			// below uses the value it returns.
			m_state.DefineMenuCommand(ref commandname,
				new NWCommandEventHandler(a => action()),
				new NWCommandEventHandler(command => enable(command)));
			// Command text carries accelerator markers, so strip &
			string tooltip = NWString.GetResString(commandname);
			tooltip = tooltip.Replace("&", "");
			b.ToolTip = tooltip;
		}

		// toolbar events
		private void m_time_pos_ValueChanged(object sender, EventArgs e)
		{
			double value = m_time_pos.Value;
			// We equate this in the imaginary sense to the player time itself
			m_state.Time = value;
		}

		/// <summary>
		/// Guarded scene handler: null items or non-group data clear the selection. It is not
		/// hooked up in the constructor shown.
		/// </summary>
		private void m_scene_SelectionUpdated(IListItem listItem, bool selected)
		{
			if (!m_updating)
			{
				LcAnAnimationGroup animationGroup = null;
				if ((listItem != null) && (listItem.Data != null))
				{
					animationGroup = listItem.Data as LcAnAnimationGroup;
				}
				m_state.Selection = animationGroup;
			}
		}

		/// <summary>
		/// Clicking the button of the active mode switches editing off. Buttons outside the listed
		/// cases map to eNONE, which also clears the mode.
		/// </summary>
		private void Toolbar_EditModeChanged(eButtons button)
		{
			EditState.eEditMode mode = EditState.eEditMode.eNONE;
			switch (button)
			{
				case eButtons.eMOVE:
				case eButtons.eROTATE:
				case eButtons.eSCALE:
				case eButtons.eCOLOR:
				case eButtons.eTRANSPARENCY:
					// Relies on eButtons and eEditMode sharing numeric values for these modes.
					mode = (EditState.eEditMode)button;
					break;
				default:
					break;
			}
			if (m_state.EditMode == mode) // was (in)active
			{
				m_state.EditMode = EditState.eEditMode.eNONE;
			}
			else
			{
				m_state.EditMode = mode;
				DoEditPopups(mode);
			}
		}
		
		// When we drop into edit mode we open popup controls allowing editing using a mouse
		// Only the ones without "virtual" edit controls though
		private void DoEditPopups(EditState.eEditMode mode)
		{
			switch (mode)
			{
				case EditState.eEditMode.eCOLOR:
				case EditState.eEditMode.eTRANSPARENCY:
					// Only open popups while the status bar is hidden
					if (EditState.StatusBarHidden)
					{
						PopupClose closefn = new PopupClose(ClosedAction);
						eButtons eb = (eButtons)mode;
						LogControl buttonview = Button(eb);
						Drawing.Point screenloc = buttonview.ScreenPosition;
						// Popups are placed by their lower edge, so the Y value is moved down by
						// the button height to sit under the button.
						screenloc.Y += buttonview.Size.Height; // offscreen drawing has location set to our bottom not top
						switch (mode)
						{
							case EditState.eEditMode.eCOLOR:
								LcLVec3f colour = ColourEditBar.GetSelectedColor(SelectedAnimState.Make(m_state));
								// A null colour means the selection has no single colour to edit,
								// so no popup is opened.
								if (colour == null)
									return;
								Drawing.Color col = VecUtils.FromColorVec_0to1(colour);
								ColorPopup.Popup(screenloc, col, SetPopupColor, closefn);
								break;
							case EditState.eEditMode.eTRANSPARENCY:
								double transparency;
								if (!TransparencyEditBar.GetSelectedTransparency(SelectedAnimState.Make(m_state), out transparency))
									return;
								SliderPopup.Popup(screenloc, transparency, SetPopupTransp, closefn);
								break;
						}
					}
					break;
			}
		}

		private void SetPopupColor(Drawing.Color value)
		{
			LcLVec3f colvec = VecUtils.FromColor(value);
			ColourEditBar.SetStateColor(SelectedAnimState.Make(m_state), colvec);
		}

		private void SetPopupTransp(double value)
		{
			TransparencyEditBar.SetStateTransparency(SelectedAnimState.Make(m_state), value);
		}

		private void Toolbar_KeyFrame()
		{
			// The keyframe is wrapped in one named edit step on the roamer state. EndEdit runs
			// even if the inner method throws.
			Bridge.GetRoamerState().BeginEdit(NWString.GetResString("Animator_Keyframe"));
			try
			{
				Toolbar_KeyFrameI();
			}
			finally
			{
				Bridge.GetRoamerState().EndEdit();
			}
		}

		private void Toolbar_KeyFrameI()
		{
			// make selection path
			LcAnAnimation animation = m_state.Selection as LcAnAnimation;
			if (animation == null)
				return;
			// It's hard to centralise this because the unsigned path capability is only on the animation interface
			SavedItemPathInt path = new SavedItemPathInt();
			animation.MakePath(path);
			LcOpAnimationControllerBase control = m_state.Player;
			// make sure the player is active so the engine is available
			if (!control.IsActive())
			{
				control.OnPlay();
				control.OnPause();
			}
			LcOpAnimationEngine engine = control.GetEngine();
			LcOpAnimation object_item = engine.FindAnimation(path);
			if (object_item == null)
				return;
			// make keyframe
			LcOpAnimationKeyFrameContext context = new LcOpAnimationKeyFrameContext();
			// Only the transform part is captured. When a manipulator tool is shown, its transform
			// is used and the add is flagged as coming from the tool.
			context.SetParts(LcOpSelectionKeyFrame.Parts.eXFORM_BIT);
			LcLTransform3f tool_xform = ObjManipUpdate.GetToolTransform();
			bool active_tool_object = false;
			if (tool_xform != null)
			{
				context.SetHasTool(true);
				context.SetToolTransform(tool_xform);
				active_tool_object = true;
			}

			LcOpKeyFrame framedata = engine.CaptureKeyFrame(object_item, context);
			// If it's a camera we might have a modified camera focal distance using the navigator - fetch it and store it
			LcOpCameraKeyFrame camera = framedata as LcOpCameraKeyFrame;
			if (camera != null)
			{
				double focaldist = GetFocalDistance();
				camera.SetFocalDistance(focaldist);
			}
			// Just avoid visual stuttering if you keyframe at the end
			// while the object is being created as you might get a new end time
			// that changes the range
			using (new CenterFixer(animation))
			{
				// The Roamer state does have a navigator on the viewer so use it for active camera keyframes
				// instead of the default camera
				LcOpState rstate = Bridge.GetRoamerState();
				// A false return means nothing was added; the document is marked modified only on
				// success, otherwise an error is posted.
				if (animation.AddCoreKeyFrame(framedata, rstate, m_state.KeyFrameActiveTollerance(), active_tool_object))
				{
					m_state.SetFlag(EditState.eFlag.eDOCUMENT_MODIFY);
				}
				else
				{
					string type = framedata == null ? "(null)" : framedata.GetType().Name;
					string mess = String.Concat("Failed to add keyframe ", type, " to ", animation.GetType().ToString());
					LcUError.PostWideString(LcUSysError.Severity.eERROR, mess);
				}
			}
			// We may have deleted current keyframes or something - ensure we are current
			m_state.Update();
		}

		// Key snapping (toggle mode)
		private void Toolbar_ToggleSnap()
		{
			m_state.Snap = !m_state.Snap;
			Button(eButtons.eSNAP).Checked = m_state.Snap;
		}

		// IPlayTarget
		public void BeginPlay(double time)
		{
			// Scrubbing is locked while playing and unlocked in EndPlay.
			m_time_pos.Enabled = false;
			PlayTo(time);
		}

		public bool PlayTo(double time)
		{
			m_time_pos.Value = time;
			IdleUpdate();
			m_time_pos.Refresh();
			// Always returns true, so this target never stops playback.
			return true;
		}

		public void EndPlay()
		{
			m_time_pos.Enabled = true;
		}

		public void UpdateStatus()
		{
		}

		private void ClosedAction()
		{
			// Closing a popup leaves edit mode so the toolbar buttons uncheck.
			m_state.EditMode = EditState.eEditMode.eNONE;
		}
	}
}
