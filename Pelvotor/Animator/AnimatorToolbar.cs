

/*
 * Builds the animator toolbar and binds it to the shared EditState and Player. It holds edit mode,
 * key frame and snap buttons, a scene combo, a time entry box and transport controls. Each
 * transport button is wired through ConnectButtonClick into two named commands, one acting on the
 * state's AnPlayer and one on its Player. As an edit watcher it copies selection, time and
 * document changes into the scene combo and time box, and as a play target it lets playback drive
 * the time box. The m_updating flag marks stretches where the toolbar writes to its own controls,
 * and the scene combo and command handlers ignore events raised during them.
 */
namespace Autodesk.Pelvotor.Animator {
using PelvoTor.clr;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using System;
using System.Collections.Generic;
  /// <summary>
  ///   Toolbar
  /// </summary>
  public class AnimatorToolbar : ComponentEditToolbar, IEditWatcher, IPlayTarget {
    private LogTimeTextBox m_time_pos;
    private TransportControls m_transport_controls;
    private ScenesCombo m_scene_combo = new ScenesCombo();
    private EditState m_state;
    private Player m_player;
    private List<string> m_anim_button_commands = new List<string>();

    private bool m_updating; // to avoid callback loops in this case

    /// <summary>
    ///   Constructor
    /// </summary>
    /// <param name="state">global animator state</param>
    /// <param name="player">play state</param>
    public AnimatorToolbar(EditState state, Player player)
     : base(true) {
      Name = "AnimatorToolbar";
      IControlLayout l = BarLayout;

      m_state = state;
      // Subscribes to only these three flags, and IEditWatcher.Update below tests the same ones.
      state.Watchers.Add(this, EditState.eFlag.eSELECTION | EditState.eFlag.eTIME_POS | EditState.eFlag.eDOCUMENT_MODIFY);

      m_player = player;
      // Makes BeginPlay, PlayTo and EndPlay receive playback progress from this player.
      m_player.Targets.Add(this);

      // base edit stuff
      for (int i = 0; i != (int)eButtons.BUTTON_KEYFRAME; ++i) {
        // For example, if EditModeNames[i] were "X", this button would get the command
        // "pelvotor.animator.plugin.Animator_XMode".
        eButtons b = (eButtons)i;
        LogCommandButton lb = Button(b);
        // Relies on EditModeNames being indexed in the same order as eButtons up to BUTTON_KEYFRAME.
        lb.SetCommand("pelvotor.animator.plugin.Animator_" + EditState.EditModeNames[i] + "Mode");
      }
      Button(eButtons.BUTTON_KEYFRAME).SetCommand(AnimatorPane.CommandPrefix + "Animator_TakeKeyframe");
      Button(eButtons.BUTTON_SNAP).SetCommand(AnimatorPane.CommandPrefix + "Animator_ToggleSnap");

      l.AddSpacer();
      m_scene_combo.DefaultText = Application.Resources.GetStringSafe("Animator_NoScene");
      m_scene_combo.ToolTip = Application.Resources.GetStringSafe("Animator_SceneCombo");
      // This handler checks m_updating, so setting SelectedItem in Update does not write the
      // selection back to the state.
      m_scene_combo.SelectionChanged += delegate(object a, EventArgs b) { if (!m_updating) m_state.Selection = m_scene_combo.SelectedItem; };

      this.AddControl(m_scene_combo);
      IControlLayoutItem i1 = l.AddControl(m_scene_combo);
      i1.LayoutProperties.VerticalAlignment = AlignV.Center;

      m_scene_combo.Interface = new ScenesComboRoot();

      l.AddSpacer();

      // time entry
      m_time_pos = new LogTimeTextBox();
      this.AddControl(m_time_pos);

      // Typed times go straight to m_state.Time through m_time_pos_ValueChanged.
      m_time_pos.ValueChanged += new EventHandler(m_time_pos_ValueChanged);
      m_time_pos.ToolTip = Application.Resources.GetStringSafe("Animator_TimeText");
      IControlLayoutItem i3 = l.AddControl(m_time_pos);
      i3.LayoutProperties.VerticalAlignment = AlignV.Center;

      l.AddSpacer();

      // play controls
      m_transport_controls = new TransportControls();
      AddControl(m_transport_controls);

      // For toggling buttons the update delegate takes Enabled from OnUpdatePlay's return value
      // and On from its ref flag, so the button shows pressed while playing; the two strings are
      // the plain command name and the suffix of the prefixed animator command.
      ConnectButtonClick(TransportControls.eButton.ePLAY, delegate(LcOpAnimationControllerBase an_player) {
        an_player.OnPlay();
      }, "RoamerGUI_OM_ANIM_PLAY", "Animator_Play", delegate(ToggleCommand command, LcOpAnimationControllerBase an_player) {
        bool unusedOutbool = false;
        command.Enabled = an_player.OnUpdatePlay(ref unusedOutbool);
        command.On = unusedOutbool;
      });

      ConnectButtonClick(TransportControls.eButton.ePLAY_BACKWARDS, delegate(LcOpAnimationControllerBase an_player) {
        an_player.OnReversePlay();
      }, "RoamerGUI_OM_ANIM_REVERSE_PLAY", "Animator_PlayBack", delegate(ToggleCommand command, LcOpAnimationControllerBase an_player) {
        bool unusedOutbool = false;
        command.Enabled = an_player.OnUpdateReversePlay(ref unusedOutbool);
        command.On = unusedOutbool;
      });

      // Buttons without a running state report only whether they can act and always show as not
      // pressed.
      ConnectButtonClick(TransportControls.eButton.eTO_START, delegate(LcOpAnimationControllerBase an_player) {
        an_player.OnWindToStart();
      }, "RoamerGUI_OM_ANIM_REWIND", "Animator_ToStart", delegate(ToggleCommand command, LcOpAnimationControllerBase an_player) {
        command.Enabled = an_player.OnUpdateWindToStart();
        command.On = false;
      });

      ConnectButtonClick(TransportControls.eButton.eTO_END, delegate(LcOpAnimationControllerBase an_player) {
        an_player.OnWindToEnd();
      }, "RoamerGUI_OM_ANIM_FFORWARD", "Animator_ToEnd", delegate(ToggleCommand command, LcOpAnimationControllerBase an_player) {
        command.Enabled = an_player.OnUpdateWindToEnd();
        command.On = false;
      });

      ConnectButtonClick(TransportControls.eButton.eBACK, delegate(LcOpAnimationControllerBase an_player) {
        an_player.OnStepBack();
      }, "RoamerGUI_OM_ANIM_STEP_BACK", "Animator_Back", delegate(ToggleCommand command, LcOpAnimationControllerBase an_player) {
        command.Enabled = an_player.OnUpdateStepBack();
        command.On = false;
      });

      ConnectButtonClick(TransportControls.eButton.eFORWARD, delegate(LcOpAnimationControllerBase an_player) {
        an_player.OnStepForward();
      }, "RoamerGUI_OM_ANIM_STEP_FORWARD", "Animator_Forwards", delegate(ToggleCommand command, LcOpAnimationControllerBase an_player) {
        command.Enabled = an_player.OnUpdateStepForward();
        command.On = false;
      });

      ConnectButtonClick(TransportControls.eButton.eSTOP, delegate(LcOpAnimationControllerBase an_player) {
        an_player.OnStop();
      }, "RoamerGUI_OM_ANIM_STOP", "Animator_Stop", delegate(ToggleCommand command, LcOpAnimationControllerBase an_player) {
        command.Enabled = an_player.OnUpdateStop();
        command.On = false;
      });

      ConnectButtonClick(TransportControls.eButton.ePAUSE, delegate(LcOpAnimationControllerBase an_player) {
        an_player.OnPause();
      }, "RoamerGUI_OM_ANIM_PAUSE", "Animator_Pause", delegate(ToggleCommand command, LcOpAnimationControllerBase an_player) {
        bool unusedOutbool = false;
        command.Enabled = an_player.OnUpdatePause(ref unusedOutbool);
        command.On = unusedOutbool;
      });

      IControlLayoutItem i2 = l.AddControl(m_transport_controls);
      i2.LayoutProperties.VerticalAlignment = AlignV.Center;
    }

