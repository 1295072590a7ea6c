


namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using LcOpStatePart = PelvoTor.clr.LcOpPluginEnum.Part;
using LcUOption = PelvoTor.clr.LcUOption;
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common.SavedItemsGrid;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.WinformsWrappers;
    /// <summary>
    /// Providing sensitive updates
    ///  Rather than firing update everywhere, watch specific states/state watchers and push out targeted 
    ///  updates. this can shortcut some of the slower update cycles.
    /// </summary>
    public interface IEditWatcher
    {
        // provide a method  for an edit state watcher to receive an update
        void Update(EditState.eFlag flags);
    }

    public class EditState : ISavedItemElement<LcAnAnimationGroup>, IPlayTarget, IDisposable
    {
        private Dictionary<IEditWatcher, EditState.eFlag> m_watchers   = new Dictionary<IEditWatcher, eFlag>();
        private double                                    m_graph_resolution = DEFAULT_RESOLUTION;

        private eEditMode                                 m_edit_mode    = eEditMode.eNONE;
        private eFlag                                     m_changed_flag;
        private Dictionary<string, CommandHolder>         m_commands_to_hook_up = new Dictionary<string,CommandHolder>();
        private int                                       m_grid_header_size;
        private double                                    m_last_edit_time;

        private const string OPTION_SHOW_EDITBAR = "tools.animator.show_editbar";
        private const string ANIMATOR_OPTION_ROOT = "tools.animator";

        private StateWatcher                              m_animelements_watcher;
        private StateWatcher                              m_docevents_watcher;

        // hot linked selection and keys
        private IPopupMenu                                m_add_menu  = null;
        private IPopupMenu                                m_graph_menu = null;

        private EntryT<LcAnAnimationGroup>                m_selection = null;

        private LcOpAnimationControllerBase               m_player;
        private Player m_cs_player = null; //HACK for scrub handling

        // cache commands to hook up
        private bool                                      m_popup_defined = false;

        private IKeypressNavigator                        m_keypress_navigator;

        private AnimationMode                             m_animation_mode;

        private LcOpAnimationControllerBase               m_anim_player;
        private LcOpSavedViewAnimationController           m_savedview_player;
        private LcOpAnimationControllerBase               m_kept_player;
        private Transform3D                               m_working_trans = null;

        private bool                                      m_candrag_endbar;
        private bool                                      m_is_active;
        private double                                    m_last_time;
        private double                                    m_scene_last;
        private bool                                      m_snap;
        private object                                    m_clipboard = null;

        private AnimTargetHandler                         m_target_handler;

        public void DeclareCommands()
        {
            IgnoreCommandUpdates = false;

            // One command is defined per edit mode from eTRANSLATE (0) up to, but not including,
            // eNUM_BUTTONS. s_modesnames must therefore have exactly one entry per mode, in enum
            // order, or the command names will be wrong or the index will run off the end.
            for (int i = 0; i != (int)eEditMode.eNUM_BUTTONS; ++i)
            {
                // The mode is copied into a local inside the loop so that each delegate captures
                // its own value rather than the loop variable.
                eEditMode tool_mode = (eEditMode) i;
                CommandExecuteHandler clicked =
                    delegate(ToggleCommand a)
                    {
                        // Passing the mode as a toolbar button assumes that eEditMode and
                        // ComponentEditToolbar.eButtons share the same numbering.
                        // Toolbar_EditModeChanged maps the button back to a mode.
                        Toolbar_EditModeChanged((ComponentEditToolbar.eButtons)tool_mode);
                    };

                CommandCanExecuteHandler update =
                    delegate(ToggleCommand command)
                    {
                        command.Enabled = SelectEditToolsAvailable();
                        command.On = EditMode == tool_mode;
                    };

                string name = "Animator_" + s_modesnames[i] + "Mode";
                DefineMenuCommand(name, clicked, update);
            }

            DefineMenuCommand(
                "Animator_TakeKeyframe",
                delegate(ToggleCommand a) { this.TakeKeyframe(); },
                Keyframe_CmdUI);

            DefineMenuCommand(
                "Animator_ToggleSnap",
                delegate(ToggleCommand a) { Snap = !Snap; },
                ToggleSnap_CmdUI);
        }

        public bool IgnoreCommandUpdates { get; set; }

        public static string[] EditModeNames { get { return s_modesnames; } }

        private bool KeyframeCaptureAvailable()
        {
            // if there's something selected & we're not previewing its animation
            bool external_anim = HasExternalAnimPlayer();

            // we can only do this in a live mode (if we're in a file/etc mode])
            bool simulation =
                (LcOpAnimatorInterface.GetAnimatorInterface().GetDisplay() & LcOpSimulationSource.DisplayType.ePLAYER) == 0;

            bool player_update_play = false;
            m_player.OnUpdatePlay(ref player_update_play);

            bool player_update_reverse = false;
            m_player.OnUpdateReversePlay(ref player_update_reverse);

            bool play_play = player_update_play | player_update_reverse;

            return ((Selection is LcAnAnimation)
                && !play_play
                && !external_anim
                && !simulation);
        }

        private bool SelectEditToolsAvailable()
        {
            bool simulation =
                (LcOpAnimatorInterface.GetAnimatorInterface().GetDisplay() & LcOpSimulationSource.DisplayType.ePLAYER) == 0;

            bool external_anim = HasExternalAnimPlayer();

            bool player_update_play = false;
            m_player.OnUpdatePlay(ref player_update_play);

            bool player_update_reverse = false;
            m_player.OnUpdateReversePlay(ref player_update_reverse);

            bool play_play = player_update_play | player_update_reverse;

            bool selection_mdl_space = (Selection is LcAnSelectionAnim);


            return (!play_play) && selection_mdl_space && !external_anim && !simulation;
        }

        /// <summary>
        /// Invoked when the user changes the animation edit mode.
        /// </summary>
        /// <param name="button">The new edit mode.</param>
        private void Toolbar_EditModeChanged(ComponentEditToolbar.eButtons button)
        {
            eEditMode new_mode = eEditMode.eNONE;
            if (button == ComponentEditToolbar.eButtons.BUTTON_TRANSLATE)
            {
                new_mode = eEditMode.eTRANSLATE;
            }
            else if (button == ComponentEditToolbar.eButtons.BUTTON_ROTATE)
            {
                new_mode = eEditMode.eROTATE;
            }
            else if (button == ComponentEditToolbar.eButtons.BUTTON_SCALE)
            {
                new_mode = eEditMode.eSCALE;
            }
            else if (button == ComponentEditToolbar.eButtons.BUTTON_COLOR)
            {
                new_mode = eEditMode.eCOLOR;
            }
            else if (button == ComponentEditToolbar.eButtons.BUTTON_TRANSPARENCY)
            {
                new_mode = eEditMode.eTRANSPARENCY;
            }
           
            // Choosing the mode that is already active toggles it off, so a second click on the
            // same tool returns to eNONE.
            if (this.EditMode == new_mode)
            {
                // stop - existing state is same as new state
                this.EditMode = eEditMode.eNONE;
                return;
            }

            // otherwise, notify that it's changed to a state we know works, or none
            this.EditMode = new_mode;

            // Popups are only shown for a mode that has just been turned on, never when a mode is
            // toggled off.
            DoEditPopups(new_mode);
        }

        public static double GetFocalDistance()
        {
            LcOaViewer view = Autodesk.Pelvotor.Api.Application.MainDocument.State.GetViewer();
            if (view == null)
                return 0;

            LcNvNavigator navigator = view.GetNavigator();
            if (navigator == null)
                return 0;
               
            double focal = navigator.RequireFocalDistance();
            return focal;
        }
        
        private void DoEditPopups(eEditMode mode)
        {
            // Only the colour and transparency modes have popups; the gizmo modes are edited in
            // the viewport.
            if (mode != eEditMode.eCOLOR && mode != eEditMode.eTRANSPARENCY)
                return;

            // abort when the toolbar is visible (hidden method are preferable to the toolbar)
            if (!StatusBarHidden)
                return;

            ManipPopup.PopupClose closeup =
                delegate()
                {
                    EditMode = EditState.eEditMode.eNONE;
                };

            System.Drawing.Point p = System.Windows.Forms.Cursor.Position;

            switch (mode)
            {
                case eEditMode.eCOLOR:
                    Autodesk.Pelvotor.Api.Color lorravexColour = ColourEditBar.GetSelectedColor(SelectedAnimState.Make(this));
                    // With no colour to start from, no popup is shown, and the mode stays set
                    // without a closing callback.
                    if (lorravexColour == null)
                        return;

                    System.Drawing.Color drawingColour = VecUtils.FromColorVec_0to1(lorravexColour);
                    ColorPopup.Popup(p, drawingColour, SetPopupColor, closeup);
                     break;
                case eEditMode.eTRANSPARENCY:
                    double transparency;
                    
                    if (!TransparencyEditBar.GetSelectedTransparency(SelectedAnimState.Make(this), out transparency))
                        return;
                    
                    SliderPopup.Popup(p, transparency, SetPopupTransp, closeup);
                    break;
            }
        }

        private void SetPopupColor(System.Drawing.Color value)
        {
            Autodesk.Pelvotor.Api.Color c = VecUtils.FromColor(value);
            ColourEditBar.SetStateColor(SelectedAnimState.Make(this), c);
        }

        private void SetPopupTransp(double value)
        {
            TransparencyEditBar.SetStateTransparency(SelectedAnimState.Make(this), value);
        }

        /// <summary>
        /// Sets a keyframe at the current time
        /// </summary>
        public void TakeKeyframe()
        {

            // Command UI updates are suppressed while the edit is open, and BeginEdit and EndEdit
            // bracket the capture as one undoable step. If Toolbar_KeyFrameI throws, EndEdit and
            // the reset of IgnoreCommandUpdates are still reached.
            IgnoreCommandUpdates = true;

            LcOpState state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            string name = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(AnimatorPane.CommandPrefix + "Animator_TakeKeyframe");
            state.BeginEdit(name);

            try
            {
                Toolbar_KeyFrameI();
            }
            finally
            {
                state.EndEdit();

                IgnoreCommandUpdates = false;
            }

            return;
        }

        private void Toolbar_KeyFrameI()
        {
            // get animation
            LcAnAnimation anim = Selection as LcAnAnimation;
            if (anim == null)
                return;

            SavedItemPathInt selectionPath = new SavedItemPathInt();
            LcOpSavedItem.MakePath(anim, selectionPath);

            // keys are a bit of a problem for viewpoint/roamer animations, 
            // since the roamer hasn't been evaluated
            // HCU_238 & HCU_475
            // Allow the roamer to restore the camera in case we're stopped
            LcOpAnimationControllerBase playerExternal = Player;
            // A stopped player is briefly played and then paused so that it becomes active and the
            // camera is evaluated before the keyframe is captured.
            if (!playerExternal.IsActive())
            {
                playerExternal.OnPlay();
                playerExternal.OnPause();
            }

            // create a keyframe
            LcOpAnimationEngine engine = playerExternal.GetEngine();
            LcOpAnimation LcAnimation = engine.FindAnimation(selectionPath);
            if (LcAnimation == null)
                return;

            // Only capture things that Pelvotor cares about.
            LcOpAnimationKeyFrameContext context = new LcOpAnimationKeyFrameContext();
            context.SetParts(LcOpSelectionKeyFrameParts.eCAMERA | LcOpSelectionKeyFrameParts.eSECTION_PLANE | LcOpSelectionKeyFrameParts.eELEMENTS);

            // The live gizmo transform takes priority over the handler's cached transform. When
            // neither exists, the captured state is used without a tool override.
            Transform3D tool_trans = GizmoUtils.GetActiveGizmoTransform();
            if (tool_trans == null)
                tool_trans = m_target_handler.CachedTransform;

            if (tool_trans != null)
            {
                context.SetHasTool(true);
                context.SetToolTransform(tool_trans);
            }

            LcOpKeyFrame LcKeyFrame = engine.CaptureKeyFrame(LcAnimation, context);
            LcOpCameraKeyFrame cameraKeyFrame = LcKeyFrame as LcOpCameraKeyFrame;
            if (cameraKeyFrame != null)
            {
                // set focal length
                double zoom = EditState.GetFocalDistance();
                cameraKeyFrame.SetFocalDistance(zoom);
            }

            // CenterFixer wraps the insertion for the lifetime of the using block, as it does
            // around every other structural edit here.
            using (new CenterFixer(anim))
            {
                LcOpState state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                bool override_transform = tool_trans != null;
                // The merge tolerance scales with zoom. At the default resolution of 0.03125 it is
                // 3 × 0.03125 = 0.09375 seconds.
                if (!anim.AddCoreKeyFrame(LcKeyFrame, state, KeyFrameActiveTollerance(), override_transform))
                {
                    String frame_class = LcKeyFrame != null ? LcKeyFrame.GetType().Name : "(null)";
                    String fail_msg = "Failed to add keyframe " + frame_class + " to " + anim.GetType();
                    LcUError.PostWideString(LcUSysErrorSeverity.eERROR, fail_msg);
                    return;
                }
            }
            this.SetFlag(eFlag.eDOCUMENT_MODIFY);

            // for simulations, there's no re-evaluation unless time changes ..
            Update();
        }

        public void Keyframe_CmdUI(ToggleCommand command)
        {
            command.On = false;
            command.Enabled = KeyframeCaptureAvailable();
        }

        public void ToggleSnap_CmdUI(ToggleCommand command)
        {
            command.Enabled = true;
            command.On = Snap;
        }


        public EditState()
        {
            // declare all the data watcher options we have
            LcUOption.DefineBoolean(OPTION_SHOW_EDITBAR, true);
            LcUOption.SetHelpIdForSet(ANIMATOR_OPTION_ROOT, "plugin_HELP_ANIMATOR_OPTIONS");

            // First get animation player watchers

            m_animelements_watcher = new StateWatcher();
            LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;

            // This watcher reacts only to changes in the saved-animations element, through
            // AnimElemsChanged.
            m_animelements_watcher.BeginWatch(doc, LcOpStatePart.ePART_NONE);
            m_animelements_watcher.AddWatch(LcAnSavedAnimationsElement.GetClass());

            m_animelements_watcher.OnNotifyElem +=
            new StateWatcher.NotifyElemEvent(delegate(LcOpElementClass a, LcOpStatePart b, LcOpStateAccess e)
            {
                AnimElemsChanged();
            }
            );

            m_docevents_watcher = new StateWatcher();
            // This second watcher follows file load and append events, which reset the selection
            // through FileChanged.
            m_docevents_watcher.BeginWatch(doc, LcOpStatePart.ePART_NONE);
            m_docevents_watcher.AddWatch(doc.GetAppendFileEvent());
            m_docevents_watcher.AddWatch(doc.GetLoadFileEvent());

            m_docevents_watcher.OnNotify +=
                new StateWatcher.NotifyPartsEvent(delegate(LcOpStatePart a, LcOpStateAccess b) { FileChanged(); });

            m_anim_player = new LcAnPlayer(doc);
            m_savedview_player = doc.GetSavedViewAnimationController();

            // Setting Mode here assigns m_player. It has to run before DeclareCommands and before
            // anything else reads Player.
            Mode = AnimationMode.eANIMATOR;

            DeclareCommands();
        }

        public enum AnimationMode
        {
            eANIMATOR,  // regular animator track mode
            eVIEWPOINT, // record from roamer into a saved viewpoint's animator track
        };

        public void SetMode(AnimationMode mode)
        {
            Mode = mode;
        }

        public AnimationMode Mode
        {
            get { return m_animation_mode; }
            // Setting the mode only swaps m_player when no external player is switched in.
            // Otherwise the new value is stored and applied when RestoreAnimPlayer is called.
            protected set
            {
                m_animation_mode = value;
                // setting a mode mostly means that we need to update flags & re-establish anything
                // dependent on which is player
                if (m_kept_player != null)
                {
                    // don't change the player if we've got an external player set.
                    // animator is no longer managing the player, but the animator mode will
                    // update when Restore is called
                    return;
                }

                switch (m_animation_mode)
                {
                    case AnimationMode.eANIMATOR:
                        m_player = m_anim_player;
                        break;
                    case AnimationMode.eVIEWPOINT:
                        m_player = m_savedview_player;
                        break;
                }
            }
        }

        // add a watcher
        public Dictionary<IEditWatcher, eFlag> Watchers
        {
            get { return m_watchers; }
        }

        public void Update()
        {
            // The document's gizmo type can be changed outside this class, so the edit mode is
            // brought back in line with it before flags are sent out.
            if (IsGizmoState(this.m_edit_mode))
            {
                //sanity check - if we've been handling gizmo edits & somehow the mode was switched, 
                //revert back to the neutral mode.
                LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                LcOpKernelToolGizmoType type = doc.GetGizmoType();

                if (type != LcOpKernelToolGizmoType.eANIMATOR_GIZMO_TRANSLATE 
                    && type != LcOpKernelToolGizmoType.eANIMATOR_GIZMO_ROTATE 
                    && type != LcOpKernelToolGizmoType.eANIMATOR_GIZMO_SCALE)
                {
                    m_edit_mode = eEditMode.eNONE;
                    m_changed_flag |= eFlag.eEDIT_MODE;
                }
                else
                {
                    // check that we're still in the correct mode
                    eEditMode gizmo_mode = (eEditMode)((int)type - (int)LcOpKernelToolGizmoType.eANIMATOR_GIZMO_TRANSLATE);
                    if (gizmo_mode != m_edit_mode)
                    {
                        m_edit_mode = gizmo_mode;
                        m_changed_flag |= eFlag.eEDIT_MODE;
                    }
                }
            }

            // The flags are read and cleared before watchers are called, so any flag a watcher
            // sets during its update is kept for the next Update and not lost.
            eFlag changed_flag = m_changed_flag;
            m_changed_flag = 0;
            if (changed_flag != 0)
            {
                // On new file or file update, need to reset resolution. fixes HCU_236
                if ((changed_flag & eFlag.eFILE) != 0)
                    m_graph_resolution = DEFAULT_RESOLUTION;

                // time is dodgy if we don't have a file or selection
                // if we do, init the animation player
                if ((changed_flag & (eFlag.eSELECTION | eFlag.eDOCUMENT_MODIFY | eFlag.eFILE)) != 0)
                {
                    InitPlayer();
                }


                // A watcher is only called when one of its subscribed flags changed, but it
                // receives the whole changed set.
                foreach (KeyValuePair<IEditWatcher, eFlag> p in this.Watchers)
                {
                    if ((p.Value & changed_flag) != 0)
                        p.Key.Update(changed_flag);
                }
            }
        }

        // database of edit mode
        public eEditMode EditMode
        {
            get { return m_edit_mode; }
            set
            {
                LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                LcOpKernelToolGizmoType type = LcOpKernelToolGizmoType.eGIZMO_NONE;

                // Entering a gizmo mode sets the document gizmo. Leaving one for a non-gizmo mode
                // clears it. Switching between two non-gizmo modes leaves the document gizmo as it
                // is.
                if (IsGizmoState(value))
                {
                    switch (value)
                    {
                        case eEditMode.eTRANSLATE:
                            type = LcOpKernelToolGizmoType.eANIMATOR_GIZMO_TRANSLATE;
                            break;
                        case eEditMode.eROTATE:
                            type = LcOpKernelToolGizmoType.eANIMATOR_GIZMO_ROTATE;
                            break;
                        case eEditMode.eSCALE:
                            type = LcOpKernelToolGizmoType.eANIMATOR_GIZMO_SCALE;
                            break;
                        default:
                            // This branch cannot be reached, because IsGizmoState admits only the
                            // three cases above.
                            throw new ArgumentException("Not gizmo type");
                    }
                    doc.SetGizmoType(type);
                }
                else if (IsGizmoState(m_edit_mode))
                {
                    doc.SetGizmoType(LcOpKernelToolGizmoType.eGIZMO_NONE);
                }

                m_edit_mode = value;
                m_changed_flag |= eFlag.eEDIT_MODE;
            }

        }

        public bool Snap
        {
            get { return m_snap; }
            set
            {
                m_snap = value;
                // Snapping is applied only to the rotation gizmo. If that gizmo does not exist
                // yet, only the flag is stored.
                LcOpGizmo gizmo = GizmoUtils.GetGizmo(LcOpKernelToolGizmoType.eANIMATOR_GIZMO_ROTATE);
                if (gizmo != null)
                    gizmo.EnableSnapping(value);
            }
        }

        public int GridHeaderSize
        {
            get { return m_grid_header_size; }
            set
            {
                if (m_grid_header_size != value)
                {
                    m_grid_header_size = value;
                    m_changed_flag |= eFlag.eZOOM;
                }
            }
        }



        public Transform3D WorkingTempTransform
        {
            get { return m_working_trans; }

            set
            {
                if (value == null)
                {
                    m_working_trans = null;
                    return;
                }

                if (m_working_trans == null)
                    m_working_trans = new Transform3D();

                // The stored transform is the caller's object itself, not a copy.
                m_working_trans = value;
            }
        }

        public void ClearWorkingTempTransform() { WorkingTempTransform = null; }

        public void SetFlag(eFlag flag)
        {
            m_changed_flag |= flag;

            // changed the selection/animation/file; 
            // any player is now out of date; invalidate it
            if ((flag & (eFlag.eSELECTION | eFlag.eDOCUMENT_MODIFY | eFlag.eFILE)) != 0)
            {
                m_is_active = false;
            }
        }

        public double Time
        {
            get
            {
                if (!IsActive())
                    return m_last_edit_time;

                return m_player.GetPosition();
            }
            set
            {
                // The requested time is always recorded, so it survives while the player is
                // inactive and is restored by InitPlayer.
                m_last_edit_time = value;
                // time is dodgy if we don't have a file or selection
                // if we do, set the position.
                if (IsActive())
                {
                    double old_pos = m_player.GetPosition();
                    if (old_pos != value)
                    {
                        m_player.SetPosition(value);
                    }
                }
                SetFlag(eFlag.eTIME_POS);
            }
        }

        public bool HasTime
        {
            get { return HasSelection(); }
        }

        public bool IsPlaying
        {
            get
            {
                if (!m_player.IsActive())
                    return false;

                bool player_update_play = false;
                m_player.OnUpdatePlay(ref player_update_play);

                bool player_update_reverse = false;
                m_player.OnUpdateReversePlay(ref player_update_reverse);

                return player_update_play | player_update_reverse;
            }
        }

        public double GraphResolution
        {
            get { return m_graph_resolution; }
            set
            {
                // The value is clamped to 0.0001–10000 seconds per pixel. Every change raises
                // eZOOM, even when the value is unchanged.
                value = Math.Max(value, GRAPH_MIN_RESOLUTION);
                value = Math.Min(value, GRAPH_MAX_RESOLUTION);

                m_graph_resolution = value;
                SetFlag(eFlag.eZOOM);
            }
        }

        public const double GRAPH_MIN_RESOLUTION = 0.0001;
        public const double GRAPH_MAX_RESOLUTION = 10000.0;

        /// <summary>
        /// One pixel equals 1/32 second. This is also what a file change resets the zoom to.
        /// </summary>
        public const double DEFAULT_RESOLUTION = 0.03125; // = 1 (sec) /0x20  (32 frames a second)

        // measured in gui-pixels; the tollerance between whether
        // an animation is set, on any translation, scrub or 
        private const double KEYFRAME_STOMP_THRESHOLD = 3; // in pixels

        public static bool StatusBarHidden
        {
            get { return !LcUOption.GetBoolean(OPTION_SHOW_EDITBAR); }
        }

        public void SetGraphResolutionSafe(double size)
        {
            if (size > GRAPH_MAX_RESOLUTION)
                size = GRAPH_MAX_RESOLUTION;
            else if (size < GRAPH_MIN_RESOLUTION)
                size = GRAPH_MIN_RESOLUTION;
            this.GraphResolution = size;
        }

        public void ZoomBy(double factor)
        {
            // A zero or negative factor would fail the clamp or flip the scale. For example, a
            // factor of 2 on the default gives 0.0625.
            if (factor <= 0)
                throw new ArgumentException("Zoom must be a positive non-zero value");

            double size = this.GraphResolution * factor;
            this.SetGraphResolutionSafe(size);
        }

        // currently used selection
        public LcAnAnimationGroup Selection
        {
            get { return m_selection != null ? m_selection.ItemT : null; }
            set
            {
                // Assigning a selection always forces animator mode, which takes the player back
                // from the saved-viewpoint player.
                Mode = AnimationMode.eANIMATOR; // hmm... selection is mode
                SetSelection(value, true);
            }
        }

        /// <summary>
        /// Sets the currently selected item, but doesn't sync up the selection hot-link
        /// </summary>
        /// <param name="selection"></param>
        public void SetSelectionNoSelUpdate(LcAnAnimationGroup selection) { SetSelection(selection, false); }

        public void UpdateActiveSelection()
        {
            LcAnSelectionAnim selAnim = Selection as LcAnSelectionAnim;
            if (selAnim != null)
            {
                Selection selection = selAnim.GetSelection();
                Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.CopyFrom(selection);
            }
        }

        // scene of selected thing
        public LcAnScene SelectedScene
        {
            get { return LcAnScene.FindSceneFor(Selection); }
        }
        #region util methods

        // add current selection to item
        public void Add()
        {
            IPopupMenu menu = GetAddMenu();

            Point p = System.Windows.Forms.Cursor.Position;
            menu.ShowPopupMenu(p, String.Empty);
        }


        // delete an anim/group item
        // make something else current
        public void Delete(LcAnAnimationGroup anim)
        {
            if (anim == null)
                return;

            // Folders and scenes that still have children are only deleted after the user confirms
            // with Yes.
            if (anim as LcAnFolder != null ||
                anim as LcAnScene != null)
            {
                int child_count = anim.Children.Count;
                if (child_count != 0)
                {
                    string warn_format = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Animator_DeleteWarning{0}");
                    string msg = String.Format(warn_format, anim.DisplayName);

                    if (NWMessageBox.Show(msg,
                                          Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Animator_Product"),
                                          DialogButtons.YesNo,
                                          NWMessageBox.Icon.Question) == NWDialogResult.No)
                        return; // abort!
                }
            }

            // The index is found by native identity. If the item is not among its parent's
            // children, index equals count and is passed on as it is.
            GroupItem parent = anim.Parent;
            int count = parent.Children.Count;

            int index = 0;
            for (; index != count; ++index)
            {
                if (NativeHandle.ReferenceEquals(parent.Children[index], anim))
                    break;
            }

            bool was_selected = NativeHandle.ReferenceEquals(anim, Selection);

            LcOpState doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            if (LcAnSavedAnimationsElement.DeleteItem(doc, parent, index))
            {
                // replace selection with the next item
                if (was_selected)
                {
                    // The selection moves to the next sibling, then to the previous one, and then
                    // to the parent. For example, deleting index 2 of 3 leaves count 2, so the
                    // item at index 1 is selected.
                    --count;
                    if (index < count) { Selection = (LcAnAnimationGroup)parent.Children[index]; }
                    else if (count != 0) { Selection = (LcAnAnimationGroup)parent.Children[index - 1]; }
                    else { Selection = parent as LcAnAnimationGroup; }
                }
            }
        }

        public void AddScene()
        {
            FolderItem root = AnimGroupEnumerator.Root;
            int rootLength = root != null ? root.Children.Count : 0;

            LcAnAnimationGroup item = new LcAnScene();

            // inserting after selected scene; otherwise create a scene at the root
            GroupItem parent = AnimGroupEnumerator.Root;
            // The index stays at -1 when neither a scene nor a scene folder is selected, and the
            // new scene is then appended at the end of the root.
            int index = -1;

            if (parent != null)
            {
                // Add scenes into a folder
                LcAnScene selScene = SelectedScene;
                if (selScene != null)
                {
                    parent = selScene.Parent;
                    index = parent.Children.IndexOf(selScene) + 1;
                }
                else
                {
                    LcAnSceneFolder selSceneFolder = Selection as LcAnSceneFolder;
                    if (selSceneFolder != null)
                    {
                        parent = selSceneFolder;
                        index = 0;
                    }
                }
            }

            if (index < 0)
                index = rootLength;

            string name = MakeUniqueName(parent, LcOpSavedItem.GetSavedItemType(item), Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Animator_SceneName{0}"));
            item.DisplayName = name;

            LcOpState state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            SavedItem added = LcAnSavedAnimationsElement.InsertItemCopy(state, parent, index, item);

            this.Selection = (LcAnAnimationGroup)added;
        }

        public void AddSceneFolder()
        {
            LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;

            // if there's something selected (and it's a scene), make sure we find it
            GroupItem parent = AnimGroupEnumerator.Root;
            LcAnScene scene = SelectedScene;

            if (scene != null)
            {
                GroupItem realParent = scene.Parent;
                if (realParent != null)
                    parent = realParent;
            }

            LcAnSceneFolder folder = new LcAnSceneFolder();
            folder.DisplayName = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Animator_SceneFolder"); ;

            // When no scene is selected, IndexOf(null) gives -1 and the +1 turns it into 0, which
            // inserts the folder first.
            int index = parent != null ? (parent.Children.IndexOf(scene) + 1) : 0;
            SavedItem added = LcAnSavedAnimationsElement.InsertItemCopy(state, parent, index, folder);
            this.Selection = (LcAnAnimationGroup)added;
            this.SetFlag(eFlag.eEDITOR_NEW);
        }

        public LcAnAnimationGroup AddAnimType(Type type, bool select, string namekey)
        {
            System.Reflection.ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
            LcAnAnimationGroup group = (LcAnAnimationGroup)constructor.Invoke(null);

            // Inside AnimEditLock the item is inserted as a copy, and the returned instance
            // replaces the prototype so that later calls act on the stored item.
            using (new AnimEditLock())
            {
                string name;
                if (!String.IsNullOrEmpty(namekey))
                {
                    name = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(namekey);
                }
                else
                {
                    // untranslated name
                    name = type.Name;
                    // Without a resource key, the type name with a leading "LcAn" stripped is used
                    // as the name, and a debug error is posted.
                    if (name.IndexOf("LcAn") == 0)
                        name = name.Remove(0, 4);

                    LcUError.PostWideString(LcUSysErrorSeverity.eERROR, name + " - shouldn't have untranslated names");
                }

                group.DisplayName = name;

                // cache off index & parent, so we can make a viable selection & friendly name
                GroupItem parentSet;
                SavedItem LcInserted;
                int index = AddToSelected(group, name, out parentSet, out LcInserted);
                // -1 means nothing is selected or both insertion points failed. No flags are set
                // in that case.
                if (index == -1)
                    return null;
                else
                    group = (LcAnAnimationGroup)LcInserted;
            }

            if (select)
                this.Selection = group;
            SetFlag(eFlag.eEDITOR_NEW);

            // SetActive is called on the inserted copy, after selection.
            group.SetActive(true);

            return group;
        }

        public void AddBlankCameraAnim()
        {
            AddAnimType(typeof(LcAnCameraAnim), true, "Animator_CameraName");
        }

        public void AddCameraAnimFromCurrent()
        {
            // build saved viewpoint animation from the current one.
            LcOpSavedViewAnimation LcAnimator = new LcOpSavedViewAnimation();
            LcOpState state = Autodesk.Pelvotor.Api.Application.MainDocument.State;

            SavedViewpointAnimation viewpointAnim = GetViewpointAnim();
            if (viewpointAnim == null)
                return;

            LcAnimator.SetAnimation(viewpointAnim, state);

            // A viewpoint animation with no keyframes produces no new camera animation.
            int count = LcAnimator.GetNumKeyFrames();
            if (count == 0)
                return;

            using (new AnimEditLock())
            {
                // new animation's endpoints are the current viewpoint
                LcAnCameraAnim anim = (LcAnCameraAnim)AddAnimType(typeof(LcAnCameraAnim), true, "Animator_CameraName");
                if (anim == null)
                    return;

                for (int i = 0; i != count; ++i)
                {
                    LcOpKeyFrame item = LcAnimator.GetKeyFrame(i);
                    // A tolerance of 0 means that no copied keyframe merges with its neighbours.
                    anim.AddCoreKeyFrame(item, state, 0.0, true);
                }
            }
        }

        public SavedViewpointAnimation GetViewpointAnim()
        {
            LcOpCurrentAnimationElement element = LcOpCurrentAnimationElement.Get(Autodesk.Pelvotor.Api.Application.MainDocument.State);
            if (element == null)
                return null;

            return element.Get();
        }

        public void AddSelectionAnim(bool fromSearchSet)
        {
            // get snapshop of current geometry selection
            Selection selection = KernelSelection(fromSearchSet);
            if (selection == null)
                return;


            // new group is a mix of geometry + transforms
            LcAnSelectionAnim anim = (LcAnSelectionAnim)AddAnimType(typeof(LcAnSelectionAnim), false, "Animator_SelectionAnimName{0}");
            if (anim == null)
                return;

            anim.SetSelection(selection);

            Selection = anim;
        }

        public static Selection KernelSelection(bool asSearchSet)
        {
            Document doc = Autodesk.Pelvotor.Api.Application.MainDocument;
            Selection selection;
            if (asSearchSet)
                selection = doc.CurrentSelection.CreateCopy();
            else
            {
                ModelItemCollection items = doc.CurrentSelection.SelectedItems;
                selection = new Selection();
                selection.CopyFrom(items);
            }

            // An empty selection returns null, so no selection animation gets created for nothing.
            if (selection.IsClear)
                return null;

            return selection;
        }

        public Selection CurrentAnimGeomSelection()
        {
            LcAnSelectionAnim anim = Selection as LcAnSelectionAnim;
            if (anim == null)
                return null;

            Selection sel = anim.GetSelection();
            return sel;
        }

        public void UpdateAnimFromSelection(bool asSearchSet)
        {
            LcAnSelectionAnim anim = Selection as LcAnSelectionAnim;
            Selection selection = KernelSelection(asSearchSet);

            if (anim != null && selection != null)
            {
                anim.SetSelection(selection);
                // The player is rebuilt straight away, because SetSelection does not raise any
                // flag.
                InitPlayer();
            }
        }


        // helper: add an item we've created into the current selection set
        // returns position of inserted item, in the set parent set it's 
        // parent.
        public int AddToSelected(SavedItem item, string name, out GroupItem addedTo, out SavedItem added_copy)
        {
            LcAnAnimationGroup sel = Selection;
            if (sel == null)
            {
                added_copy = null;
                addedTo = null;
                return -1;
            }

            LcOpState state = Autodesk.Pelvotor.Api.Application.MainDocument.State;

            // inserting into folders/scenes always valid
            if (sel as LcAnFolder != null ||
                sel as LcAnScene != null)
            {
                int index = sel.Children.Count;
                string finalName = MakeUniqueName(sel, LcOpSavedItem.GetSavedItemType(item), name);
                item.DisplayName = finalName;

                // replace selection with a safe copy of the working anim
                added_copy = LcAnSavedAnimationsElement.InsertItemCopy(state, sel, index, item);
                if (added_copy != null)
                {
                    addedTo = sel;
                    return index;
                }
                // else fall through, and try to see if we can insert at the current sel level
            }

            // see if we can insert into the parent of the selected item
            GroupItem parent = sel.Parent;

            string transName = MakeUniqueName(parent, LcOpSavedItem.GetSavedItemType(item), name);
            item.DisplayName = transName;

            // Inserting just after the selected item keeps new siblings next to it.
            int posIndex = parent.Children.IndexOf(sel) + 1;
            added_copy = LcAnSavedAnimationsElement.InsertItemCopy(state, parent, posIndex, item);

            if (added_copy != null)
            {
                addedTo = parent;
                return posIndex;
            }

            added_copy = null;
            addedTo = null;
            return -1;
        }

        public bool HasSelection() { return Selection != null; }

        public bool HasScene() { return SelectedScene != null; }

        public bool IsActive() { return m_is_active; }

        public bool HasFile()
        {
            LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            return !doc.IsEmpty();
        }

        #endregion

        #region Player cache

        public LcOpAnimationControllerBase Player
        {
            get { return this.m_player; }
        }

        public LcOpAnimationControllerBase AnPlayer
        {
            get { return this.m_anim_player; }
        }


        #endregion
        public IKeypressNavigator KeypressNavigator
        {
            get { return m_keypress_navigator; }
            set { m_keypress_navigator = value; }
        }

        // make a animation player
        // reuse animations If we're hooking  animation of 
        // the same classes 
        public void InitPlayer()
        {
            // whatever we're playing, it is no longer valid
            LcAnPlayer animPlayer = m_player as LcAnPlayer;
            // Players other than LcAnPlayer have no scene to set up and are simply marked active.
            if (null == animPlayer)
            {
                m_is_active = true;
                return;
            }

            // pull out the active scene
            LcAnScene scene = SelectedScene;

            // out of scope of objects in scene:
            double scene_endframe = 0;
            if (scene != null)
            {
                this.ResetSceneLastTime();

                if (scene.IsInfinite())
                    // solve/cope case when we're initially running the player before we have our scene range
                    // set. (If there's a scene we need to hook it up to the player time range, but use
                    // the overall scene size(s) for display. this is ` special case for Timeline, which makes 
                    // scene ends feel more liveable as a scene is
                    // chopped short
                    scene_endframe = -1;
                else if (scene.HasEndTime())
                    scene_endframe = scene.GetEndTime();
                else
                    scene_endframe = m_scene_last;
            }

            // The time is read before SetAnimation, which may reset it, and then written back so
            // the current frame is kept. This read happens while m_is_active may still be false,
            // so m_last_edit_time is what gets restored.
            double last_time = Time;
            this.m_is_active = animPlayer.SetAnimation(scene, null, scene_endframe);
            m_player.SetPosition(last_time); // restore current frame

            // scene is referencing something we don't have the animation for; don't hook up hte 
            // traversal of the animation tracks
            if (scene != null)
            {
                bool scene_hasendtime = scene.HasEndTime();
                // A stored end time of zero or less counts as no end time and is cleared, which
                // also disables dragging the end bar.
                if (scene_hasendtime && scene.GetEndTime() <= 0)
                {
                    scene.ClearEndTime();
                    scene_hasendtime = false;
                }

                m_candrag_endbar = scene_hasendtime;
                if (scene_hasendtime)
                {
                    m_last_time = scene.GetEndTime();
                }
                else
                {
                    if (!scene.IsInfinite())
                    {
                        LcAnKeyFrame key = scene.GetFinalKeyFrame();
                        // Without an explicit end time, the bound is the last keyframe's time, or
                        // 0 seconds when there are none. An infinite scene keeps the previous
                        // bound.
                        m_last_time = (key != null) ? key.GetTime() : 0; // no keyframes = 0 seconds
                    }
                }
            }
        }

        public double LastTimeBound
        {
            get { return m_last_time; }
            set { m_last_time = value; }
        }

        public static bool IsGizmoState(EditState.eEditMode state)
        {
            return state == EditState.eEditMode.eTRANSLATE ||
                            state == EditState.eEditMode.eROTATE ||
                            state == EditState.eEditMode.eSCALE;
        }

        public double LastSceneTime
        {
            get
            {
                // While an external player is in use, the scene's computed duration is used
                // instead of the cached value.
                if (HasExternalAnimPlayer())
                {
                    // if we have a scene, we should be able to get an authorative size on its duration
                    LcAnScene scene = SelectedScene;
                    if (scene != null)
                        return scene.CalcDuration(false);
                }
                return m_scene_last;
            }
            set
            {
                m_scene_last = value;
                // update scene's end time
                LcAnScene scene = SelectedScene;
                if (scene != null)
                {
                    scene.SetEndTime(m_scene_last);
                }

                // Writing the end time also marks the document as modified, which triggers
                // InitPlayer on the next Update.
                SetFlag(eFlag.eTIME_POS | eFlag.eDOCUMENT_MODIFY);
            }
        }

        public void ResetSceneLastTime()
        {
            ResetSceneLastTime(false);
        }

        public void ResetSceneLastTime(bool ignoreExplicitTime)
        {
            // work out the correct time for the enfd of a scene; if it's explicitly
            // sent, then don't count stuff past that time.
            LcAnScene scene = SelectedScene;
            if (scene == null)
            {
                m_scene_last = 0;
                return;
            }

            m_scene_last = scene.CalcDuration(scene.IsInfinite(), ignoreExplicitTime);
        }

        // put in a separate operation...
        // if the user has the end position for the animation clamped
        public bool CanDragEndBar
        {
            get
            {
                return m_candrag_endbar;
            }
            set
            {
                m_candrag_endbar = value;
            }
        }

        #region Clipboard

        public object Clipboard
        {
            get { return m_clipboard; }
            set { m_clipboard = value; }
        }

        #endregion

        #region Command Utilities

        // shortcuts to define menu commands for easier command/update hook-up
        public bool DefineMenuCommand(string command, CommandExecuteHandler clickmethod)
        {
            return DefineMenuCommand(ref command, clickmethod, null);
        }

        public bool DefineMenuCommand(ref string command, CommandExecuteHandler clickmethod)
        {
            return DefineMenuCommand(ref command, clickmethod, null);
        }

        public bool DefineMenuCommand(string command, CommandExecuteHandler clickmethod, CommandCanExecuteHandler updatemethod)
        {
            return DefineMenuCommand(ref command, clickmethod, updatemethod);
        }

        public bool DefineMenuCommand(ref string command, CommandExecuteHandler clickmethod, CommandCanExecuteHandler updatemethod)
        {
            BaseCommand c = GetCommand(command);
            // The name is looked up first with the animator prefix and then without one. A match
            // rewrites the ref name to the full command id.
            if (c == null)
                c = GetRoamerCommand(command);

            if (c != null)
            {
                command = c.CommandId;
                return CommandManager.AddCommandHandlers(command, clickmethod, updatemethod);
            }

            // Commands that are not registered yet are queued once under their leaf name for
            // InitializeCachedCommands. The first handlers queued win, and false is returned.
            if (!m_commands_to_hook_up.ContainsKey(command))
            {
                CommandHolder h = new CommandHolder();
                h.m_name = command;
                h.m_clicked = clickmethod;
                h.m_update = updatemethod;

                m_commands_to_hook_up[command] = h;
            }
            
            return false;
        }

        public void DefineCommonPopups()
        {
            // This runs once. Both the add menu and the graph menu call it the first time they are
            // created.
            if (m_popup_defined == false)
            {
                CommandCanExecuteHandler enablesel =
                delegate(ToggleCommand command)
                {
                    command.Enabled = HasSelection();
                };

                // need to be able to Add
                CommandCanExecuteHandler enableadd =
                    delegate(ToggleCommand command)
                    {
                        command.Enabled = CanAddType(LcOpSavedItemTypesType.eTYPE_ANIM_CAMERA_AN);
                    };

                CommandCanExecuteHandler enableadddolly =
                    delegate(ToggleCommand command)
                    {
                        command.Enabled = CanAddType(LcOpSavedItemTypesType.eTYPE_ANIM_CAMERA_AN) && GetViewpointAnim() != null;
                    };

                CommandCanExecuteHandler enableaddclip =
                    delegate(ToggleCommand command)
                    {
                        command.Enabled = CanAddType(LcOpSavedItemTypesType.eTYPE_ANIM_SECTION_AN);
                    };


                // can add scene, given we've got a scene in this document
                CommandCanExecuteHandler enableaddscene =
                    delegate(ToggleCommand command)
                    {
                        command.Enabled = HasScene() && HasSelectionTypeSelected();
                    };
                
                // can update if anim selected
                CommandCanExecuteHandler updateAnimFields_CmdUI =
                    delegate(ToggleCommand command)
                    {
                       command.Enabled = HasSelection() && this.Selection is LcAnScene;
                    };

                CommandCanExecuteHandler canchange_CmdUI =
                    delegate(ToggleCommand command)
                    {
                       command.Enabled = HasSelection() && this.Selection is LcAnAnimation;
                    };

                CommandCanExecuteHandler canchange_scene_CmdUI =
                    delegate(ToggleCommand command)
                    {
                       command.Enabled = HasSelection() && 
                            (this.Selection is LcAnAnimation || this.Selection is LcAnScene);
                    };
                    
                CommandCanExecuteHandler enablechangetranspose =
                    delegate(ToggleCommand command)
                    {
                        command.Enabled = HasSelection() && !(this.Selection is LcAnSceneFolder);
                    };
                
                // add/delete actions are an action on among all animations/group items. Restrict them to the 
                // current document
                CommandCanExecuteHandler hasdoc_CmdUI =
                    delegate(ToggleCommand command)
                    {
                        command.Enabled = Autodesk.Pelvotor.Api.Application.MainDocument != null && Autodesk.Pelvotor.Api.Application.MainDocument.State != null && !Autodesk.Pelvotor.Api.Application.MainDocument.State.IsEmpty();
                    };



                DefineMenuCommand("Animator_AddScene", delegate(ToggleCommand a) { AddScene(); }, hasdoc_CmdUI);
                DefineMenuCommand("Animator_AddCameraAnimBlank", delegate(ToggleCommand a) { AddBlankCameraAnim(); }, enableadd);
                DefineMenuCommand("Animator_AddCameraAnimFromViewpoint", delegate(ToggleCommand a) { AddCameraAnimFromCurrent(); }, enableadddolly);
                DefineMenuCommand("Animator_AddSelectionFromCurrentSelection",
                    delegate(ToggleCommand a) { AddSelectionAnim(false); },
                    enableaddscene);
                DefineMenuCommand("Animator_AddSelectionFromSelectionSet",
                    delegate(ToggleCommand a) { AddSelectionAnim(true); },
                    enableaddscene);
                DefineMenuCommand("Animator_AddClipAnim",
                    delegate(ToggleCommand a) { AddAnimType(typeof(LcAnClipAnim), true, "Animator_SectionPlaneName"); },
                    enableaddclip);
                DefineMenuCommand("Animator_AddFolder",
                    delegate(ToggleCommand a) { AddAnimType(typeof(LcAnFolder), true, "Animator_FolderName{0}"); },
                    enablechangetranspose);
                DefineMenuCommand("Animator_AddSceneFolder", delegate(ToggleCommand a) { AddSceneFolder(); }, hasdoc_CmdUI);

                DefineMenuCommand("Animator_UpdateSelectionFromCurrentSelection", delegate(ToggleCommand a) { UpdateAnimFromSelection(false); }, enableaddscene);
                DefineMenuCommand("Animator_UpdateSelectionFromSelectionSet", delegate(ToggleCommand a) { UpdateAnimFromSelection(true); }, enableaddscene);


                
                // cut/copy/paste: implemented via the ScenePicker
                DefineMenuCommand("Animator_AnimCut", delegate(ToggleCommand a) { SceneCut(); }, enablesel);
                DefineMenuCommand("Animator_AnimCopy", delegate(ToggleCommand a) { SceneCopy(); }, enablesel);
                DefineMenuCommand("Animator_AnimPaste", delegate(ToggleCommand a) { ScenePaste(); },
                    delegate(ToggleCommand command)
                    {
                        command.Enabled = CanPasteScene();
                    }
                    );
                // manipulate the current selection directly from the context menu; effectively the same
                // as a toggle button
                DefineMenuCommand("Animator_AnimDelete", delegate(ToggleCommand a) { Delete(Selection); }, enablesel);
                DefineMenuCommand("Animator_AnimActive", delegate(ToggleCommand a) { ToggleSelectedAnimField("Active"); }, canchange_CmdUI);
                DefineMenuCommand("Animator_AnimLoop", delegate(ToggleCommand a) { ToggleSelectedAnimField("Looped"); }, canchange_scene_CmdUI);
                DefineMenuCommand("Animator_AnimPingPong", delegate(ToggleCommand a) { ToggleSelectedAnimField("PingPong"); }, canchange_scene_CmdUI);
                DefineMenuCommand("Animator_AnimInfinite", delegate(ToggleCommand a) { ToggleSelectedAnimField("Infinite"); }, updateAnimFields_CmdUI);

                m_popup_defined = true;
            }
        }

        private delegate bool GetBool();
        private delegate void SetBool(bool set);

        public static BaseCommand GetCommand(string leafName)
        {
            return CommandUtils.GetCommand(leafName, AnimatorPane.CommandPrefix);
        }

        public static BaseCommand GetRoamerCommand(string leafName)
        {
            return CommandUtils.GetCommand(leafName, String.Empty);
        }

        public void InitializeCachedCommands()
        {
            // The queue is copied first because matched entries are removed from the dictionary
            // while the loop runs.
            List<CommandHolder> holders = new List<CommandHolder>(m_commands_to_hook_up.Values);
            foreach (CommandHolder h in holders)
            {
                if (DefineMenuCommand(
                    h.m_name,
                    (CommandExecuteHandler)h.m_clicked,
                    (CommandCanExecuteHandler)h.m_update))
                {
                    m_commands_to_hook_up.Remove(h.m_name);
                }
            }
        }
        #endregion

        #region control methods
        public static IPopupMenu GetMenu(string leafname)
        {
            return CommandUtils.GetMenu(leafname, AnimatorPane.CommandPrefix);
        }

        public LcAnKeyFrame CurrentKeyFrame()
        {
            return KeyFrameAt(Selection as LcAnAnimation, Time, KeyFrameActiveTollerance());
        }

        // if There are issues with persisting, use warn-stomp to hash out duplication warnings
        public bool SetKeyFrame(LcAnKeyFrame keyframe, AnimEditLock olock, bool warnStomp, LcAnKeyFrame oldframe)
        {
            LcAnAnimation LcAnimation = Selection as LcAnAnimation;

            SavedItemPathInt path = new SavedItemPathInt();
            LcOpSavedItem.MakePath(LcAnimation, path);

            LcOpState app = Autodesk.Pelvotor.Api.Application.MainDocument.State;

            // locate any existing keyframe at current time
            double tollerance = KeyFrameActiveTollerance();
            double keyTime = keyframe.GetTime();
            LcAnKeyFrame existing = LcAnimation.KeyFrameAt(keyTime, tollerance);

            // overwriting existing keyframe with an equivalent is the same as inserting;
            // otherwise the overwrite code shouldn't be able to engage at this point
            if (existing != null && NativeHandle.ReferenceEquals(existing, oldframe))
                existing = null;

            bool delete_at_time = existing != null;

            // if we're going to delete something, warn about it
            if (existing != null && warnStomp)
            {
                String format = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Animator_ReplaceKeyFrameAt{0}");
                String message = String.Format(format, keyTime.ToString());
                NWDialogResult result = NWMessageBox.Show(message, DialogButtons.YesNoCancel);

                switch (result)
                {
                    // No keeps the existing key and inserts alongside it. Cancel aborts without
                    // any change.
                    case NWDialogResult.No: delete_at_time = false; break;
                    case NWDialogResult.Yes: delete_at_time = true; break;
                    case NWDialogResult.Cancel: return false;
                }
            }

            if (delete_at_time)
            {
                int index = LcAnimation.Children.IndexOf(existing);
                LcAnSavedAnimationsElement.DeleteItem(app, LcAnimation, index);

                LcAnimation = null;
            }

            // but since changequery adds a new item, this cures the problem.
            // Possible also that changequery doesn't like adding to an object it already knows about.
            LcAnimation =
                (LcAnAnimation)LcAnSavedAnimationsElement.Get(app).Get(path);

            return LcAnSavedAnimationsElement.InsertItem(app, LcAnimation, LcAnimation.Children.Count, keyframe);
        }

        public LcAnKeyFrame KeyFrameAt(LcAnAnimation anim, double time, double tollerance)
        {
            if (anim == null)
                return null;

            return anim.KeyFrameAt(time, tollerance);
        }


        /// If I grab a key at time T, then drag it at less-than-key
        /// resolution, I should still be editing the key at time T, even
        /// though that time is inside the dead-zone around the key.
        /// Therefore, KeyFrameActiveTollerance should be how close two KEY
        /// frames must be before they are merged when I move one over another,
        /// NOT how close a keyframe has to be to a location before it is
        /// grabbed.
        public double KeyFrameActiveTollerance()
        {
            return GraphResolution * KEYFRAME_STOMP_THRESHOLD;
        }
        #endregion

        #region ISavedItemElement<LcAnAnimationGroup> Members

        bool ISavedItemElement<LcAnAnimationGroup>.MoveItem(GroupItem parent, int index, LcAnAnimationGroup item)
        {
            using (new CenterFixer(item))
            {
                LcOpState app = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                return LcAnSavedAnimationsElement.MoveItem(app, parent, index, item);
            }
        }

        bool ISavedItemElement<LcAnAnimationGroup>.InsertItem(GroupItem parent, int index, LcAnAnimationGroup item)
        {
            using (new CenterFixer(item))
            {
                LcOpState app = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                return LcAnSavedAnimationsElement.InsertItem(app, parent, index, item);
            }
        }

        bool ISavedItemElement<LcAnAnimationGroup>.ReplaceElement(LcAnAnimationGroup target, LcAnAnimationGroup newitem)
        {
            using (new CenterFixer(newitem))
            {
                LcOpState app = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                return LcAnSavedAnimationsElement.ReplaceItem(app, target, newitem);
            }
        }

        LcAnAnimationGroup ISavedItemElement<LcAnAnimationGroup>.GetItem(LcUInt32Vector path)
        {
            LcAnSavedAnimationsElement root = null;

            LcOpState app = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            root = LcAnSavedAnimationsElement.Get(app);
            if (root == null)
                return null;

            LcAnAnimationGroup item = root.Get(path) as LcAnAnimationGroup;
            if (item == null)
            {
                LcUError.PostWideString(LcUSysErrorSeverity.eERROR, "Couldn't dereference item: " + path.ToString());
            }
            return item;
        }

        LcAnAnimationGroup ISavedItemElement<LcAnAnimationGroup>.Copy(LcAnAnimationGroup from)
        {
            LcAnAnimationGroup copy = (LcAnAnimationGroup)from.CreateCopy();
            return copy;
        }
        #endregion

        #region Change Handler

        ///
        /// We're here either through the watcher hook up, or the manual command Update
        ///

        private void FileChanged()
        {
            SetFlag(eFlag.eFILE);

            // clear out anything selected to prevent undue confusion
            Selection = null;
        }

        private void AnimElemsChanged()
        {
            m_changed_flag |= eFlag.eDOCUMENT_MODIFY;

            // make sure our animation combo is updated too
            TreeComboCommand animations = Autodesk.Pelvotor.Animator.EditState.GetCommand("Animator_AnimationsTreeCombo") as TreeComboCommand;
            if (animations != null)
            {
                animations.TreeIterator = AnimationsTreeIteratorRoot.GetRootItem();
                animations.SelectedItem = null;
            }
            Update();
        }
        #endregion

        #region utility methods

        private IPopupMenu GetAddMenu()
        {
            if (m_add_menu == null)
            {
                m_add_menu = GetMenu("Animator_AddMenu");
                DefineCommonPopups();
            }
            return m_add_menu;
        }

        private IPopupMenu GetGraphMenu()
        {
            if (m_graph_menu == null)
            {
                m_graph_menu = GetMenu("Animator_GraphMenu");
                DefineCommonPopups();
            }
            return m_graph_menu;
        }

        // do we have a selection type that this panel filters for
        private bool HasSelectionTypeSelected()
        {
            Document doc = Autodesk.Pelvotor.Api.Application.MainDocument;


            return !doc.CurrentSelection.IsClear;
        }

        private bool CanAddType(LcOpSavedItemTypesType type)
        {
            // get scene off the current selection group
            LcAnScene scene = SelectedScene;
            if (scene == null)
                return false;

            if (type == LcOpSavedItemTypesType.eTYPE_ANIM_SECTION_AN && !scene.CanAddClipAnim())
                return false;
            if (type == LcOpSavedItemTypesType.eTYPE_ANIM_CAMERA_AN &&
                !scene.CanAddCameraAnim())
                return false;

            return scene.CanAddType((int)type);
        }

        private void ToggleSelectedAnimField(string boolfield)
        {
            LcAnAnimationGroup anim = Selection;
            if (anim == null)
                return;


            Type t = anim.GetType();

            // need to apply the change via copying, since there's
            // no public interface to set the state on disk
            LcAnAnimationGroup copy = (LcAnAnimationGroup)anim.CreateCopy();

            // The getter reads the live item, while the setter writes a copy that then replaces
            // the original. A field without matching Is/Set methods makes this a no-op.
            GetBool getter = (GetBool)Delegate.CreateDelegate(typeof(GetBool), anim, "Is" + boolfield, false, false);
            SetBool setter = (SetBool)Delegate.CreateDelegate(typeof(SetBool), copy, "Set" + boolfield, false, false);

            if (getter == null || setter == null)
                return;

            // modifying underlying object after
            setter(!getter());
            LcOpState document = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            bool changed = LcAnSavedAnimationsElement.ReplaceItemWithCopy(document, anim, copy);
        }

        // make name unique in parent set of same type!
        // It's maybe important that these are unique as they're used as a link from 
        // controls -> selection manager

        private string MakeUniqueName(GroupItem parentSet, int type, string transString)
        {
            // Names without a {0} placeholder are returned unchanged and are not checked for
            // uniqueness.
            if (transString.IndexOf("{0}") == -1)
                return transString;

            if (parentSet == null)
                return String.Format(transString, 1.ToString());

            // Counting starts at the number of same-type siblings plus one. For example, with 2
            // scenes it tries "3", then "4", and so on until no child has that name.
            uint indexer = LcOpGroupItem.GetCountOfType(parentSet, type, false) + 1;
            string name;
            do
            {
                name = String.Format(transString, indexer.ToString());
                ++indexer;
            }
            while (parentSet.Children.IndexOfDisplayName(name) != -1);

            return name;
        }

        private void SetSelection(LcAnAnimationGroup value, bool updateKernelSel)
        {
            // Setting the same item again does nothing and raises no eSELECTION.
            if (!NativeHandle.ReferenceEquals(value, m_selection != null ? m_selection.ItemT : null))
            {
                if (value == null)
                {
                    // hanging on to last edit whilst removing selection fixes
                    if (m_player.IsActive())
                        m_last_edit_time = m_player.GetPosition();

                    m_selection = null;
                }
                else
                {
                    m_selection = new EntryT<LcAnAnimationGroup>(value, this);

                    // now synchronize the selection
                    if (updateKernelSel)
                        UpdateActiveSelection();

                    SavedItemReference reference = new SavedItemReference();

                    LcOpState app = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                    LcAnSavedAnimationsElement.Get(app).MakePath(value, reference);

                    // hook up the sim-settings panel activeselection to the animator selection, so they
                    // don't conflict, only go to the simulation ujsle
                    LcOpAnimatorInterface.GetAnimatorInterface().SetCurrentAnimation(reference);
                }

                SetFlag(eFlag.eSELECTION);
            }
        }

        #endregion

        #region Saved viewpoint recorder

        internal void RecordAnimation()
        {
            Mode = AnimationMode.eVIEWPOINT;
            m_savedview_player.OnRecord();
        }

        internal bool IsRecording()
        {
            return m_savedview_player.IsRecording();
        }

        public void SwitchAnimPlayer(LcOpAnimationControllerBase player, Player cs_player)
        {
            // Only one level of switching is kept. Calling this twice loses the first kept player.
            m_kept_player = this.m_player;
            m_player = player;
            m_cs_player = cs_player;
            m_player.AddObserver(cs_player);
        }

        public void RestoreAnimPlayer()
        {
            if (m_cs_player != null)
            {
                m_player.RemoveObserver(m_cs_player);
                m_cs_player = null;
            }

            m_player = m_kept_player;
            m_kept_player = null;
            Mode = m_animation_mode;

            // invalidate player config via selection way to trigger graph reload
            m_is_active = false;
            SetFlag(eFlag.eSELECTION);
        }

        public bool HasExternalAnimPlayer() { return m_kept_player != null; }

        #endregion

        // cut/copy/paste
        private void SceneCopy()
        {
            LcAnAnimationGroup selection = Selection;
            if (selection != null)
            {
                Clipboard = selection.CreateCopy();
            }
        }

        private void SceneCut()
        {
            SceneCopy();
            // Cut takes the copy before the delete, and the delete may still be declined by the
            // confirm dialog.
            Delete(Selection);
        }

        private void ScenePaste()
        {
            LcAnAnimationGroup search = Clipboard as LcAnAnimationGroup;
            if (search == null)
                return;

            LcAnAnimationGroup selection = this.Selection;
            if (selection == null)
                return;

            LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;

            // need to adjust height for result to be sensible
            using (new CenterFixer(search))
            {
                // Each paste inserts a fresh copy, so the clipboard can be pasted many times.
                SavedItem item = search.CreateCopy();

                // pasting into a folder makes sense; paste it in
                if (LcOpGroupItem.CanAddType(selection, LcOpSavedItem.GetSavedItemType(item)))
                {
                    // give it a unique name among direct children of the current folder
                    (item as GroupItem)?.MakeDisplayNameUnique(selection);

                    // insert into selection at 0
                    LcAnSavedAnimationsElement.InsertItemCopy(doc, selection, 0, item);
                }
                // else, other items are only meaningful at 'root' level, so predicate paste to the parent
                // of the selected item
                else
                {
                    GroupItem parent = selection.Parent;
                    if (parent == null)
                        return;

                    int index = (parent.Children.IndexOf(selection)) + 1;
                    if (LcOpGroupItem.CanAddType(parent, LcOpSavedItem.GetSavedItemType(item)))
                    {
                        (item as GroupItem)?.MakeDisplayNameUnique(parent);
                        LcAnSavedAnimationsElement.InsertItemCopy(doc, parent, index, item);
                    }
                }
            }
        }

        // can paste if we have something suitable in the cut buffer, but back out if selection isn't valid,
        //  or would be a no-op
        private bool CanPasteScene()
        {
            LcAnAnimationGroup cut = Clipboard as LcAnAnimationGroup;
            if (cut == null)
                return false;

            LcAnAnimationGroup selection = Selection;
            if (selection == null)
                return false;

            LcAnScene scene = LcAnScene.FindSceneFor(selection);

            // if we're inserting into the current selection, the destination selection has to be a folder
            int type = LcOpSavedItem.GetSavedItemType(cut);
            if (LcOpGroupItem.CanAddType(selection, type))
            {
                // allowable to add to current selection, if the scene takes it; the scene is
                // dereferenced here without a null check
                return SceneCanAdd(scene, type);
            }

            // load failed? maybe it's OK to paste after the current selection's item
            GroupItem parent = selection.Parent;
            if ((parent == null))
                return false;

            if (!LcOpGroupItem.CanAddType(parent, type))
                return false;

            // The scene-level clip and camera checks apply to a paste beside the selection too.
            return scene == null || SceneCanAdd(scene, type);
        }

        // The scene-level checks for a pasted clip or camera animation; other types always pass.
        private static bool SceneCanAdd(LcAnScene scene, int type)
        {
            if (type == (int)LcOpSavedItemTypesType.eTYPE_ANIM_SECTION_AN && !scene.CanAddClipAnim())
                return false;

            if (type == (int)LcOpSavedItemTypesType.eTYPE_ANIM_CAMERA_AN && !scene.CanAddCameraAnim())
                return false;

            return true;
        }

        #region IPlayTarget Members

        void IPlayTarget.BeginPlay(double time)
        {
            this.Time = time;
        }

        bool IPlayTarget.PlayTo(double time)
        {
            this.Time = time;
            return true;
        }

        void IPlayTarget.EndPlay()
        {
        }
        #endregion

        public void UpdateStatus()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            m_animelements_watcher.Dispose();
            m_docevents_watcher.Dispose();

            m_player.Dispose();
            m_anim_player.Dispose();
        }

        #endregion

        // Marked as departing from the normal rules of PascalCaseNaming
        private static string[] s_modesnames = new string[] { "Translate", "Rotate", "Scale", "Color", "Transparency" };

        // Marked as departing from the normal rules of PascalCaseNaming
        public enum eEditMode
        {
            /// <summary>
            /// -1 keeps eNONE out of the 0-based range that is used to index s_modesnames and map
            /// gizmo types.
            /// </summary>
            eNONE = -1,
            eTRANSLATE = 0,
            eROTATE,
            eSCALE,
            eCOLOR,
            eTRANSPARENCY,
            /// <summary>
            /// This is the count of the modes above, and it is also the loop bound in
            /// DeclareCommands.
            /// </summary>
            eNUM_BUTTONS // equivalent to checker count
        }

        [Flags]
        public enum eFlag
        {
            eEDIT_MODE = 0x01,
            eSELECTION = 0x02,
            eTIME_POS = 0x04,
            eZOOM = 0x08,
            eGIZMO_EDIT = 0x10,
            eDOCUMENT_MODIFY = 0x100,
            eEDITOR_NEW = 0x200,
            eGRID_CHANGED = 0x400,
            eFILE = 0x800,
        }


        private struct CommandHolder
        {
            public string m_name;
            public System.Delegate m_clicked;
            public System.Delegate m_update;
        }

        public AnimTargetHandler TargetHandler
        {
            set { m_target_handler = value;  }
        }
     }
}
