/*
 * Holds the animator editor's shared state: the selected animation group, the edit mode mirrored
 * to the kernel gizmo, the time position, the graph zoom and the player that drives playback.
 * Setters and SetFlag only accumulate eFlag bits in m_changed_flag. Update drains those bits,
 * resyncs the gizmo mode, resets zoom on a file change, reinitialises the player on selection,
 * document or file changes, then calls each registered IEditWatcher whose mask overlaps. Two
 * StateWatchers on the roamer document feed in saved-animation edits and file load/append events.
 * Tool methods create, move, delete and paste saved items through LcAnSavedAnimationsElement, and
 * menu commands are queued until CommandsLoaded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using PelvoTor.clr;
using PelvoTor.CommonGUI;
using PelvoTor.CommonGUI.SavedItemsGrid;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.OdViewDll;
using PelvoTor.Gui.ToolkitWrappers;
using System.Drawing;
using PelvoTor.RoamerGUI;

namespace PelvoTor.Animator
{
    #region EditState

    /// <summary>
    /// Acts as the element the saved-items grid edits through (ISavedItemElement) and as the target
    /// that playback drives (IPlayTarget), both funnelling into the same selection and Time state.
    /// </summary>
    public class EditState : ISavedItemElement<LcAnAnimationGroup>, IPlayTarget, IDisposable
    {
        /// <summary>
        /// The players are created before Mode is assigned, because the Mode setter picks m_player
        /// from m_anim_player or m_savedview_player.
        /// </summary>
        public EditState()
        {
            // Registers the boolean option with default true in the active profile;
            // StatusBarHidden reads it back inverted.
            LcUOption.DefineBoolean(OPTION_SHOW_EDITBAR,
                true, LcUOptionSet.Profile.ACTIVE);
            //Watch for animation element changes
            m_animelements_watcher = new StateWatcher();
            LcOwDocument roamer = Bridge.GetRoamerState();
            m_animelements_watcher
                .BeginWatch(roamer,
                            LcOpPluginEnum.Part.LcAnAnimatorPluginPart);
            // Only the saved-animations element class in the animator plugin part is watched, so
            // edits to saved animation items reach AnimElemsChanged.
            m_animelements_watcher.AddWatch(LcAnSavedAnimationsElement.GetClass());

            // The notification arguments are ignored; any change runs AnimElemsChanged, which
            // calls Update straight away rather than waiting for the next external Update.
            m_animelements_watcher.OnNotify +=
                (a, b, e, x) => AnimElemsChanged();
            m_docevents_watcher = new StateWatcher();
            m_docevents_watcher
                .BeginWatch(roamer,
                            LcOpPluginEnum.Part.LcOpCoreKernelPart);
            // Append and load file events on the kernel part both route to FileChanged, which
            // clears the selection.
            m_docevents_watcher.AddWatch((LcOpStateEvent)roamer.GetAppendFileEvent());
            m_docevents_watcher.AddWatch((LcOpStateEvent)roamer.GetLoadFileEvent());

            m_docevents_watcher.OnNotify +=
                (a, b, e, x) => FileChanged();

            m_anim_player = new LcAnPlayer(Bridge.GetRoamerState());
            m_savedview_player = roamer.GetSavedViewAnimationController();

            // This assignment must come last: m_kept_player is still null here, so the setter
            // actually installs m_anim_player as m_player.
            Mode = AnimationMode.eANIMATOR;
        }

        /// <summary>
        /// Public entry point for changing the mode, since the Mode setter is protected.
        /// </summary>
        public void SetMode(AnimationMode mode)
        {
            Mode = mode;
        }

        public AnimationMode Mode
        {
            get { return m_animation_mode; }
            protected set
            {
                m_animation_mode = value;

                // While an external player is swapped in through SwitchAnimPlayer, the mode is
                // still recorded but m_player is left alone; RestoreAnimPlayer then applies the
                // recorded mode.
                if (m_kept_player != null)
                    return;

                // AnimationMode has exactly these two members, so every recorded mode selects a
                // player here.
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

        /// <summary>
        /// Each watcher is stored with the mask of flags it cares about. For example, a watcher
        /// registered with eZOOM | eTIME_POS is called after GraphResolution changes, but not after
        /// an EditMode change.
        /// </summary>
        public Dictionary<IEditWatcher, eFlag> Watchers
        {
            get { return m_watchers; }
        }

        /// <summary>
        /// Processes pending change flags in a fixed order: gizmo sync, then resolution reset, then
        /// player reinitialisation, then watcher callbacks. Watchers therefore always see a player
        /// already rebuilt for the new selection or file.
        /// </summary>
        public void Update()
        {
            // Only applies while a gizmo mode is current. If the kernel's gizmo was switched off
            // elsewhere, the default branch maps it to eNONE and the editor leaves gizmo mode too.
            if (IsGizmoState(m_edit_mode))
            {
                //Keep the edit mode in sync with the kernel's gizmo.
                LcOpKernelTool.GizmoType gtype = ((LcOpKernelTool)Bridge.GetRoamerState()).GetGizmoType();
                eEditMode kernel_mode;
                switch (gtype)
                {
                    case LcOpKernelTool.GizmoType.eGT_MOVE:
                        kernel_mode = eEditMode.eTRANSLATE;
                        break;
                    case LcOpKernelTool.GizmoType.eGT_ROTATE:
                        kernel_mode = eEditMode.eROTATE;
                        break;
                    case LcOpKernelTool.GizmoType.eGT_SCALE:
                        kernel_mode = eEditMode.eSCALE;
                        break;
                    default:
                        kernel_mode = eEditMode.eNONE;
                        break;
                }

                if (kernel_mode != m_edit_mode)
                {
                    m_edit_mode = kernel_mode;
                    m_changed_flag |= eFlag.eEDIT_MODE;
                }
            }

            // The pending bits are cleared before any work runs. Flags raised during InitPlayer or
            // inside a watcher's Update are then kept for the next Update instead of being wiped.
            eFlag flags = m_changed_flag;
            m_changed_flag = (eFlag)0;
            if (flags == (eFlag)0)
                return;

            // The field is assigned directly rather than through GraphResolution, so a file change
            // raises no extra eZOOM; watchers learn of it through eFILE.
            if ((flags & eFlag.eFILE) != 0)
            {
                //Reset the animation resolution.
                m_graph_resolution = DEFAULT_RESOLUTION;
            }

            // These are the same three bits that SetFlag uses to mark the player inactive;
            // InitPlayer recomputes m_is_active and the end-time bounds.
            if ((flags & (eFlag.eSELECTION | eFlag.eDOCUMENT_MODIFY | eFlag.eFILE)) != 0)
            {
                InitPlayer();
            }

            // Watchers must not add or remove entries in Watchers from their own Update, because
            // changing a Dictionary while a foreach enumerates it throws
            // InvalidOperationException.
            foreach (KeyValuePair<IEditWatcher, eFlag> e in Watchers)
            {
                if ((e.Value & flags) != 0)
                    e.Key.Update(flags);

            }
        }

        /// <summary>
        /// Setting a gizmo mode pushes the matching gizmo type to the kernel. Moving from a gizmo
        /// mode to a non-gizmo mode clears the kernel gizmo. eEDIT_MODE is raised even when the
        /// value is unchanged.
        /// </summary>
        public eEditMode EditMode
        {
            get { return m_edit_mode; }
            set
            {
                if (IsGizmoState(value))
                {
                    // The same (GizmoType)(-1) value is passed below when leaving a gizmo mode.
                    LcOpKernelTool.GizmoType gtype = (LcOpKernelTool.GizmoType)(-1);
                    switch (value)
                    {
                        case eEditMode.eTRANSLATE:
                            gtype = LcOpKernelTool.GizmoType.eGT_MOVE;
                            break;
                        case eEditMode.eROTATE:
                            gtype = LcOpKernelTool.GizmoType.eGT_ROTATE;
                            break;
                        case eEditMode.eSCALE:
                            gtype = LcOpKernelTool.GizmoType.eGT_SCALE;
                            break;
                        default:
                            // Reached only if IsGizmoState accepts a mode that this switch does
                            // not map.
                            throw new System.ArgumentException("Not gizmo type");
                    }

                    ((LcOpKernelTool)Bridge.GetRoamerState()).SetGizmoType(gtype);
                }
                else
                {
                    // For eNONE, eCOLOR or eTRANSPARENCY, the kernel gizmo is touched only when
                    // coming from a gizmo mode. Switching between colour and transparency
                    // therefore leaves the kernel alone.
                    if (IsGizmoState(m_edit_mode))
                    {
                        ((LcOpKernelTool)Bridge.GetRoamerState()).SetGizmoType((LcOpKernelTool.GizmoType)(-1));
                    }
                }

                m_edit_mode = value;
                m_changed_flag |= eFlag.eEDIT_MODE;
            }
        }

        /// <summary>
        /// The value is forwarded only to the rotate gizmo; when no rotate gizmo exists, only the
        /// field changes. No change flag is raised.
        /// </summary>
        public bool Snap
        {
            get { return m_snap; }
            set
            {
                m_snap = value;
                LcOpGizmo rotate = (LcOpGizmo)OdViewDll.ObjManipUpdate
                                       .GetGizmo(LcOpKernelTool.GizmoType.eGT_ROTATE);
                if (rotate!=null)
                {
                    rotate.EnableSnapping(value);
                }

            }
        }

        /// <summary>
        /// eZOOM is raised only when the size actually changes, so assigning the same value causes
        /// no watcher work.
        /// </summary>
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

        /// <summary>
        /// The setter keeps its own LcLTransform3f, created on the first non-null assignment and
        /// reused afterwards. It loads the incoming value with SetValue instead of storing the
        /// caller's object; assigning null discards it.
        /// </summary>
        public LcLTransform3f WorkingTempTransform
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
                {
                    m_working_trans = new LcLTransform3f();
                }

                m_working_trans.SetValue(value);
            }
        }

        public void ClearWorkingTempTransform()
        {
            WorkingTempTransform = null;
        }

        /// <summary>
        /// Flags accumulate until Update. Selection, document and file changes also mark the player
        /// inactive, so Time falls back to m_last_edit_time until InitPlayer reactivates it.
        /// </summary>
        public void SetFlag(eFlag flag)
        {
            m_changed_flag |= flag;
            if ((flag & (eFlag.eSELECTION | eFlag.eDOCUMENT_MODIFY | eFlag.eFILE)) != 0)
            {
                m_is_active = false;
            }
        }

        /// <summary>
        /// While inactive, the getter returns the last edited time. The setter always records it,
        /// so InitPlayer can restore it. Example: after a selection change, Time reads a stored
        /// 2.5; InitPlayer sets the new animation and then calls SetPosition(2.5).
        /// </summary>
        public double Time
        {
            get { return !IsActive() ? m_last_edit_time : m_player.GetPosition(); }
            set
            {
                m_last_edit_time = value;
                if (IsActive())
                {
                    double curr_pos = m_player.GetPosition();

                    //This can happen with tiny differences or with interval issues, so need to compare
                    if (curr_pos != value)
                    {
                        m_player.SetPosition(value);
                    }
                }
                // eTIME_POS is raised even when the player is inactive or the position was already
                // equal, so watchers still refresh.
                SetFlag(eFlag.eTIME_POS);
            }
        }

        /// <summary>
        /// A time position exists only when an animation group is selected.
        /// </summary>
        public bool HasTime
        {
            get { return HasSelection(); }
        }

        /// <summary>
        /// An inactive player never counts as playing. Otherwise the forward and reverse play
        /// states are read through the ref outputs of OnUpdatePlay and OnUpdateReversePlay.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                if (!m_player.IsActive())
                    return false;

                bool fwd = false;
                m_player.OnUpdatePlay(ref fwd);
                bool rev = false;
                m_player.OnUpdateReversePlay(ref rev);
                return fwd || rev;
            }
        }

        /// <summary>
        /// Values are clamped to [GRAPH_MIN_RESOLUTION, GRAPH_MAX_RESOLUTION]; for example, 20000
        /// becomes 10000 and 0 becomes 0.0001. eZOOM goes through SetFlag, which does not
        /// deactivate the player.
        /// </summary>
        public double GraphResolution
        {
            get { return m_graph_resolution; }
            set
            {
                /*
                 * The problem with large resolutions is both performance and
                 * also that we rely on having an integer number of pixels for
                 * alignment errors to not appear. Scrolling seems to fix them.
                 */
                value = Math.Max(value, GRAPH_MIN_RESOLUTION);
                value = Math.Min(value, GRAPH_MAX_RESOLUTION);
                m_graph_resolution = value;
                SetFlag(eFlag.eZOOM);
            }
        }

        /// <summary>
        /// True when the show-editbar option is off.
        /// </summary>
        public static bool StatusBarHidden
        {
            get { return !LcUOption.GetBoolean(OPTION_SHOW_EDITBAR); }
        }
        private const string OPTION_SHOW_EDITBAR = "tools.animator.show_editbar";

        /// <summary>
        /// Clamps to the same range the GraphResolution setter uses and then assigns through it, so
        /// eZOOM is raised.
        /// </summary>
        public void SetGraphResolutionSafe(double size)
        {
            if (size > GRAPH_MAX_RESOLUTION)
            {
                size = GRAPH_MAX_RESOLUTION;
            }
            else if (size < GRAPH_MIN_RESOLUTION)
            {
                size = GRAPH_MIN_RESOLUTION;
            }
            GraphResolution = size;
        }
        /// <summary>
        /// Zooming is multiplicative. With the default 0.03125 and a factor of 2 the result is
        /// 0.0625, clamped like any resolution. A zero or negative factor throws before anything
        /// changes.
        /// </summary>
        public void ZoomBy(double factor)
        {
            if (factor <= 0)
            {
                throw new ArgumentException("Zoom must be a positive non-zero value");
            }
            double size = GraphResolution * factor;
            SetGraphResolutionSafe(size);
        }

        /// <summary>
        /// The setter switches to animator mode and pushes the selection to the kernel. The getter
        /// unwraps the stored entry and returns null when nothing is selected.
        /// </summary>
        public LcAnAnimationGroup Selection
        {
            get { return (m_selection == null) ? null : m_selection.ItemT; }
            set
            {
                Mode = AnimationMode.eANIMATOR;
                SetSelection(value, true);
            }
        }

        /// <summary>
        /// Same as the Selection setter but leaves Mode unchanged and does not update the kernel
        /// selection.
        /// </summary>
        public void SetSelectionNoSelUpdate(LcAnAnimationGroup selection)
        {
            SetSelection(selection, false);
        }

        /// <summary>
        /// Acts only for selection animations. It copies the animation's geometry selection into
        /// the kernel's selection element while holding an auto lock on that element class; the
        /// lock is released at the end of the using block.
        /// </summary>
        public void UpdateActiveSelection()
        {
            LcAnSelectionAnim sel = Selection as LcAnSelectionAnim;
            if (sel != null)
            {
                LcOpFindSelection selection = sel.GetSelection();
                LcOpKernel roamer = Bridge.GetRoamerState();
                using (LcOpAutoLock autoLock = new LcOpAutoLock(LcOpSelectionElement.GetClass(), roamer))
                {
                    LcOpSelectionElement elem = LcOpSelectionElement.Edit(roamer,
                                                                          autoLock.op_LcOpLock());

                    if (elem != null)
                        elem.Set(selection, roamer);
                }
            }
        }

        /// <summary>
        /// Found with LcAnScene.FindSceneFor on the current selection. It serves as the context for
        /// add checks, end-time handling and scene placement.
        /// </summary>
        public LcAnScene SelectedScene
        {
            get { return LcAnScene.FindSceneFor(Selection); }
        }

        #region Tool

        /// <summary>
        /// Pops the add menu at the mouse cursor's screen position; GetAddMenu builds it and
        /// defines its commands on first use.
        /// </summary>
        public void Add()
        {
            IMenu add = GetAddMenu();
            Point pt = Cursor.Position;
            add.Show(pt);
        }

        /// <summary>
        /// Asks for confirmation only when a folder or scene still has children. It then finds the
        /// item's index among its siblings, deletes by index and, if the item was selected, moves
        /// the selection to a neighbour or to the parent.
        /// </summary>
        public void Delete(LcAnAnimationGroup anim)
        {
            if (anim == null) return;
            const string msgKey = "Animator_DeleteWarning{0}";
            if (anim is LcAnFolder || anim is LcAnScene)
            {
                if (((LcOpGroupItem)anim).GetNumChildren() != 0)
                {
                    String fmt = NWString.GetResString(msgKey);
                    String res = String.Format(fmt, ((LcOpSavedItem)anim).GetName());
                    if (NWMessageBox.Show(res,
                                          NWString.GetResString("Animator_Product"),
                                          NWMessageBox.Buttons.YesNo, NWMessageBox.Icon.Question)
                        == NWMessageBox.Result.No)
                    {
                        return;
                    }
                }
            }
            LcOpGroupItem parent = ((LcOpSavedItem)anim).GetParent();
            int num = parent.GetNumChildren();
            int i = 0;

            // DeleteItem works by index, so the item is located among its siblings by reference
            // equality.
            for (; i != num; i++)
            {
                NWBase child = parent.GetChild(i);

                if (child.nwRefEquals(anim))
                {
                    break;
                }
            }

            // Captured before DeleteItem, so the choice of a replacement selection does not depend
            // on the state after the deletion.
            bool wasSelected = NWBase.nwRefsEqual(anim, Selection);

            if (LcAnSavedAnimationsElement.DeleteItem(Bridge.GetRoamerState(), parent, i))
            {
                if (wasSelected)
                {
                    // num becomes the sibling count after removal, and i now indexes the item that
                    // followed. Example: with three children, deleting index 2 leaves num 2; i is
                    // not below 2, so child 1 is selected.
                    num--;
                    if (i < num)
                    {
                        Selection = (LcAnAnimationGroup)parent.GetChild(i);
                    }
                    else if (num != 0)
                    {
                        Selection = (LcAnAnimationGroup)parent.GetChild(i - 1);
                    }
                    else
                        //Other wise the deletion recursed all the way up to the document and we've got deleted selection
                    {
                        Selection = parent as LcAnAnimationGroup;
                    }
                }
            }
        }

        /// <summary>
        /// Placement rules: directly after the selected scene within its parent, at the top of a
        /// selected scene folder, otherwise at the end of the root. The new scene gets a unique
        /// numbered name and is selected.
        /// </summary>
        public void AddScene()
        {
            LcOpFolderItem root = AnimGroupEnumerator.Root;
            // The default slot is one past the root's last child, or 0 when there is no root.
            int idx = (root != null) ? root.GetNumChildren() : 0; // To be overridden
            LcAnAnimationGroup @new = new LcAnScene();
            LcOpGroupItem work = AnimGroupEnumerator.Root;
            int place = -1;
            LcAnScene scene = SelectedScene;

            if (work != null)
            {
                if (scene != null)
                {
                    //insert after the selected scene in its folder.
                    work = scene.GetParent();
                    place = work.FindChild(scene) + 1;
                }
                else
                {
                    //If folder selected then add a scene at the top of the folder.
                    LcAnSceneFolder folder = Selection as LcAnSceneFolder;

                    if (folder != null)
                    {
                        work = folder;
                        place = 0;
                    }
                }
            }

            if (place < 0)
            {
                //If we didn't know where to put it, put it after the last scene (be it in a folder).
                place = (int)idx;
            }
            // Numbering counts same-type siblings in the target group, so names are unique within
            // the folder the scene lands in.
            string unique = MakeUniqueName(work,
                                           ((LcOpSavedItem)@new).GetType(),
                                           NWString.GetResString("Animator_SceneName{0}"));
            ((LcOpSavedItem)@new).SetName(unique);
            LcAnSavedAnimationsElement.InsertItem(Bridge.GetRoamerState(), work, place, (LcOpSavedItem)@new);
            Selection = @new;
        }

        /// <summary>
        /// The folder goes directly after the selected scene in that scene's parent, or into the
        /// root otherwise. It gets a fixed name with no numbering. eEDITOR_NEW lets the editor
        /// scroll to it and start renaming.
        /// </summary>
        public void AddSceneFolder()
        {
            LcOwDocument roamer = Bridge.GetRoamerState();
            LcOpGroupItem root = AnimGroupEnumerator.Root;
            LcAnScene scene = SelectedScene;
            if (scene != null)
            {
                LcOpGroupItem parent = scene.GetParent();
                if (parent != null)
                    root = parent;
            }
            LcAnSceneFolder @new = new LcAnSceneFolder();
            ((LcOpSavedItem)@new).SetName("Scene folder");
            // With a selected scene, this is the slot right after it in its parent.
            int place = root != null ? root.FindChild(scene) + 1 : 0;
            LcAnSavedAnimationsElement.InsertItem(roamer, root, place, (LcOpSavedItem)@new);
            Selection = @new;
            SetFlag(eFlag.eEDITOR_NEW);
        }

        /// <summary>
        /// The type must have a public parameterless constructor. The name comes from the resource
        /// key when given; otherwise the type name minus a leading "LcAn" is used and an error is
        /// posted. A value of -1 from AddToSelected means the item was not inserted, and null is
        /// returned without selecting anything.
        /// </summary>
        public LcAnAnimationGroup AddAnimType(Type type, bool select, string namekey)
        {
            ConstructorInfo con = type.GetConstructor(Type.EmptyTypes);
            object o = con.Invoke(null);
            LcAnAnimationGroup ganim = (LcAnAnimationGroup)o;
            using (new AnimEditLock()) /* Can't lock before construct. */
            {
                string name;
                if (!String.IsNullOrEmpty(namekey))
                {
                    name = NWString.GetResString(namekey);
                }
                else
                {
                    name = type.Name;
                    // Example: "LcAnCameraAnim" becomes "CameraAnim".
                    if (name.IndexOf("LcAn") == 0)
                    {
                        name = name.Remove(0, 4);
                    }
                    LcUError.PostWideString(LcUSysError.Severity.ERROR,
                                            name + " - shouldn't have untranslated names");
                }
                ((LcOpSavedItem)ganim).SetName(name);
                LcOpGroupItem addedto;
                int op = AddToSelected(ganim, name, out addedto);
                if (op == -1)
                {
                    return null;
                }
            }

            // Selecting happens after the edit lock is released. With select false the caller must
            // finish setup and then select the item itself.
            if (select)
                Selection = ganim;

            SetFlag(eFlag.eEDITOR_NEW);
            // The item is activated only after insertion succeeded and the lock scope ended.
            ganim.SetActive(true);
            return ganim;
        }

        public void AddBlankCameraAnim()
        {
            AddAnimType(typeof(LcAnCameraAnim), true, "Animator_CameraName");
        }

        /// <summary>
        /// Copies the current viewpoint animation into a new camera animation. It does nothing when
        /// there is no current animation or it has no keyframes. Each keyframe is added at default
        /// position 0 as a saved keyframe, all under one edit lock.
        /// </summary>
        public void AddCameraAnimFromCurrent()
        {
            LcOpSavedViewAnimation lopCurrentAnim = new LcOpSavedViewAnimation();
            LcOpState roamer = Bridge.GetRoamerState();
            LcOpAnimView current = GetViewpointAnim();
            if (current == null)
                return;
            lopCurrentAnim.SetAnimation(current, roamer);

            int numKeys = lopCurrentAnim.GetNumKeyFrames();
            if (numKeys == 0)
                return; //There is no sense making an empty animation out of current.

            //This object has to be trans. locked because it inserts a lot of
            //objects after construct.
            using (new AnimEditLock())
            {
                LcAnCameraAnim camAnim = (LcAnCameraAnim)AddAnimType(typeof(LcAnCameraAnim), true, "Animator_CameraName");
                for (int i = 0; i != numKeys; i++)
                {
                    LcOpKeyFrame frame = lopCurrentAnim.GetKeyFrame(i);

                    camAnim.AddCoreKeyFrame(frame,
                                            roamer,
                                            0,  //always starting at default position
                                            true    //saved keyframe
                        );
                }
            }
        }

        /// <summary>
        /// Returns null when the kernel has no current-animation element.
        /// </summary>
        public LcOpAnimView GetViewpointAnim()
        {
            LcOpState roamer = Bridge.GetRoamerState();
            LcOpCurrentAnimationElement ce = LcOpCurrentAnimationElement.Get(roamer);
            if (ce == null)
                return null;
            return ce.Get();
        }

        /// <summary>
        /// The animation is created unselected and selected only after SetSelection. Selecting it
        /// then runs UpdateActiveSelection, which pushes this new geometry selection into the
        /// kernel.
        /// </summary>
        public void AddSelectionAnim(bool fromSearchSet)
        {
            LcOpFindSelection selection = KernelSelection(fromSearchSet);

            if (selection == null)
                return;

            LcAnSelectionAnim anim = (LcAnSelectionAnim)AddAnimType(typeof (LcAnSelectionAnim), false, "Animator_SelectionAnimName{0}");

            if (anim == null)
                return;
            anim.SetSelection(selection);
            Selection = anim;
        }

        /// <summary>
        /// With asSearchSet true the selection is taken as a search set rather than as the current
        /// explicit selection.
        /// </summary>
        public static LcOpFindSelection KernelSelection(bool asSearchSet)
        {
            return OpSetSelectionControl.KernelSelection(asSearchSet);
        }

        public LcOpFindSelection CurrentAnimGeomSelection()
        {
            LcAnSelectionAnim anim = Selection as LcAnSelectionAnim;
            return (anim == null) ? null : anim.GetSelection();
        }

        /// <summary>
        /// Needs both a selected selection animation and a non-null kernel selection. The player is
        /// reinitialised at once instead of waiting for a flag.
        /// </summary>
        public void UpdateAnimFromSelection(bool asSearchSet)
        {
            LcAnSelectionAnim anim = Selection as LcAnSelectionAnim;
            LcOpFindSelection selection = KernelSelection(asSearchSet);
            if (anim != null && selection != null)
            {
                anim.SetSelection(selection);
                InitPlayer();
            }
        }

        /// <summary>
        /// When the selection is a folder or scene, the item is appended as its last child. If that
        /// insert fails, it falls through and is inserted as the sibling right after the selection.
        /// It returns the index and the group, or -1 and null when nothing is selected or both
        /// inserts fail.
        /// </summary>
        public int AddToSelected(LcOpSavedItem item, string name, out LcOpGroupItem addedTo)
        {
            LcAnAnimationGroup present = Selection;
            if (present == null)
            {
                addedTo = null;
                return -1;
            }
            string unique;
            if (present is LcAnFolder || present is LcAnScene)
            {
                int count = ((LcOpGroupItem)present).GetNumChildren();
                unique = MakeUniqueName(present, item.GetType(), name);
                item.SetName(unique);
                if (LcAnSavedAnimationsElement.InsertItem(Bridge.GetRoamerState(), (LcOpGroupItem)present, count, item))
                {
                    addedTo = (LcOpGroupItem)present;
                    return count;
                }
            }
            // Sibling placement: the name is made unique within the parent, and the item goes one
            // slot past the selection.
            LcOpGroupItem par_it = ((LcOpSavedItem)present).GetParent();
            unique = MakeUniqueName(par_it, item.GetType(), name);
            item.SetName(unique);
            int place = par_it.FindChild(present) + 1;
            if (LcAnSavedAnimationsElement.InsertItem(Bridge.GetRoamerState(), par_it, place, item))
            {
                addedTo = par_it;
                return place;
            }
            addedTo = null;
            return -1;
        }

        #endregion // Tool

        #region Query
        public bool HasSelection()
        {
            return Selection != null;
        }

        public bool HasScene()
        {
            return (SelectedScene != null);
        }

        /// <summary>
        /// False after SetFlag raises a selection, document or file change, until InitPlayer runs.
        /// InitPlayer sets it true for non-LcAnPlayer players or from SetAnimation's result.
        /// </summary>
        public bool IsActive()
        {
            return m_is_active;
        }

        /// <summary>
        /// A document counts as loaded when the roamer reports it is not empty.
        /// </summary>
        public bool HasFile()
        {
            LcOwDocument roamer = Bridge.GetRoamerState();
            return !roamer.IsEmpty();
        }

        public LcOpAnimationControllerBase Player
        {
            get { return m_player; }
        }

        public IKeypressNavigator KeypressNavigator
        {
            get { return m_keypress_navigator; }
            set { m_keypress_navigator = value; }
        }

        /// <summary>
        /// Rebuilds the LcAnPlayer for the selected scene. It picks the end time, reloads the
        /// animation while keeping the current time and derives the end-bar bounds from the scene.
        /// Other player kinds only become active.
        /// </summary>
        public void InitPlayer()
        {
            LcAnPlayer player = m_player as LcAnPlayer;

            // Viewpoint and external players need no scene setup here.
            if (player == null)
            {
                m_is_active = true;
                return;
            }
            
            LcAnScene scene = SelectedScene;
            double end_time = 0;

            if (scene != null)
            {
                ResetSceneLastTime();
                // Infinite scenes pass -1 as the end time. Scenes with an explicit end time use
                // it. Otherwise the duration just computed into m_scene_last is used.
                if (scene.IsInfinite())
                {
                    end_time = -1;
                }
                else if (scene.HasEndTime())
                {
                    end_time = scene.GetEndTime();
                }
                else
                {
                    end_time = m_scene_last;
                }
            }

            // Read before SetAnimation, so it comes from m_last_edit_time when inactive or from
            // the old player position when active.
            double time = Time;
            // Set animation will clamp the current position between the min and max for the animation,
            // so we need to restore it after setting the animation.
            m_is_active = player.SetAnimation(scene, (LcAnAnimationGroup)null, end_time);
            m_player.SetPosition(time);

            if (scene != null)
            {
                bool explicit_ending_time = scene.HasEndTime();

                // A non-positive explicit end time is discarded. For example, an end time of 0 is
                // cleared, the end bar becomes non-draggable and the bound falls back to the final
                // keyframe.
                if (explicit_ending_time && scene.GetEndTime() <= 0)
                {
                    scene.ClearEndTime();
                    explicit_ending_time = false;                    
                }

                m_candrag_endbar = explicit_ending_time;

                if (explicit_ending_time)
                {
                    m_last_time = scene.GetEndTime();
                }
                else if (!scene.IsInfinite())
                {
                    LcAnKeyFrame last_key = scene.GetFinalKeyFrame();
                    m_last_time = (last_key != null) ? last_key.GetTime() : 0;
                }
            }
        }

        /// <summary>
        /// Upper time bound set by InitPlayer from the explicit end time or the last keyframe time;
        /// callers may also overwrite it.
        /// </summary>
        public double LastTimeBound
        {
            get { return m_last_time; }
            set { m_last_time = value; }
        }


        /// <summary>
        /// The three kernel gizmo modes; every other mode, including eNONE, is a non-gizmo mode.
        /// </summary>
        public static bool IsGizmoState(eEditMode state)
        {
            return (state == eEditMode.eTRANSLATE) || (state == eEditMode.eROTATE) || (state == eEditMode.eSCALE);
        }

        /// <summary>
        /// While an external player is in use, the getter reports the selected scene's computed
        /// duration instead of the cached value. The setter writes an explicit end time to the
        /// scene and raises a document modification, which forces InitPlayer on the next Update.
        /// </summary>
        public double LastSceneTime
        {
            get
            {
                if (HasExternalAnimPlayer())
                {
                    LcAnScene scene = SelectedScene;

                    if (scene != null)
                    {
                        return scene.CalcDuration(false);
                    }
                }
                return m_scene_last;
            }
            set
            {
                m_scene_last = value;
                LcAnScene scene = SelectedScene;

                if (scene != null)
                {
                    scene.SetEndTime(m_scene_last);
                }
                SetFlag(eFlag.eTIME_POS | eFlag.eDOCUMENT_MODIFY);
            }
        }

        public void ResetSceneLastTime()
        {
            ResetSceneLastTime(false);
        }

        /// <summary>
        /// Caches the selected scene's computed duration, or 0 with no scene. With
        /// ignoreExplicitTime true, the explicit end time is passed through to CalcDuration to be
        /// ignored.
        /// </summary>
        public void ResetSceneLastTime(bool ignoreExplicitTime)
        {
            LcAnScene scene = SelectedScene;
            if (scene == null)
            {
                m_scene_last = 0;
                return;
            }
            m_scene_last = scene.CalcDuration(scene.IsInfinite(), ignoreExplicitTime);
        }

        public bool CanDragEndBar
        {
            get { return m_candrag_endbar; }
            set { m_candrag_endbar = value; }
        }

        /// <summary>
        /// An in-memory slot for SceneCopy and ScenePaste, separate from the system clipboard.
        /// </summary>
        public object Clipboard
        {
            get { return m_clipboard; }
            set { m_clipboard = value; }
        }

        #endregion // Query

        #region Command

        /// <summary>
        /// Every overload funnels into the ref version; the non-ref forms discard the resolved
        /// command id.
        /// </summary>
        public void DefineMenuCommand(string command,
                                      NWCommandEventHandler click)
        {
            DefineMenuCommand(ref command, click, null);
        }

        public void DefineMenuCommand(ref string command,
                                      NWCommandEventHandler click)
        {
            DefineMenuCommand(ref command, click, null);
        }

        public void DefineMenuCommand(string command,
                                      NWCommandEventHandler click,
                                      NWCommandEventHandler update)
        {
            DefineMenuCommand(ref command, click, update);
        }

        /// <summary>
        /// Before CommandsLoaded the holder list is non-null and definitions are queued. Afterwards
        /// the command is looked up under the animator prefix first, then without a prefix. The
        /// caller's string is replaced by the resolved id when one is found.
        /// </summary>
        public void DefineMenuCommand(ref string command,
                                      NWCommandEventHandler click,
                                      NWCommandEventHandler update)
        {
            if (m_commands_to_hook_up == null)
            {
                ICommand linked = GetCommand(command);
                if (linked == null)
                {
                    linked = GetRoamerCommand(command);
                }

                if (linked != null)
                {
                    command = linked.Id;
                }

                CommandUtils.SetUpCommand(linked, click, update);
            }
            else
            {
                // Each field of the struct is assigned before it is added to the list.
                CommandHolder hold;
                hold.m_name = command;
                hold.m_clicked = click;
                hold.m_update = update;
                m_commands_to_hook_up.Add(hold);
            }
        }

        /// <summary>
        /// Runs once however many menus call it, because the commands are shared. Each update
        /// handler recomputes a command's Enabled state from the current selection and kernel
        /// state.
        /// </summary>
        public void DefineCommonPopups(IMenu menu)
        {
            if (m_popup_defined)
                return;

            var defSel = new NWCommandEventHandler((ICommand command) => { command.Enabled = HasSelection(); });
            var defCanAddState =
                new NWCommandEventHandler((ICommand command) => { command.Enabled = CanAddType(LcOpSavedItemTypes.Type.LcANSTATE); });
            
            var defCamera = 
                new NWCommandEventHandler((ICommand command) =>
                {
                    // Creating a camera animation from the viewpoint also needs a current
                    // viewpoint animation to copy.
                    command.Enabled = CanAddType(LcOpSavedItemTypes.Type.LcANSTATE) && GetViewpointAnim() != null;
                });

            var defRef =
                new NWCommandEventHandler((ICommand command) =>
                {
                    command.Enabled = CanAddType(LcOpSavedItemTypes.Type.LANIM_REFERENCE);
                });
            
            var defSelFrom = new NWCommandEventHandler((ICommand command) =>
            {
                // Selection-based commands need a scene selected and at least one path in the
                // kernel's selection.
                command.Enabled = HasScene() && HasSelectionTypeSelected();
            });

            var defInScene = new NWCommandEventHandler(
                (ICommand command) =>
                {
                    command.Enabled = (HasSelection() && Selection is LcAnScene);
                });

            var defOnState = new NWCommandEventHandler(
                (ICommand command) =>
                {
                    command.Enabled = (HasSelection() && Selection is LcAnAnimation);
                });

            var defOnStateOrScene = new NWCommandEventHandler(
                    (ICommand command) =>
                    {
                        command.Enabled = (HasSelection() && ((Selection is LcAnAnimation) || (Selection is LcAnScene)));
                    });

            var defOnAnimGroup = new NWCommandEventHandler(
                (ICommand command) =>
                {
                    // Adding a plain folder is allowed anywhere except directly on a scene folder.
                    command.Enabled = (HasSelection() && !(Selection is LcAnSceneFolder));
                });

            DefineMenuCommand("Animator_AddScene", (ICommand a) => AddScene());
            DefineMenuCommand("Animator_AddCameraAnimBlank", (ICommand a) => AddBlankCameraAnim(), defCanAddState);
            DefineMenuCommand("Animator_AddCameraAnimFromViewpoint", (ICommand a) => AddCameraAnimFromCurrent(), defCamera);
            DefineMenuCommand("Animator_AddSelectionFromCurrentSelection", (ICommand a) => AddSelectionAnim(false), defSelFrom);
            DefineMenuCommand("Animator_AddSelectionFromSelectionSet", (ICommand a) => AddSelectionAnim(true), defSelFrom);
            DefineMenuCommand("Animator_AddClipAnim", (ICommand a) => AddAnimType(typeof(LcAnClipAnim), true, "Animator_SectionPlaneName"), defRef);
            DefineMenuCommand("Animator_AddFolder", (ICommand a) => AddAnimType(typeof(LcAnFolder), true, "Animator_FolderName{0}"), defOnAnimGroup);
            DefineMenuCommand("Animator_AddSceneFolder", (ICommand a) => AddSceneFolder());
            DefineMenuCommand("Animator_UpdateSelectionFromCurrentSelection", (ICommand a) => UpdateAnimFromSelection(false), defSelFrom);
            DefineMenuCommand("Animator_UpdateSelectionFromSelectionSet", (ICommand a) => UpdateAnimFromSelection(true), defSelFrom);
            DefineMenuCommand("Animator_AnimCut", (ICommand a) => SceneCut(), defSel);
            DefineMenuCommand("Animator_AnimCopy", (ICommand a) => SceneCopy(), defSel);
            DefineMenuCommand("Animator_AnimPaste", (ICommand a) => ScenePaste(), (ICommand command) => command.Enabled = CanPasteScene());
            DefineMenuCommand("Animator_AnimDelete", (ICommand a) => Delete(Selection), defSel);
            DefineMenuCommand("Animator_AnimActive", (ICommand a) => ToggleSelectedAnimField("Active"), defOnState);
            DefineMenuCommand("Animator_AnimLoop", (ICommand a) => ToggleSelectedAnimField("Looped"), defOnStateOrScene);
            DefineMenuCommand("Animator_AnimPingPong", (ICommand a) => ToggleSelectedAnimField("PingPong"), defOnStateOrScene);
            DefineMenuCommand("Animator_AnimInfinite", (ICommand a) => ToggleSelectedAnimField("Infinite"), defInScene);

            m_popup_defined = true;
        }

        public static ICommand GetCommand(string leafName)
        {
            return CommandUtils.GetCommand(leafName, AnimatorPane.CommandPrefix);
        }

        public static ICommand GetRoamerCommand(string leafName)
        {
            return CommandUtils.GetCommand(leafName, "");
        }

        /// <summary>
        /// The holder list is set to null before the queued definitions are replayed, so the
        /// replayed DefineMenuCommand calls take the immediate hook-up path instead of queueing
        /// again.
        /// </summary>
        public void CommandsLoaded()
        {
            CommandHolder[] arr = m_commands_to_hook_up.ToArray();
            m_commands_to_hook_up = null;
            foreach (CommandHolder command in arr)
            {
                DefineMenuCommand(command.m_name, command.m_clicked,
                                  command.m_update);
            }
        }

        #endregion // Command

        #region Toolbar
        public static IToolbar GetToolbar(string leafname)
        {
            CommandManagerEx cm = NWForm.ApplicationMainWnd.CommandManager;
            IToolbar toolbar = cm.GetToolbar(AnimatorPane.CommandPrefix + leafname);
            return toolbar;
        }
        #endregion // Toolbar

        #region Menu
        public static IMenu GetMenu(string leafname)
        {
            return CommandUtils.GetMenu(leafname, AnimatorPane.CommandPrefix);
        }

        /// <summary>
        /// Refreshes all commands' states; the menu argument only names the caller's context.
        /// </summary>
        public static void UpdateMenu(IMenu menu)
        {
            CommandUtils.UpdateCommands();
        }
        #endregion Menu
        
        #region Animators
        
       /// <summary>
       /// Returns null when the selection is not an LcAnAnimation or no keyframe lies within the
       /// active tolerance of the current time.
       /// </summary>
       public LcAnKeyFrame CurrentKeyFrame()
        {
            return KeyFrameAt(Selection as LcAnAnimation,
                               Time,
                               KeyFrameActiveTollerance());
        }

        /// <summary>
        /// Inserts a keyframe into the selected animation, replacing one already within tolerance
        /// of its time unless that one is oldframe. With warnStomp the user decides: No keeps both,
        /// Cancel returns false. The animation's path is recorded first so it can be fetched again
        /// after a deletion.
        /// </summary>
        public bool SetKeyFrame(LcAnKeyFrame keyframe,
                                AnimEditLock olock,
                                bool warnStomp,
                                LcAnKeyFrame oldframe)
        {
            LcAnAnimation anim = Selection as LcAnAnimation;
            SavedItemPathInt path = new SavedItemPathInt();
            anim.MakePath(path);

            LcOpState roamer = Bridge.GetRoamerState();
            double actTolerance = KeyFrameActiveTollerance();
            double time = keyframe.GetTime();
            LcAnKeyFrame oldKey = anim.KeyFrameAt(time, actTolerance);
            // Excludes the frame being moved, so it never stomps itself when its new time is
            // within tolerance of its old one.
            if (oldKey != null && oldKey.nwRefEquals(oldframe))
            {
                oldKey = null;
            }
            bool remove = (oldKey != null);
            if (oldKey != null)
            {
                if (warnStomp)
                {
                    string warnTxt = String.Format(NWString.GetResString("Animator_ReplaceKeyFrameAt{0}"), time.ToString());
                    NWMessageBox.Result yesNoAll = NWMessageBox.Show(warnTxt,
                                    NWMessageBox.Buttons.YesNoAllCancel);
                    switch (yesNoAll)
                    {
                        case NWMessageBox.Result.Yes:
                            break;
                        case NWMessageBox.Result.No:
                            remove = false;
                            break;
                        // All removes the existing keyframe just as Yes does; this call does not
                        // remember the answer.
                        case NWMessageBox.Result.All:
                            remove = true;
                            break;
                        case NWMessageBox.Result.Cancel:
                            return false;
                    }
                }
            }

            if (remove)
            {
                int index = anim.FindChild(oldKey);
                LcAnSavedAnimationsElement.DeleteItem(roamer, anim, index);
                anim = null;
            }

            //Delete invalidates the anim even if a load transaction is in place.
            anim = (LcAnAnimation)((LcOpSavedItemsElement)LcAnSavedAnimationsElement.Get(roamer)).Get(path);
            // The keyframe is appended as the animation's last child.
            return LcAnSavedAnimationsElement.InsertItem(roamer, anim,
                                                         anim.GetNumChildren(), keyframe);
        }

        public LcAnKeyFrame KeyFrameAt(LcAnAnimation anim,
                                       double time,
                                       double tollerance)
        {
            return (anim == null) ? null : anim.KeyFrameAt(time, tollerance);
        }

        /// <summary>
        /// Tolerance is three times the graph resolution. At the default 0.03125 it is 0.09375, and
        /// it grows as the resolution value grows.
        /// </summary>
        public double KeyFrameActiveTollerance()
        {
            return GraphResolution * KEYFRAME_STOMP_THRESHOLD;
        }

        #endregion // Animators

        #region ISavedItemElement
        //  Expose the element in LcOpSavedGrid via ISavedItemsElement to serve as the main item

        bool ISavedItemElement<LcAnAnimationGroup>.MoveItem(LcOpGroupItem parent, int index, LcAnAnimationGroup item)
        {
            // Each grid operation on an item runs inside a CenterFixer scope for that item; the
            // scope is disposed after the element call returns.
            using (CenterFixer fixer = new CenterFixer(item))
            {
                return LcAnSavedAnimationsElement.MoveItem(Bridge.GetRoamerState(), parent, index, item);
            }
        }

        bool ISavedItemElement<LcAnAnimationGroup>.InsertItem(LcOpGroupItem parent, int index, LcAnAnimationGroup item)
        {
            using (CenterFixer fixer = new CenterFixer(item))
            {
                return LcAnSavedAnimationsElement.InsertItem(Bridge.GetRoamerState(), parent, index, item);
            }
        }

        bool ISavedItemElement<LcAnAnimationGroup>.ReplaceElement(LcAnAnimationGroup target, LcAnAnimationGroup newitem)
        {
            using (CenterFixer fixer = new CenterFixer(newitem))
            {
                return LcAnSavedAnimationsElement.ReplaceItem(Bridge.GetRoamerState(), target, newitem);
            }
        }

        /// <summary>
        /// Returns null when the animations element cannot be obtained. An error is posted when the
        /// path does not resolve to an animation group.
        /// </summary>
        LcAnAnimationGroup ISavedItemElement<LcAnAnimationGroup>.GetItem(LcUInt32Vector path)
        {
            LcAnSavedAnimationsElement roamer = null;
            try //Might throw AccessViolation if the kernel is restarting.
            {
                roamer = LcAnSavedAnimationsElement.Get(Bridge.GetRoamerState());
            }
            catch (AccessViolationException)
            {
            }
            if (roamer == null)
            {
                return null;
            }
            LcAnAnimationGroup grp = roamer.Get(path) as LcAnAnimationGroup;
            if (grp == null)
            {
                LcUError.PostWideString(LcUSysError.Severity.ERROR, "Couldn't dereference item: " + path);
            }
            return grp;
        }

        LcAnAnimationGroup ISavedItemElement<LcAnAnimationGroup>.Copy(LcAnAnimationGroup from)
        {
            LcAnAnimationGroup copy = (LcAnAnimationGroup)from.Copy();
            return copy;
        }

        #endregion // ISavedItemElement

        #region Private Methods
        //  Tell all watchers we changed file.
        private void FileChanged()
        {
            // The flag is set before the selection is cleared. Clearing it also switches to
            // animator mode and raises eSELECTION, and the next Update handles both.
            SetFlag(eFlag.eFILE);
            Selection = null;
        }

        //  Tell all watchers the animation group elements have changed.
        private void AnimElemsChanged()
        {
            // The bit is set directly rather than through SetFlag, yet Update runs InitPlayer
            // anyway because eDOCUMENT_MODIFY is among the reinitialising bits.
            m_changed_flag |= eFlag.eDOCUMENT_MODIFY;
            Update();
        }

        /// <summary>
        /// Built on first use, defining the shared popup commands and refreshing their states once.
        /// </summary>
        private IMenu GetAddMenu()
        {
            if (m_add_menu == null)
            {
                m_add_menu = GetMenu("Animator_AddMenu");
                DefineCommonPopups(m_add_menu);
                UpdateMenu(m_add_menu);
            }
            return m_add_menu;
        }

        private IMenu GetGraphMenu()
        {
            if (m_graph_menu == null)
            {
                m_graph_menu = NWForm
                    .ApplicationMainWnd.CommandManager.GetMenu(AnimatorPane.CommandPrefix + "Animator_GraphMenu");
                DefineCommonPopups(m_graph_menu);
                UpdateMenu(m_graph_menu);
            }
            return m_graph_menu;
        }

        private bool HasSelectionTypeSelected()
        {
            LcOpSelection sel = Bridge.GetRoamerState().GetSelection();
            return (sel != null) && (sel.GetNumPaths() != 0);
        }

        /// <summary>
        /// Needs a selected scene. Camera and clip animations also pass the scene's own gate before
        /// the generic type check.
        /// </summary>
        private bool CanAddType(LcOpSavedItemTypes.Type type)
        {
            LcAnScene scene = SelectedScene;
            if (scene == null)
                return false;
            switch (type)
            {
                    //These can only be added in a certain context
                case LcOpSavedItemTypes.Type.LcANSTATE:
                    if (!scene.CanAddCameraAnim()) return false;
                    break;
                case LcOpSavedItemTypes.Type.LANIM_REFERENCE:
                    if (!scene.CanAddClipAnim()) return false;
                    break;
            }

            return scene.CanAddType((int)type);
        }

        /// <summary>
        /// Reads Is&lt;field&gt; from the selection, writes Set&lt;field&gt; on a copy and replaces
        /// the original with the copy through the element. "Looped" binds IsLooped and SetLooped.
        /// If either method is missing, CreateDelegate returns null and nothing changes.
        /// </summary>
        private void ToggleSelectedAnimField(string boolfield)
        {
            LcAnAnimationGroup sel = Selection;
            if (sel == null) return;
            LcAnAnimationGroup copy = (LcAnAnimationGroup)sel.Copy();
            GetBool get = (GetBool)Delegate.CreateDelegate(typeof(GetBool), sel, "Is" + boolfield, false, false);
            SetBool set = (SetBool)Delegate.CreateDelegate(typeof(SetBool), copy, "Set" + boolfield, false, false);

            if (get == null || set == null) return;

            set(!get());

            LcAnSavedAnimationsElement.ReplaceItem(Bridge.GetRoamerState(), sel, copy);
        }

        /// <summary>
        /// These signatures must match the Is&lt;field&gt; and Set&lt;field&gt; methods bound by
        /// ToggleSelectedAnimField.
        /// </summary>
        private delegate bool GetBool();

        private delegate void SetBool(bool set);

        /// <summary>
        /// Formats without "{0}" are returned unchanged, and a null parent yields number 1.
        /// Otherwise numbering starts at the count of same-type children plus one. Example: with
        /// two such children it tries 3, then 4 and so on until FindChildByName finds no match.
        /// </summary>
        private string MakeUniqueName(LcOpGroupItem parentSet, int type,
                                      string transString)
        {
            if (transString.IndexOf("{0}") == -1)
                return transString;
            if (parentSet == null)
                return String.Format(transString, (1).ToString());

            uint num = parentSet.GetCountOfType(type, false) + 1;
            string name;
            do
            {
                name = String.Format(transString, num.ToString());
                num++;
            } while (parentSet.FindChildByName(name) != -1);

            return name;
        }

        #region Selection
        /// <summary>
        /// Does nothing when the same object is already selected. Clearing saves the active
        /// player's position into m_last_edit_time. Setting wraps the value in an entry, optionally
        /// updates the kernel selection and tells the animator interface the item's path.
        /// eSELECTION is raised only on a real change.
        /// </summary>
        private void SetSelection(LcAnAnimationGroup value, 
                                  bool updateKernelSel)
        {
            if (!NWBase.nwRefsEqual(value, m_selection == null ? null : m_selection.ItemT))
            {
                if (value == null)
                {
                    if (m_player.IsActive())
                        m_last_edit_time = m_player.GetPosition();
                    m_selection = null;
                }
                else
                {
                    m_selection = new EntryT<LcAnAnimationGroup>(value, this);
                    if (updateKernelSel)
                        UpdateActiveSelection();
                    LcOpElementItemPath path = new LcOpElementItemPath();
                    LcAnSavedAnimationsElement.Get(Bridge.GetRoamerState())
                                              .MakePath(value, path);
                    LcOpAnimatorInterface
                        .GetAnimatorInterface()
                        .SetCurrentAnimation(path);
                }
                SetFlag(eFlag.eSELECTION);
            }
        }
        #endregion  // Selection
        #endregion // Private Methods

        #region Viewpoint Recording
        /// <summary>
        /// Switching to viewpoint mode first installs the saved-view controller as m_player, unless
        /// an external player is swapped in.
        /// </summary>
        internal void RecordAnimation()
        {
            Mode = AnimationMode.eVIEWPOINT;
            m_savedview_player.OnRecord();
        }

        internal bool IsRecording()
        {
            return m_savedview_player.IsRecording();
        }
        #endregion Viewpoint Recording
        

        #region Animator Player
        /// <summary>
        /// Only one previous player is kept, so each call expects a matching RestoreAnimPlayer and
        /// calls do not nest.
        /// </summary>
        public void SwitchAnimPlayer(LcOpAnimationControllerBase player, Player cs_player)
        {
            m_kept_player = m_player;
            m_player = player;
            m_player.AddObserver(cs_player);
        }

        /// <summary>
        /// Reapplying Mode after m_kept_player is cleared installs the player for the current mode,
        /// including mode changes made during external play. Inactive plus eSELECTION makes the
        /// next Update reinitialise it.
        /// </summary>
        public void RestoreAnimPlayer()
        {
            m_player = m_kept_player;
            m_kept_player = null;
            Mode = m_animation_mode;
            m_is_active = false;
            SetFlag(eFlag.eSELECTION);
        }

        public bool HasExternalAnimPlayer()
        {
            return m_kept_player != null;
        }
        #endregion //Animator Player

        #region Copy and Paste
        /// <summary>
        /// Stores the result of Copy, so later edits of the selection do not go through the
        /// clipboard object.
        /// </summary>
        private void SceneCopy()
        {
            LcAnAnimationGroup current = Selection;
            if (current != null)
                Clipboard = current.Copy();
        }

        /// <summary>
        /// The copy is taken first because Delete moves the selection to another item.
        /// </summary>
        private void SceneCut()
        {
            SceneCopy();
            Delete(Selection);
        }

        /// <summary>
        /// Pastes as the first child when the selection accepts the type, otherwise at the
        /// selection's own index in its parent, placing the paste before it. Each paste inserts a
        /// fresh Copy, so the clipboard can be pasted again.
        /// </summary>
        private void ScenePaste()
        {
            LcAnAnimationGroup scene = Clipboard as LcAnAnimationGroup;
            if (scene == null) return;
            LcAnAnimationGroup place = Selection;
            if (place == null) return;
            using (CenterFixer fixer = new CenterFixer(scene))
            {
                if (place.CanAddType(scene.GetType()))
                {
                    LcAnSavedAnimationsElement.InsertItem(Bridge.GetRoamerState(), place, 0, scene.Copy());
                }
                else
                {
                    LcOpGroupItem parent = place.GetParent();
                    if (parent == null) return;
                    int idx = parent.FindChild(place);

                    if (parent.CanAddType(scene.GetType()))
                    {
                        LcAnSavedAnimationsElement.InsertItem(Bridge.GetRoamerState(),
                                                              parent, idx, scene.Copy());
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ScenePaste's two targets and adds the scene's camera and clip gates. Pasting
        /// into the parent is allowed without a containing scene.
        /// </summary>
        private bool CanPasteScene()
        {
            LcAnAnimationGroup clipboard = Clipboard as LcAnAnimationGroup;
            if (clipboard == null) return false;
            LcAnAnimationGroup selection = Selection;
            if (selection == null) return false;
            LcAnScene selScene = LcAnScene.FindSceneFor(selection);
            int type = clipboard.GetType();
            if (selection.CanAddType(type))
                return SceneCanAdd(selScene, type);

            LcOpGroupItem parent = selection.GetParent();
            if (parent == null) return false;

            if (!parent.CanAddType(clipboard.GetType())) return false;
            return selScene == null || SceneCanAdd(selScene, type);
        }

        /// <summary>
        /// Only clip and camera animation types have scene-specific limits; every other type
        /// passes.
        /// </summary>
        private static bool SceneCanAdd(LcAnScene scene, int type)
        {
            if (type == (int)LcOpSavedItemTypes.Type.LANIM_REFERENCE)
            {
                if (!scene.CanAddClipAnim()) return false;
            }
            else if (type == (int)LcOpSavedItemTypes.Type.LcANSTATE)
            {
                if (!scene.CanAddCameraAnim()) return false;
            }
            return true;
        }
        #endregion // Copy and Paste


        #region IDisposable Members

        /// <summary>
        /// Disposes both watchers and whichever controller m_player holds at this moment.
        /// </summary>
        public void Dispose()
        {
            m_animelements_watcher.Dispose();
            m_docevents_watcher.Dispose();
            m_player.Dispose();
        }
        #endregion // IDisposable Members


        #region IPlayTarget Members

        /// <summary>
        /// Playback steps go through the Time setter, which moves an active player and raises
        /// eTIME_POS.
        /// </summary>
        void IPlayTarget.BeginPlay(double time)
        {
            Time = time;
        }

        bool IPlayTarget.PlayTo(double time)
        {
            Time = time;
            return true;
        }

        void IPlayTarget.EndPlay()
        {
        }

        #endregion

        public void UpdateStatus()
        {
        }

        #region Mem vars
        /// <summary>
        /// Bounds applied by GraphResolution and SetGraphResolutionSafe; DEFAULT_RESOLUTION is
        /// restored on every file change.
        /// </summary>
        public const double GRAPH_MIN_RESOLUTION = 0.0001;
        public const double GRAPH_MAX_RESOLUTION = 10000;
        public const double DEFAULT_RESOLUTION = 0.03125;

        /// <summary>
        /// One queued menu definition replayed by CommandsLoaded.
        /// </summary>
        private struct CommandHolder
        {
            public string m_name;
            public NWCommandEventHandler m_clicked;
            public NWCommandEventHandler m_update;
        }

        /// <summary>
        /// The three modes after eNONE are the gizmo modes. eNUM_BUTTONS equals 5, the count of
        /// members from eTRANSLATE to eTRANSPARENCY.
        /// </summary>
        public enum eEditMode
        {
            eNONE = -1,
            eTRANSLATE,
            eROTATE,
            eSCALE,
            eCOLOR,
            eTRANSPARENCY,
            eNUM_BUTTONS
        }

        public enum AnimationMode
        {
            eANIMATOR,
            eVIEWPOINT
        }

        #region Flags
        /// <summary>
        /// Single-bit values combined with | into m_changed_flag and into each watcher's mask.
        /// </summary>
        [Flags]
        public enum eFlag
        {
            eEDIT_MODE = (1 << 0),
            eSELECTION = (1 << 1),
            eTIME_POS = (1 << 2),
            eZOOM = (1 << 3),
            eGIZMO_EDIT = (1 << 4),
            //Commit the state will be built on the animatorgroup, which it self has a commited.
            eDOCUMENT_MODIFY = (1 << 8),
            // Causes the editor to scroll to the next new item and set it to rename mode:
            eEDITOR_NEW = (1 << 9),
            //Force the editor to rebuild its grid.
            eGRID_CHANGED = (1 << 10),
            eFILE = (1 << 11)
        }

        #endregion Flags
        
        #region KeyFrames

        /// <summary>
        /// Multiplier on GraphResolution that gives the keyframe match tolerance.
        /// </summary>
        private const double KEYFRAME_STOMP_THRESHOLD = 3d;

        #endregion // Keyframes

        /// <summary>
        /// Bits raised since the last Update; Update clears them at its start.
        /// </summary>
        private eFlag m_changed_flag;
        private int m_grid_header_size;
        private StateWatcher m_animelements_watcher;

        private StateWatcher m_docevents_watcher;
        private Dictionary<IEditWatcher, eFlag> m_watchers = new Dictionary<IEditWatcher, eFlag>();
        private double m_graph_resolution = EditState.DEFAULT_RESOLUTION;
        private double m_last_edit_time;
        private IMenu m_add_menu;
        private IMenu m_graph_menu;

        // Animation
        private EntryT<LcAnAnimationGroup> m_selection;
        private eEditMode m_edit_mode = eEditMode.eNONE;
        /// <summary>
        /// The controller that Time, IsPlaying and InitPlayer use, chosen by Mode or replaced by
        /// SwitchAnimPlayer.
        /// </summary>
        private LcOpAnimationControllerBase m_player;
        private IKeypressNavigator m_keypress_navigator;
        
        //Current animation and current animation's player concept
        private AnimationMode m_animation_mode;
        private LcOpAnimationControllerBase m_anim_player;
        private LcOpSavedViewAnimationController m_savedview_player;
        /// <summary>
        /// Non-null exactly while an external player is swapped in; it holds the player to restore.
        /// </summary>
        private LcOpAnimationControllerBase m_kept_player;


        /// <summary>
        /// Null once CommandsLoaded has run, which switches DefineMenuCommand to immediate hook-up.
        /// </summary>
        private List<CommandHolder> m_commands_to_hook_up = new List<CommandHolder>();
        private LcLTransform3f m_working_trans;
        /// <summary>
        /// End bound computed by InitPlayer or set via LastTimeBound.
        /// </summary>
        double m_last_time;
        /// <summary>
        /// Cached scene duration or explicit end time, also used as the player's end time for
        /// finite scenes without an explicit end.
        /// </summary>
        double m_scene_last;
        private object m_clipboard;
        private bool m_popup_defined;
        private bool m_candrag_endbar;
        /// <summary>
        /// Whether the player reflects the current selection; Time reads from the player only while
        /// this is true.
        /// </summary>
        private bool m_is_active;
        private bool m_snap;
        #endregion // Mem vars

    }

    #endregion // EditState
}