    /// <summary>
    ///   Refresh
    /// </summary>
    public void IdleUpdate() {
      // saved_view_anim_player is true when the animator display value has no eFRAGS bit set.
      bool anim_player = m_state.HasExternalAnimPlayer();
      bool saved_view_anim_player = ((int)LcOpAnimatorInterface.GetAnimatorInterface().GetDisplay() & (int)LcOpSimulationSource.LiveViewType.eFRAGS) == 0;

      // set as needed
      m_updating = true;
      bool has_file = m_state.HasFile();
      LcAnAnimationGroup selection = m_state.Selection;
      bool there_is = selection != null;
      bool scene = there_is && (LcAnScene.FindSceneFor(selection) != null);

      // transport state
      LcOpAnimationControllerBase player = m_player.AnPlayer;
      LogCheckBox fwd = m_transport_controls[TransportControls.eButton.ePLAY];
      bool playing_forward = false;
      // Only the ref flag is used; the enabled result is discarded, and the box is checked while
      // playback runs forward.
      player.OnUpdatePlay(ref playing_forward);
      fwd.Checked = playing_forward;

      LogCheckBox back = m_transport_controls[TransportControls.eButton.ePLAY_BACKWARDS];
      bool playing_backward = false;
      player.OnUpdateReversePlay(ref playing_backward);
      back.Checked = playing_backward;

      bool play = playing_forward || playing_backward;
      // Example: with a scene selected, no playback and eFRAGS displayed, the box is enabled.
      // Starting playback in either direction disables it, and with nothing selected it is reset
      // to 0 and disabled.
      if (!there_is) {
        m_time_pos.Value = 0.0;
        m_time_pos.Enabled = false;
      } else {
        m_time_pos.Enabled = !play && !saved_view_anim_player && scene;
      }

      // Scene choice requires an open file, no playback and neither external nor saved view
      // players; no scene needs to be selected first.
      m_scene_combo.Enabled = has_file && !play && !anim_player && !saved_view_anim_player;

      // Clears the flag set near the start of this method, so the scene combo and command handlers
      // act on events again.
      m_updating = false;
    }

