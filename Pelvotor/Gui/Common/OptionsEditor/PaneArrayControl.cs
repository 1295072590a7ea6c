/*
 * Shows the elements of an option set as editable panels. PaneArrayControl builds one bordered
 * PanelHandle per element in a left-to-right flow layout. On each Refresh it grows or trims that
 * list to the set's current size, refreshes every panel and moves focus to the panel holding the
 * change manager's selected option. PanelHandle lays out one set's sub-options as grid rows,
 * sorted by user name unless the set keeps its order, and can align label widths across nested
 * sets. PaneSingleControl shows just one element at a time and points a single PanelHandle at
 * whichever element is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    /// <summary>
    /// Implements the array panel by showing every element at once; Panel returns the control
    /// itself and LoseFocus always agrees to give up focus.
    /// </summary>
    public class PaneArrayControl : SetControlHandle<LogContainer>, ArrayControl.IArrayPanel
    {
        /// <summary>
        /// Kept parallel to the set's elements: entry i belongs to element i, so Refresh, the
        /// Selection setter and TrySelectOption all rely on it holding one entry per element.
        /// </summary>
        private List<PanelHandle> m_child_controls = new List<PanelHandle>();
        /// <summary>
        /// Created by DoLayout before any sub-panel exists, since CreateSubPanel adds every panel
        /// to it.
        /// </summary>
        private IControlLayout m_flow_layout;
        /// <summary>
        /// Only ever grows, so panel ids stay unique even after panels are removed and new ones
        /// appended.
        /// </summary>
        private int m_panel_num;

        public PaneArrayControl(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
            ChangeManager cm = fromSettings.ChangeManager;
            // Creates the flow layout and one panel for each element present at construction.
            this.DoLayout(fromSettings);
        }

        /// <summary>
        /// Existing panels are kept by position rather than rebuilt, so an element whose index is
        /// unchanged keeps its panel across refreshes.
        /// </summary>
        public override void Refresh(CreateSettings fromSettings, RefreshState stateSettings)
        {
            using (CreateSettings settings = new CreateSettings(fromSettings, this.MyControl))
            {
                LcUOptionSet rootOption = this.Option.GetAsSet(settings.Lock);
                int newNum = rootOption.GetNumOptions();
                int oldNum = this.m_child_controls.Count;
                int diff_num = newNum - oldNum;

                // Shrinking removes entries from the end and growing appends panels for the new
                // indices, so existing panels never change position.
                if (diff_num < 0)
                {
                    // diff_num is negative here, so counting f down to it runs once per removed
                    // element, each time taking the entry at index newNum; 5 panels and 3 elements
                    // gives diff_num -2 and removes old entries 3 and 4.
                    for (int f = 0; f != diff_num; f--)
                    {
                        PanelHandle panel = this.m_child_controls[newNum];
                        this.m_child_controls.RemoveAt(newNum);
                        // A null entry was never added to the layout, so only its list slot has to
                        // go.
                        if (panel != null)
                            this.MyControl.RemoveControl(panel.Control);
                    }
                }
                else
                {
                    // Each new element handle is named from the set's fully qualified name plus
                    // the element index.
                    string child_of = this.Option.GetFullyQualifiedName(fromSettings.Lock);

                    for (int cnt = 0; cnt != diff_num; cnt++)
                    {
                        // New elements take the indices after the existing ones: with 2 panels and
                        // 4 elements, handles for elements 2 and 3 are created.
                        int tgt = cnt + oldNum;
                        Option opthand = Option.CreateHandle(child_of, tgt, this.Option.Root);
                        this.CreateSubPanel(opthand, settings);
                    }
                }

                // sel stays -1 unless a panel matches; when several match, the last one wins
                // because the loop does not stop at the first.
                int sel = -1;
                for (int f = 0; f < this.m_child_controls.Count; f++)
                {
                    PanelHandle panel = this.m_child_controls[f];
                    if (panel == null)
                        continue;
                    panel.Refresh(settings, null);
                    Option sel_opt = this.ChangeManager.SelectedOption;
                    // A panel matches when the selected option is the element itself, or is a
                    // sub-option whose ParentIndex equals the element's Index.
                    if (sel_opt == panel.Option || (sel_opt != null && sel_opt.ParentIndex == panel.Option.Index))
                    {
                        sel = f;
                    }
                }
                // If the change manager's selected option belongs to none of the panels, the first
                // element's panel, when it has one, becomes selected so the editor has a selection
                // while there are panels.
                if (sel < 0 && this.m_child_controls.Count > 0 && this.m_child_controls[0] != null)
                {
                    sel = 0;
                    this.ChangeManager.SelectedOption = this.m_child_controls[sel].Option;
                }
                // The Selection setter only moves focus; with -1 or an index whose entry is null
                // it returns without doing anything.
                this.Selection = sel;

                // Relayout happens only when panels were added or removed; a refresh with an
                // unchanged count leaves the layout alone.
                if (Math.Abs(diff_num) > 0)
                {
                    this.MyControl.RefreshLayout(false);
                }
            }
        }

        /// <summary>
        /// A null panel handle (nothing to show for the current profile) is kept in the list as a
        /// null entry, so the list still holds one entry per element of the set.
        /// </summary>
        private void CreateSubPanel(Option subopt, CreateSettings nestSettings)
        {
            LcUOptionSet subSet = subopt.GetAsSet(nestSettings.Lock);
            // eDONT_ADD_SPACER makes the panel non-top-level, so it leaves label widths to its own
            // nesting; ids run "PaneArray_SubPanel_0", "PaneArray_SubPanel_1" and so on.
            PanelHandle panel = PanelHandle.CreatePanelHandle(subopt, nestSettings, PanelHandle.eSpacer.eDONT_ADD_SPACER,
                "PaneArray_SubPanel_" + (this.m_panel_num++).ToString());
            this.m_child_controls.Add(panel);
            if (panel != null)
            {
                // Only a real panel gets a border and a place in the flow layout, where it
                // stretches horizontally.
                panel.MyControl.ShowBorder = true;
                IControlLayoutItem item = this.m_flow_layout.AddControl(panel.Control);
                item.LayoutProperties.Resize = NWDirection.Horizontal;
            }
        }

        /// <summary>
        /// Must run before any CreateSubPanel call because it creates m_flow_layout; panels are
        /// then created for elements 0 upward, in element order.
        /// </summary>
        private void DoLayout(CreateSettings fromSettings)
        {
            Option root = this.Option;
            LogContainer cont = this.MyControl;

            this.m_flow_layout = cont.Layout.AddFlowPanel(LayoutDirection.LeftToRight, false);
            this.m_flow_layout.LayoutProperties.Dock = DockPosition.Fill;

            using (CreateSettings settings = new CreateSettings(fromSettings, cont))
            {
                LcUOptionSet setOption = root.GetAsSet(settings.Lock);
                int num_opts = setOption.GetNumOptions();
                string child_of = root.GetFullyQualifiedName(fromSettings.Lock);
                for (int cnt = 0; cnt != num_opts; cnt++)
                {
                    Option opthand = Option.CreateHandle(child_of, cnt, root.Root);
                    this.CreateSubPanel(opthand, settings);
                }
            }
        }
        /// <summary>
        /// The index comes from the change manager, not from this control: a selected sub-option
        /// yields its ParentIndex, a selected element yields its own Index, and no selection gives
        /// -1.
        /// </summary>
        public int Selection
        {
            get
            {
                Option selOpt = this.ChangeManager.SelectedOption;
                if (selOpt != null)
                {
                    if (selOpt.ParentIndex != -1)
                        return selOpt.ParentIndex;
                    else
                        return selOpt.Index;
                }
                return -1;
            }

            // Moves keyboard focus into the panel at the given index without changing the change
            // manager's selected option; it opens its own option lock for the lookups.
            set
            {
                int idx = value;
                using (LcUOptionLock optlock = new LcUOptionLock())
                {
                    LcUOptionSet rootOption = this.Option.GetAsSet(optlock);

                    int num_opts = rootOption.GetNumOptions();
                    // Out-of-range indices, including the -1 that Refresh passes when nothing
                    // matched, leave focus unchanged.
                    if (idx < 0 || idx >= num_opts)
                    {
                        return;
                    }

                    // Indexing by element number works because Refresh keeps one list entry per
                    // element.
                    PanelHandle panel = this.m_child_controls[idx];
                    if (panel == null)
                        return;
                    IEnumerator<ControlHandleLayout> pitr = panel.ControlEnumerator;

                    ControlHandle focus_child = null;
                    {
                        // A selected option whose element index is past the current count belongs
                        // to an element that no longer exists, so it is dropped and focus falls
                        // back to the first control.
                        Option sel_opt = this.ChangeManager.SelectedOption;
                        if (sel_opt != null)
                        {
                            if (sel_opt.ParentIndex != -1)
                            {
                                if (sel_opt.ParentIndex >= num_opts)
                                    sel_opt = null;
                            }
                            else
                            {
                                if (sel_opt.Index >= num_opts)
                                    sel_opt = null;
                            }
                        }

                        if (sel_opt != null)
                        {
                            // Controls are matched by internal name rather than by handle
                            // identity, so a handle created elsewhere for the same option still
                            // finds its control.
                            string sel_opt_name = sel_opt.GetInternalName(optlock);

                            while (pitr.MoveNext())
                            {
                                ControlHandle c_child = pitr.Current.ControlHandle;
                                Option child_opt = c_child.Option;
                                string child_opt_name = child_opt.GetInternalName(optlock);
                                if (child_opt_name == sel_opt_name)
                                {
                                    focus_child = c_child;
                                    break;
                                }
                            }
                            // When no control in the panel carries that name, the panel itself
                            // takes focus.
                            if (focus_child == null)
                                focus_child = panel;
                        }
                        else
                        {
                            // With no usable selection, focus goes to the panel's first control.
                            pitr.MoveNext();
                            focus_child = pitr.Current.ControlHandle;
                        }
                    }
                    focus_child.Control.SetFocus();
                }
            }
        }

        /// <summary>
        /// Maps the option to an element index the same way the Selection getter does and lets that
        /// element's panel try it; false when the index is past the panel list or the entry is
        /// null.
        /// </summary>
        public override bool TrySelectOption(Option opt)
        {
            int pnl_num = (opt.ParentIndex == -1 ? opt.Index : opt.ParentIndex);
            return ((pnl_num < this.m_child_controls.Count) && (this.m_child_controls[pnl_num] != null) && (this.m_child_controls[pnl_num].TrySelectOption(opt)));
        }

        #region IArrayPanel Members

        public ControlHandle Panel
        {
            get { return this; }
        }

        public bool LoseFocus()
        {
            return true; // we're happy to lose focus, we don't care!
        }

        #endregion
    }

    /// <summary>
    /// Built only through CreatePanelHandle, since both constructors are private; it shows the
    /// direct sub-options of one set as grid rows.
    /// </summary>
    public class PanelHandle : SetControlHandle<LogContainer>
    {
        /// <summary>
        /// True only for a panel created with a spacer; only such a panel sets label widths during
        /// Refresh.
        /// </summary>
        private bool m_top;

        public enum eSpacer
        {
            eADD_SPACER,
            eDONT_ADD_SPACER
        };

        public static PanelHandle CreatePanelHandle(Option optSet, CreateSettings fromSettings, eSpacer addSpacer)
        {
            return PanelHandle.CreatePanelHandle(optSet, fromSettings, addSpacer, String.Empty);
        }

        /// <summary>
        /// Returns null when the set has no options for the current profile, or when no sub-option
        /// produced a control and the set has no custom option, so every caller must handle null.
        /// </summary>
        public static PanelHandle CreatePanelHandle(Option optSet, CreateSettings fromSettings, eSpacer addSpacer, string panelId)
        {
            bool added_control = false;
            PanelHandle handle = new PanelHandle(optSet, fromSettings, panelId);
            LogContainer cont = handle.MyControl;
            ChangeManager cm = fromSettings.ChangeManager;

            IControlLayout grid = cont.Layout.AddGridPanel();
            grid.LayoutProperties.Dock = DockPosition.Fill;

            using (CreateSettings settings = new CreateSettings(fromSettings, cont))
            {
                LcUOptionSet setOption = optSet.GetAsSet(settings.Lock);
                if (!setOption.HasOptionsForProfile(fromSettings.ChangeManager.CurrentProfile))
                    return null;

                int num_opts = setOption.GetNumOptions();

                VariantData value = new VariantData();
                string child_of = optSet.GetFullyQualifiedName(settings.Lock);

                // sort strings
                List<KeyValuePair<string, int>> sorted_names = new List<KeyValuePair<string, int>>();
                sorted_names.Capacity = num_opts;
                for (int cnt = 0; cnt != num_opts; cnt++)
                {
                    Option opthand = Option.CreateHandle(child_of, cnt, optSet.Root);
                    sorted_names.Add(new KeyValuePair<string, int>(opthand.GetUserName(fromSettings.Lock), cnt));
                }
                // Sorted by name unless OPTFLAG_KEEPORDER is set; List.Sort is not stable, so
                // elements with equal names may come out in either order.
                if ((setOption.GetMyFlags() & LcoptFlags.OPTFLAG_KEEPORDER) == 0)
                    sorted_names.Sort(PanelHandle.ByName);
                // end sort

                for (int real_idx = 0; real_idx != num_opts; real_idx++)
                {
                    // Row real_idx shows the element whose original index is new_idx: names "Beta"
                    // at 0 and "Alpha" at 1 sort so row 0 shows element 1 and row 1 shows element
                    // 0.
                    int new_idx = sorted_names[real_idx].Value;

                    Option subopt = Option.CreateHandle(optSet.OwnerPath, optSet.Index, new_idx, optSet.Root);

                    bool pane_opt = false;
                    if ((setOption.GetFlags(new_idx) & LcoptFlags.OPTFLAG_PANE_OPTION) != 0)
                    {
                        pane_opt = true;
                    }

                    // MakeControl may return null, leaving that row empty; added_control records
                    // whether any row got a control.
                    ControlHandleLayout make_control = handle.MakeControl(subopt, settings);
                    if (make_control != null)
                    {
                        added_control = true;
                        NWDirection dir = make_control.ControlHandle.ShouldStretch() ? NWDirection.Horizontal : NWDirection.None;
                        AlignV align = make_control.ControlHandle.AlignLabel;

                        // Labelled rows put the label at position 1 and the control at 2; an
                        // unlabelled pane option starts at 1 spanning 2, any other unlabelled
                        // control starts at 0 spanning 3, so every row ends at position 2.
                        if (make_control.Label != null)
                        {
                            // Fixed size lets SetLabelWidth later give every label one common
                            // width.
                            make_control.Label.AutoSize = false;
                            make_control.Label.AlignText = AlignH.Right;
                            IControlLayoutItem label_item = grid.AddControl(make_control.Label);
                            label_item.CellProperties = new CellProperties(1, real_idx, 1, 1, AlignH.Right, align, NWDirection.None);

                            IControlLayoutItem control_item = grid.AddControl(make_control.Control);
                            control_item.CellProperties = new CellProperties(2, real_idx, 1, 1, AlignH.Left, AlignV.Top, dir);

                        }
                        else
                        {
                            if (pane_opt)
                            {
                                IControlLayoutItem control_item = grid.AddControl(make_control.Control);
                                control_item.CellProperties = new CellProperties(1, real_idx, 2, 1, AlignH.Left, AlignV.Top, dir);
                            }
                            else
                            {
                                IControlLayoutItem control_item = grid.AddControl(make_control.Control);
                                control_item.CellProperties = new CellProperties(0, real_idx, 3, 1, AlignH.Left, AlignV.Top, dir);
                            }
                        }
                    }
                }

                // The spacer goes in row num_opts, just below the last option row, and stretches
                // vertically.
                if (addSpacer == eSpacer.eADD_SPACER)
                {
                    IControlLayoutItem spacer = grid.AddSpacer();
                    spacer.CellProperties = new CellProperties(0, num_opts, NWDirection.Vertical);
                }

                // A custom option counts as content even when no button is added, so the panel is
                // still returned.
                if (setOption.HasCustomOption())
                {
                    added_control = true;

                    // The button is only added to panels built without a spacer.
                    if (addSpacer != eSpacer.eADD_SPACER)
                    {
                        LogButton btn = new LogButton();
                        settings.Parent.AddControl(btn);
                        btn.Text = Api.Application.Resources.GetStringSafe("RoamerGui_OptionsSettings");
                        // The handler takes a fresh lock at click time instead of using the
                        // build-time settings, which are disposed by then.
                        btn.Clicked += delegate(object a, EventArgs b)
                        {
                            using (LcUOptionLock optlock = new LcUOptionLock())
                            {
                                optSet.GetAsSet(optlock).DoCustomOption();
                            }
                        };
                        grid.AddControl(btn);
                    }
                }
            }

            // Only panels created with a spacer become top level.
            if (addSpacer == eSpacer.eADD_SPACER)
            {
                handle.m_top = true;
            }

            if (added_control)
                return handle;

            return null;
        }

        /// <summary>
        /// After the base refresh, a top-level panel measures the widest label in its whole tree
        /// and gives every label that width, so labels in nested sets line up.
        /// </summary>
        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            base.Refresh(settings, stateSettings);

            if (m_top)
            {
                SetLabelWidth(FindWidestLabel());
            }
        }

        /// <summary>
        /// Labelled controls are measured in the dialog font and unlabelled nested set controls are
        /// searched recursively; the result is 0 when there are no labels.
        /// </summary>
        public override int FindWidestLabel()
        {
            int width = 0;
            IEnumerator<ControlHandleLayout> control_enum = ControlEnumerator;
            // Reset so the walk starts from the first control even if the enumerator was used
            // before.
            control_enum.Reset();
            while (control_enum.MoveNext())
            {
                ControlHandleLayout handle = control_enum.Current;
                if (handle.Label != null)
                {
                    int w = TextRenderer.MeasureText(handle.Label.Text, DisplaySettings.DialogFont).Width;
                    if (w > width)
                        width = w;
                }
                else
                {
                    SetControlHandle<LogContainer> set_child = handle.ControlHandle as SetControlHandle<LogContainer>;
                    if (set_child != null)
                    {
                        int w = set_child.FindWidestLabel();
                        if (w > width)
                            width = w;
                    }
                }
            }
            return width;
        }

        /// <summary>
        /// Follows the same walk as FindWidestLabel, keeping each label's height and recursing into
        /// unlabelled nested sets.
        /// </summary>
        public override void SetLabelWidth(int width)
        {
            IEnumerator<ControlHandleLayout> control_enum = ControlEnumerator;
            control_enum.Reset();
            while (control_enum.MoveNext())
            {
                ControlHandleLayout handle = control_enum.Current;
                if (handle.Label != null)
                {
                    handle.Label.Size = new System.Drawing.Size(width, handle.Label.Size.Height);
                }
                else
                {
                    SetControlHandle<LogContainer> set_child = handle.ControlHandle as SetControlHandle<LogContainer>;
                    if (set_child != null)
                    {
                        set_child.SetLabelWidth(width);
                    }
                }
            }
        }

        private PanelHandle(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
        }

        private PanelHandle(Option optSet, CreateSettings fromSettings, string panelId) : base(optSet, fromSettings, panelId)
        {
        }

        /// <summary>
        /// String.Compare here is culture-sensitive, so row order follows the current culture's
        /// ordering of user names.
        /// </summary>
        private static int ByName(KeyValuePair<string, int> left, KeyValuePair<string, int> right)
        {
            return String.Compare(left.Key, right.Key);
        }

        public bool TopLevel
        {
            get { return m_top; }
            set { m_top = value; }
        }
    }

    /// <summary>
    /// Implements the array panel by showing one element at a time: m_rolled_index picks the
    /// element and the single child panel is pointed at it.
    /// </summary>
    public class PaneSingleControl : SetControlHandle<LogContainer>, ArrayControl.IArrayPanel
    {
        private PanelHandle m_child_control = null;
        /// <summary>
        /// The constructor sets this to 0 before DoLayout, so the first element is shown initially.
        /// </summary>
        private int m_rolled_index = -1;

        public PaneSingleControl(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
            this.m_rolled_index = 0;
            this.DoLayout(fromSettings);
        }

        public override void Refresh(CreateSettings fromSettings, RefreshState stateSettings)
        {
            using (CreateSettings settings = new CreateSettings(fromSettings, this.MyControl))
            {
                // The child gets a fresh RefreshState instead of the one passed in.
                RefreshState settings_state = new RefreshState();

                if (m_child_control != null)
                    m_child_control.Refresh(settings, settings_state);
            }
        }

        /// <summary>
        /// The panel is kept only when one was created, and is docked to the top of the container.
        /// </summary>
        private void CreateSubPanel(Option subopt, CreateSettings nestSettings, int arrayPos, IControlLayout layout)
        {
            LcUOptionSet subSet = subopt.GetAsSet(nestSettings.Lock);

            PanelHandle panel = PanelHandle.CreatePanelHandle(subopt, nestSettings, PanelHandle.eSpacer.eDONT_ADD_SPACER);
            if (panel != null)
            {
                this.m_child_control = panel;
                panel.MyControl.ShowBorder = true;
                IControlLayoutItem control_layout = layout.AddControl(panel.Control);
                control_layout.LayoutProperties.Dock = DockPosition.Top;
            }
        }

        private void DoLayout(CreateSettings fromSettings)
        {
            if (this.m_rolled_index <= 0)
                this.m_rolled_index = 0;

            LogContainer cont = this.MyControl;

            using (CreateSettings settings = new CreateSettings(fromSettings, cont))
            {
                // If the first element has nothing to show, m_child_control stays null and later
                // refreshes and selection changes only store the index.
                Option optSel = Option.CreateHandle(this.Option.OwnerPath, this.Option.Index, this.m_rolled_index, this.Option.Root);

                this.CreateSubPanel(optSel, settings, 0, cont.Layout);
            }
        }

        #region IArrayPanel Members

        public int Selection
        {
            get { return m_rolled_index; }
            // Negative values are ignored, but there is no upper bound here; TrySelectOption
            // checks against the element count first. The existing panel is handed the new
            // element's option rather than rebuilt.
            set
            {
                if (value < 0)
                    return;

                this.m_rolled_index = value;
                Option optSel = Option.CreateHandle(this.Option.OwnerPath, this.Option.Index, this.m_rolled_index, this.Option.Root);
                if (this.m_child_control != null)
                    this.m_child_control.SetNewOption(optSel);
            }
        }

        public bool LoseFocus()
        {
            return true; // we're happy to lose focus, we don't care!
        }

        public ControlHandle Panel
        {
            get { return this; }
        }

        /// <summary>
        /// Accepts only options whose owner path is this set's name, treating ParentIndex as the
        /// element to roll to; any other option returns false without changing the selection.
        /// </summary>
        public override bool TrySelectOption(Option opt)
        {
            using (LcUOptionLock optlock = new LcUOptionLock())
            {
                if (opt.OwnerPath == this.Option.GetFullyQualifiedName(optlock))
                {
                    int i_opt = opt.ParentIndex;
                    if (i_opt < this.Option.GetAsSet(optlock).GetNumOptions())
                    {
                        this.Selection = i_opt;
                        return this.m_child_control != null && this.m_child_control.TrySelectOption(opt);
                    }
                }
                return false;
            }
        }

        #endregion
    }
}
