/*
 * Hosts the options editor: a tree of options beside a scrolling panel, or a single option page
 * when no tree is needed. Selecting a node builds a page for that option, or reuses one cached
 * under its fully qualified name. A shared ChangeManager collects edits, counts invalid ones,
 * applies them on OK and discards them on Cancel. Edits request a refresh through a callback, and
 * the host's calls to OnIdleEvent carry that refresh out, rebuild pages after a profile or
 * name-display change, and restore the tree state saved by an earlier dialog in static fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.WinformsWrappers;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    public class EditorDlg : LogContainer, IDisposable
    {
        #region Private Members

        ControlFactory              m_factory;
        private ChangeManager       m_change_manager;

        private OptionRoot m_option_root;
        private OptionTreeControl   m_tree;
        private LogControlHolder    m_main_panel;
        private ControlHandle       m_control_root;
        private string              m_root;

        private LcUOptionSet.Profile      m_last_profile;
        private InternalNameSettings.Names  m_last_show_internal_names;

        private Option              m_single_root_option;

        /// <summary>
        /// Paths ticked in the last export, fed back into the next export dialog of this instance.
        /// </summary>
        private Dictionary<Option, string> m_export_prev_selection;

        /// <summary>
        /// Pages already built, keyed by fully qualified option name, so reselecting a node reuses
        /// its controls. The cache is cleared when the profile or the internal-name display
        /// changes.
        /// </summary>
        private Dictionary<string, ControlHandle> m_path_pages = new Dictionary<string, ControlHandle>();

        /// <summary>
        /// Set by the ChangeManager update callback and cleared by TryRefresh, so several changes
        /// between idle calls cause one refresh.
        /// </summary>
        private bool                m_needs_refresh;
        /// <summary>
        /// True after this dialog has saved its tree state; while it is false, OnIdleEvent may
        /// restore a saved selection.
        /// </summary>
        private bool                m_has_persisted;

        private bool                m_refresh_tree;

        private UpdateKernelHook    m_update_kernel_hook;

        /// <summary>
        /// Static, so the expansion, selected node and selected option saved by PersistTree outlive
        /// this dialog and are restored by the next one.
        /// </summary>
        private static Dictionary<Option, string>  m_prev_expanded_nodes;
        private static Option                      m_prev_path;
        private static Option                      m_prev_option;

        private Option m_startup_option;
        #endregion

        public delegate void UpdateKernelHook();

        public EditorDlg(string root, ControlFactory factory, EditFlags flags, OptionRoot optRoot, UpdateKernelHook updateKernelHook)
        {
            this.Name=                "EditorDialog";
            m_factory =                 factory;
            m_update_kernel_hook =      updateKernelHook;

            m_root =                    root;
            m_last_show_internal_names =    InternalNameSettings.ShowInternalNames;

            m_option_root =             optRoot;
            m_change_manager =          new ChangeManager(optRoot);
            // eADVANCED_OPTIONS is tested as a bit, so other flags set alongside it do not affect
            // the result.
            m_change_manager.IsAdvanced =   (0 != (flags & EditFlags.eADVANCED_OPTIONS));

            m_last_profile = m_change_manager.CurrentProfile;

            // Applies only to a mapped root. When the root set has no sub-options for the current
            // profile, the local root is replaced with the root set's own name, while m_root keeps
            // the value passed in.
            if (optRoot.IsMapped)
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    LcUOptionSet root_set = optRoot.Root(olock);
                    if (!root_set.HasSubOptionsForProfile(m_last_profile))
                    {
                        // root doesn't have this profile, don't ascend tree
                        root = root_set.GetMyName();
                    }
                }
            }

            // The tree is shown unless eNO_TREE is passed. It is forced back on when the root
            // cannot be found or has no options for the current profile, so eNO_TREE with such a
            // root still gets a tree.
            bool showTree = 0 == (flags & EditFlags.eNO_TREE);

            if (!string.IsNullOrEmpty(root))
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    LcUOptionSet my_root = optRoot.Root(olock).GetSubOptions(root);
                    if (my_root == null)
                        showTree = true;
                    else if (!showTree)
                        showTree = !my_root.HasOptionsForProfile(m_last_profile);
                }
            }

            m_startup_option = null;

            if (showTree)
            {
                m_tree = new OptionTreeControl(
                    m_change_manager, m_factory, "", optRoot
                );
                AddControl(m_tree);

                m_tree.NodeSelected += new EventHandler(OptionsEditor_NodeSelected);
                m_tree.BeforeSelect += new CancelEventHandler(OptionsEditor_BeforeSelect);
                ((LogControl)m_tree).MouseDown += new NWMouseArgs.Handler(Tree_MouseDown);

                // The startup option is built from m_root, the root as passed in; LoadStartOption
                // selects it later.
                if (!string.IsNullOrEmpty(m_root))
                    m_startup_option = Option.CreateHandle(m_root, optRoot);


                // Reapplies the expansion saved by an earlier dialog's PersistTree.
                if (null != m_prev_expanded_nodes)
                    m_tree.ExpandNodes(m_prev_expanded_nodes, null);
            }
            else
            {
                // Without a tree, the single page edits the root option directly. HasTree and
                // SelectedOption both depend on this field being non-null.
                m_single_root_option = Option.CreateHandle(root, optRoot);
            }

            // Changes reported by ChangeManager only mark the pane as needing a refresh; the
            // refresh itself happens on idle.
            m_change_manager.SetUpdateCallback(new ChangeManager.UpdateCallback(UpdateControlPane));

            CreateLayout();

            HandleDestroyed += new EventHandler(EditorDlg_HandleDestroyed);
        }

        /// <summary>
        /// Call this after construction. It only has an effect when a tree exists and a root was
        /// given.
        /// </summary>
        public void LoadStartOption()
        {
            if (m_startup_option != null)
                m_tree.SelectedOption = m_startup_option;
        }

        /// <summary>
        /// Saves the tree's selected node, the ChangeManager's selected option and the expanded
        /// nodes into the static fields. Setting m_has_persisted stops OnIdleEvent in this same
        /// dialog from restoring them straight away.
        /// </summary>
        public void PersistTree()
        {
            if (null != m_tree)
            {
                m_prev_path =               m_tree.SelectedOption;
                m_prev_option =             m_change_manager.SelectedOption;
                m_prev_expanded_nodes =     m_tree.ExpandedNodes();
                m_has_persisted =           true;
            }
        }

        /// <summary>
        /// True when no single root option was set, that is, when the constructor chose the tree
        /// layout.
        /// </summary>
        public bool HasTree
        {
            get { return null == m_single_root_option; }
        }

        /// <summary>
        /// Builds a separate tree that shows data, copies the current expansion into it, and lets
        /// the user tick paths to save as XML. It reads m_tree, so it needs the tree layout.
        /// </summary>
        public void DoExport()
        {
            Option selected = (null != m_control_root) ? (m_control_root.Option) : null;

            OptionTreeControl export_tree = new OptionTreeControl(m_change_manager, m_factory, "", m_option_root);
            export_tree.ShowData = true;
            export_tree.Create();
            export_tree.ExpandNodes(m_tree.ExpandedNodes(), null);

            ExportDialog dialog = null;
            using (new NWWaitCursor())
            {
                dialog = new ExportDialog(selected, export_tree);
                dialog.SelectedPaths = m_export_prev_selection;
            }

            if (dialog.ShowModal() == NWDialogResult.OK)
            {
                LcUExOptionSet to_save = dialog.SelectionToSet();
                // Stored whenever the dialog returns OK, even if nothing was selected to save, so
                // the next export starts with the same ticks.
                m_export_prev_selection = dialog.SelectedPaths;

                if (to_save != null)
                {
                    SaveFileDialog save = new SaveFileDialog();
                    save.Filter = NWString.GetResString("RoamerGui_OptionsXMLFilter");

                    if (save.ShowDialog() == DialogResult.OK)
                    {
                        LcOpRegistry.SaveXMLOptions(to_save, save.FileName);
                        // After a save, ModifiedLocks is false, so OK no longer asks about changed
                        // locks.
                        m_change_manager.ModifiedLocks = false;
                    }
                }
            }
        }

        void Tree_MouseDown(object sender, NWMouseArgs e)
        {
            if (e.Button == NWMouseButton.eRIGHT)
            {
                NWTreeNodeData<Option> node = (NWTreeNodeData<Option>)m_tree.GetNodeAt(e.Position);
            }
        }

        void CreateLayout()
        {
            m_main_panel =      new LogControlHolder();
            AddControl(m_main_panel);
            m_main_panel.AutoScroll = true;

            // With a tree, the tree fills the first pane of a split and the page panel fills the
            // second. Otherwise the panel fills the dialog and the single page is built at once.
            if (HasTree)
            {
                ISplitLayout split = Layout.AddSplitPanel(NWOrientation.ePORTRAIT, SplitPane.e1, false);
                split.LayoutProperties.Dock = DockPosition.eFILL;

                split.Pane1.AddControl(m_tree).LayoutProperties.Dock = DockPosition.eFILL;
                split.Pane2.AddControl(m_main_panel).LayoutProperties.Dock = DockPosition.eFILL;
            }
            else
            {
                Layout.AddControl(m_main_panel).LayoutProperties.Dock = DockPosition.eFILL;

                MakePathPage(m_single_root_option);
            }
        }

        /// <summary>
        /// When the window handle is destroyed, GarbageCollectAll runs on the registry option sets
        /// from the root, under an option lock.
        /// </summary>
        void EditorDlg_HandleDestroyed(object sender, EventArgs e)
        {
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcURegistryOptionSet.GarbageCollectAll(LcUOption.GetRoot(olock));
            }
        }

        /// <summary>
        /// Leaving a page with invalid edits asks the user. Yes discards the pending changes under
        /// the current node and lets the new selection proceed; No cancels the selection and keeps
        /// the current page. The restart warning is shown only when the selection goes ahead.
        /// </summary>
        public void OptionsEditor_BeforeSelect(object sender, CancelEventArgs args)
        {
            int num_invalid = m_change_manager.NumInvalid;
            if (num_invalid != 0)
            {
                Option previous_path =
                    ((NWTreeNodeData<Option>)m_tree.SelectedNode).Data;

                string who_invalid = NWString.GetResString("RoamerGUI_OptionsHaveErrorsPage{0}");
                who_invalid = String.Format(who_invalid, m_change_manager.InvalidControlList);
                if (NWMessageBox.Show(who_invalid, NWMessageBox.Buttons.eYESNO) 
                    == NWMessageBox.Result.eYES)
                {
                    using (LcUOptionLock olock = new LcUOptionLock())
                    {
                        m_change_manager.DiscardChangesTo(previous_path.GetFullyQualifiedName(olock));
                    }
                }
                else
                {
                    args.Cancel = true;
                }
            }

            if (!args.Cancel)
            {
                m_change_manager.ShowRestartWarning();
            }
        }

        public void OptionsEditor_NodeSelected(object sender, EventArgs e)
        {
            using (new NWWaitCursor())
            {
                // A null sender means no node, so the page reference is dropped; the panel's
                // content is left as it was.
                if (sender == null)
                {
                    m_control_root = null;
                }
                else
                {
                    Option new_path =
                        ((NWTreeNodeData<Option>)sender).Data;
                    MakePathPage(new_path);
                }

                // The ChangeManager's selected option is the value PersistTree later saves as
                // m_prev_option.
                m_change_manager.SelectedOption = SelectedOption();
            }
        }

        /// <summary>
        /// Per-option help is tried first, with the fixed help topic as the fallback. The event is
        /// cancelled when neither is shown.
        /// </summary>
        public void HelpClicked(object sender, CancelEventArgs e)
        {
            bool show = DisplayHelpForPage();
            e.Cancel = !show;
        }

        public bool DisplayHelpForPage()
        {
            if (m_change_manager.DisplayPerOptionHelp())
                return true;

            return NWHelp.ShowHelp("roamer.chm", 98335);
        }

        /// <summary>
        /// Changes are applied before the lock warning, so answering No there only keeps the dialog
        /// open, with the changes already applied. On success, the restart warning is shown and the
        /// tree state is saved for the next dialog.
        /// </summary>
        public void OkClicked(object sender, CancelEventArgs e)
        {
            if (!TryApplyChanges())
            {
                e.Cancel = true;
            }
            else
            {
                if(m_change_manager.ModifiedLocks && NWMessageBox.Show(NWString.GetResString("RoamerGUI_LocksChangedWarning"), NWMessageBox.Buttons.eYESNO) == NWMessageBox.Result.eNO)
                {
                    e.Cancel = true;
                    return;
                }

                m_change_manager.ShowRestartWarning();
                PersistTree();
            }
        }

        public bool CanAccept()
        {
            return m_change_manager.NumInvalid == 0;
        }

        /// <summary>
        /// Pending edits are dropped, but the tree position is still saved so that the next dialog
        /// reopens at the same node.
        /// </summary>
        public void CancelClicked(object sender, CancelEventArgs e)
        {
            m_change_manager.DiscardChanges();
            PersistTree();
        }

        /// <summary>
        /// Runs on the host's idle tick. A change of profile or of internal-name display, or a
        /// RefreshTree request, invalidates every cached page: the cache is cleared, the current
        /// page rebuilt and the tree recreated. Otherwise it restores saved state once, or updates
        /// and refreshes the current page.
        /// </summary>
        public void OnIdleEvent()
        {
            NWHelp.IgnoreHelpRequest = false;
            LcUOptionSet.Profile new_profile = m_change_manager.CurrentProfile;
            InternalNameSettings.Names show = InternalNameSettings.ShowInternalNames;
            if (new_profile != m_last_profile || show != m_last_show_internal_names || m_refresh_tree)
            {
                m_control_root = null;
                m_path_pages.Clear();
                MakePathPage(SelectedOption());

                m_last_profile = new_profile;
                m_last_show_internal_names = show;

                // PersistTree before Create saves the selection and expansion. Resetting
                // m_has_persisted afterwards makes the next idle call reselect that node in the
                // recreated tree.
                PersistTree();

                if (null != m_tree)
                    m_tree.Create();

                m_has_persisted = false;

                m_refresh_tree = false;
            }
            else if (!m_has_persisted)
            {
                if (null != m_prev_path)
                {
                    // The walk up the parents is skipped for the batch profile. For other
                    // profiles, a saved set with no options in the new profile is replaced by its
                    // nearest parent that has some, or by null when none does; data options are
                    // kept.
                    if (new_profile != LcUOptionSet.Profile.e_batch)
                    {
                        // see if m_prev_path is still valid. if not, select better parent
                        using (LcUOptionLock olock = new LcUOptionLock())
                        {
                            while (
                                !m_prev_path.IsData() &&
                                !m_prev_path.GetAsSet(olock).HasOptionsForProfile(new_profile)
                            )
                            {
                                m_prev_path = m_prev_path.GetParentOption();
                                if (m_prev_path == null)
                                    break;
                            }
                        }
                    }

                    // The saved path and expansion are cleared after use, so this restoration
                    // happens once.
                    m_tree.SelectedOption = m_prev_path;

                    m_prev_path = null;
                    m_prev_expanded_nodes = null;
                }
                else if (null != m_control_root)
                {
                    if (null != m_prev_option)
                    {
                        // The saved option is used once to select a control within the page, then
                        // cleared.
                        m_control_root.TrySelectOption(m_prev_option);
                        m_prev_option = null;
                    }

                    m_control_root.IdleUpdate();
                    TryRefresh();
                }
            }
        }

        public ControlHandle CurrentPage { get { return m_control_root; } }

        public void RefreshTree()
        {
            m_refresh_tree = true;
        }

        /// <summary>
        /// Called by ChangeManager after changes. It runs the kernel hook first, then leaves the
        /// pane refresh to TryRefresh.
        /// </summary>
        void UpdateControlPane()
        {
            if (null != m_update_kernel_hook)
                m_update_kernel_hook();


            m_needs_refresh = true;
        }

        /// <summary>
        /// Unlike MakePathPage, this passes a RefreshState, so controls also update their labels
        /// and enabled state.
        /// </summary>
        void TryRefresh()
        {
            if (m_needs_refresh && (null != m_control_root))
            {
                using (CreateSettings settings = new CreateSettings(m_factory, this, m_change_manager, new EventHandler(Advanced_Clicked)))
                {
                    RefreshState state_settings = new RefreshState();
                    m_control_root.Refresh(settings, state_settings);
                }
                m_needs_refresh = false;
            }
        }

        bool TryApplyChanges()
        {
            if (m_change_manager.NumInvalid != 0)
            {
                return false;
            }
            else
            {
                m_change_manager.ApplyChanges();
                return true;
            }
        }

        public ControlFactory Factory { get { return m_factory; } }

        /// <summary>
        /// Builds or reuses the page for opt and puts it in the main panel. m_control_root is reset
        /// first so that it stays null when opt is null, and the cache lookup writes straight into
        /// it.
        /// </summary>
        void MakePathPage(Option opt)
        {
            m_control_root = null;

            if (null != opt)
            {
                using (CreateSettings settings = new CreateSettings(m_factory, null, m_change_manager, new EventHandler(Advanced_Clicked)))
                {
                    string fq_name = opt.GetFullyQualifiedName(settings.Lock);
                    if (!m_path_pages.TryGetValue(fq_name, out m_control_root))
                    {
                        m_control_root = settings.CreateControl(opt, ControlFactory.eLevel.eTOP_LEVEL);

                        m_path_pages.Add(fq_name, m_control_root);
                    }

                    // Refreshing with a null RefreshState sets values only; labels and enabled
                    // state wait for TryRefresh.
                    if(null!=m_control_root)
                        m_control_root.Refresh(settings, null);


                    LogControl holder = TryMakeOptionalButtons(m_control_root, opt, null, settings.Lock);

                    m_main_panel.ChildControl = holder;
                }
            }
            else
            {
                m_main_panel.ChildControl = null;
            }
        }

        Option SelectedOption()
        {
            if (null != m_single_root_option)
                return m_single_root_option;
            else
                return m_tree.SelectedOption;
        }

        /// <summary>
        /// Wraps the page with an Advanced button when the set carries the e_advanced flag, and
        /// with a Defaults button when defaults exist for its name. When no button is added, the
        /// bare page control is returned and the new container goes unused.
        /// </summary>
        LogControl TryMakeOptionalButtons(ControlHandle handle, Option opt, ILogicalContainer parent, LcUOptionLock olock)
        {
            if (handle == null)
                return null;

            LogContainer cont= new LogContainer();
            if (parent != null)
                parent.AddControl(cont);

            cont.Layout.AddControl(handle.Control).LayoutProperties.Dock = DockPosition.eFILL;
            IControlLayout button_layout = cont.Layout.AddFlowPanel(LayoutDirection.e_left_to_right, false);
            button_layout.LayoutProperties.Dock = DockPosition.eDIRECTION_S;

            int num_buts = 0;
            LcUOptionSet opt_as_set = opt.GetAsSet(olock);
            if (null != opt_as_set)
            {
                LcUOptionSet.MyFlag flags = opt_as_set.GetMyFlags();

                if (0 != (flags & LcUOptionSet.MyFlag.e_advanced))
                {
                    LogButton but =
                        AddButton(button_layout, "RoamerGui_OptionsAdvanced");
                    but.Clicked += new EventHandler(Advanced_Clicked);

                    cont.AddControl(but);
                    ++num_buts;
                }

                string name = opt.GetFullyQualifiedName(olock);
                if (name != null && LcUOption.HasDefaults(name))
                {
                    LogButton but =
                        AddButton(button_layout, "RoamerGui_OptionsDefaults");
                    but.Clicked += new EventHandler(Defaults_Clicked);

                    but.ToolTip = NWString.GetResString("OptionsEditor_Defaults");

                    cont.AddControl(but);
                    ++num_buts;
                }
            }

            if (num_buts == 0)
                return handle.Control;

            // The page control is added as a child of the container, as each button was, besides
            // being placed in its layout.
            cont.AddControl(handle.Control);
            return cont;
        }

        /// <summary>
        /// The button goes into the flow layout; the caller still adds it as a child control of the
        /// container.
        /// </summary>
        LogButton AddButton(IControlLayout layout, string trans_text)
        {
            LogButton but = new LogButton();
            string name = NWString.GetResString(trans_text);
            but.Text = name;


            layout.AddControl(but);

            return but;
        }

        /// <summary>
        /// Runs the custom option action of the selected option's set. Nothing happens when nothing
        /// is selected or the option is not a set.
        /// </summary>
        void Advanced_Clicked(object sender, EventArgs e)
        {
            Option selected = SelectedOption();
            if (null == selected)
                return;

            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet opt_as_set = selected.GetAsSet(olock);
                if (null != opt_as_set)
                {
                    opt_as_set.DoCustomOption();
                }
            }
        }

        /// <summary>
        /// Defaults act on the tree's selected node, or on the single root option without a tree. The cached page is
        /// dropped and pending edits discarded so that the rebuilt page shows the reset values.
        /// </summary>
        void Defaults_Clicked(object sender, EventArgs e)
        {
            string warning = NWString.GetResString("RoamerGui_OptionsDefaultsWarning");
            if (NWMessageBox.Show(warning, "", NWMessageBox.Buttons.eYESNO) == NWMessageBox.Result.eYES)
            {
                // With a tree, this reads the selected node directly, so it expects a node to be
                // selected.
                Option selected = (null != m_tree) ? ((NWTreeNodeData<Option>)m_tree.SelectedNode).Data : m_single_root_option;

                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    string fq_name = selected.GetFullyQualifiedName(olock);
                    LcUOption.ResetToDefaults(fq_name);
                    m_path_pages.Remove(fq_name);

                    m_change_manager.DiscardChangesTo(fq_name);

                    MakePathPage(selected);
                }
            }
        }

        public OptionTreeControl OptionsTree
        {
            get { return m_tree; }
        }
    }
}