    /// <summary>
    /// changed is a bit mask, so one call can refresh both controls; eTIME_POS alone only sets the
    /// time value.
    /// </summary>
    void IEditWatcher.Update(EditState.eFlag changed) {
      if ((changed & EditState.eFlag.eTIME_POS) != 0) {
        double t = m_state.Time;

        m_time_pos.Value = t;
      }
      if ((changed & (EditState.eFlag.eSELECTION | EditState.eFlag.eDOCUMENT_MODIFY)) != 0) {
        // Guards the combo's SelectionChanged handler, so that showing the state's scene does not
        // assign it back to m_state.Selection.
        m_updating = true;
        m_scene_combo.SelectedItem = m_state.SelectedScene;
        m_updating = false;
      }
    }

    public TransportControls TransportControls {
      get {
        return m_transport_controls;
      }
    }

    private delegate void ButtonAction(LcOpAnimationControllerBase player);
    private delegate void ButtonEnable(ToggleCommand command, LcOpAnimationControllerBase player);

    /// <summary>
    /// Defines two commands per button. The prefixed animator command is bound to the button, runs
    /// the action on m_state.AnPlayer, and is disabled whenever AnPlayer is not m_state.Player. The
    /// plain command runs the action on m_state.Player and is not attached to any control here.
    /// Both skip the action while m_updating is set.
    /// </summary>
    private void ConnectButtonClick(LogCommandButton button, ButtonAction action, string commandname, string animcommandname, ButtonEnable enable) {
      animcommandname = AnimatorPane.CommandPrefix + animcommandname;
      // Stores the prefixed name as built here, before DefineMenuCommand receives it by ref.
      m_anim_button_commands.Add(animcommandname);
      m_state.DefineMenuCommand(
        ref animcommandname,
        delegate(ToggleCommand command) {
          if (!m_updating) {
            action(m_state.AnPlayer);
          }
        },
        delegate(ToggleCommand command) {
          enable(command, m_state.AnPlayer);

          if (m_state.AnPlayer != m_state.Player)
            command.Enabled = false;

        }
      );
      // Uses the name as it stands after DefineMenuCommand, which takes it by ref.
      button.SetCommand(animcommandname);

      m_state.DefineMenuCommand(
        ref commandname,
        delegate(ToggleCommand command) {
          if (!m_updating) {
            action(m_state.Player);
          }
        },
        delegate(ToggleCommand command) {
          enable(command, m_state.Player);
        }
      );
    }
    /// <summary>
    /// Looks up the transport control for the enum value and forwards to the overload above.
    /// </summary>
    private void ConnectButtonClick(TransportControls.eButton button, ButtonAction action, string commandname, string animcommandname, ButtonEnable enable) {
      ConnectButtonClick(m_transport_controls[button], action, commandname, animcommandname, enable);
    }

    private void m_time_pos_ValueChanged(object sender, EventArgs e) {
      double t = m_time_pos.Value;
      m_state.Time = t;
    }

    /// <summary>
    /// A null item, null data or data that is not an LcAnAnimationGroup all clear the selection by
    /// assigning null.
    /// </summary>
    private void m_scene_SelectionUpdated(IListItem listItem, bool selected) {
      if (m_updating)
        return;

      LcAnAnimationGroup group = null;
      if ((listItem != null) && (listItem.Data != null))
        group = listItem.Data as LcAnAnimationGroup;

      m_state.Selection = group;
    }

    #region Implement IPlayTarget

    /// <summary>
    ///   Handle playback beginning
    /// </summary>
    public void BeginPlay(double time) {
      // Disabled before the first frame is shown; EndPlay enables it again.
      m_time_pos.Enabled = false;

      PlayTo(time);
    }

    /// <summary>
    ///   Handle playback realtime frame update
    /// </summary>
    public bool PlayTo(double time) {
      // Runs the full IdleUpdate on every frame, so the play buttons' checked states and the
      // enabled states follow playback; always returns true.
      m_time_pos.Value = time;
      IdleUpdate();
      m_time_pos.Refresh();

      return true;
    }

    /// <summary>
    ///   Handle playback ending
    /// </summary>
    public void EndPlay() {
      // Enabled unconditionally; the next IdleUpdate applies the usual scene and playback rules
      // again.
      m_time_pos.Enabled = true;
    }

    public void UpdateStatus() {
    }

    #endregion
  }
}
