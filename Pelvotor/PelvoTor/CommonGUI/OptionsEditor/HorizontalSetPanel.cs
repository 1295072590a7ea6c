/*
 * Lays out the children of an option set side by side in one grid row. If the parent set marks
 * this set as named, the grid goes inside a group box titled with the set's user name; otherwise
 * it goes straight into the panel's own container. CreateChildLayout builds one control per child
 * option. Children are sorted by user name unless the set is flagged as ordered, and each one gets
 * a grid cell in its sorted position. Create returns null when no control was placed, so an empty
 * set yields no panel.
 */
using System;
using System.Collections.Generic;

using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;


namespace PelvoTor.CommonGUI.OptionsEditor
{
    public class HorizontalSetPanel : SetControlHandle<LogContainer>
    {
        public HorizontalSetPanel(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
            LogContainer ctrlmain = MyControl; // actual NWPanel

            LcUOptionSet set = optSet.GetParentSet(fromSettings.Lock);
            // The flags are read from the parent set at this option's index, so the named-set
            // choice belongs to the parent's entry for this set.
            if (set != null && ((set.GetFlags(optSet.Index) & (uint)LcOptionSetFlags.eNAMED_SET) != 0))
            {
                LogGroupBox gb = new LogGroupBox();
                gb.Text = optSet.GetUserName(fromSettings.Lock);
                ctrlmain.AddControl(gb);
                ctrlmain.Layout.AddControl(gb).LayoutProperties.Dock = DockPosition.Left;

                m_horizontal_grid = gb.Contents.Layout.AddGridPanel();
                // Remembers which container actually holds the grid; AddControl compares it with
                // MyControl to decide whether controls must also be added to the group box
                // contents.
                m_ctrl_parent = gb.Contents;
            }
            else
            {
                m_horizontal_grid = ctrlmain.Layout.AddGridPanel();
                m_ctrl_parent = ctrlmain;
            }
            m_horizontal_grid.LayoutProperties.Dock = DockPosition.Left;
            
            bool equal_columns = false;

            if (set != null && ((set.GetFlags(optSet.Index) & (uint)LcOptionSetFlags.eHORIZONTAL_SET_SIZE_COLUMNS_EQUALLY) != 0))
            {
                equal_columns = true;
            }
            // Runs last, after m_horizontal_grid and m_ctrl_parent are set, because placing the
            // children depends on both.
            CreateChildLayout(optSet, fromSettings, equal_columns);
        }
        
        private void CreateChildLayout(Option optSet, CreateSettings fromSettings, bool equal_columns)
        {
            // The child settings are made against MyControl and disposed when the layout is done,
            // including on the early return.
            using (CreateSettings settings = new CreateSettings(fromSettings, MyControl))
            {
                #region Option set creation
                LcUOptionSet thisOptSet = optSet.GetAsSet(settings.Lock);

                // Returning here leaves the grid empty, which makes Create return null for this
                // set.
                if (!thisOptSet.HasOptionsForProfile(fromSettings.ChangeManager.CurrentProfile))
                    return;

                int count = thisOptSet.GetNumOptions();

                string fullName = optSet.GetFullyQualifiedName(settings.Lock);
                List<KeyValuePair<string, int>> sortedOptions = new List<KeyValuePair<string, int>>();

                sortedOptions.Capacity = count;
                
                // build the sortable vector of options!
                for (int i = 0; i != count; i++)
                {
                    // This first handle exists only to read the child's user name; each pair keeps
                    // the child's unsorted index so the real handle can be rebuilt after sorting.
                    Option childOpt = Option.CreateHandle(fullName, i, optSet.Root);
                    sortedOptions.Add(new KeyValuePair<string, int>(childOpt.GetUserName(fromSettings.Lock), i)); 
                }

                // sort alphabetically if required!
                if ((thisOptSet.GetMyFlags() & (uint)LcOptSetFlags.LC_OPTSET_ORDERED) == 0)
                   sortedOptions.Sort(ByName);

                bool should_stretch = false;

                for (int childIdx = 0; childIdx != count; childIdx++)
                {
                    int current_option_index = sortedOptions[childIdx].Value;

                    // Uses the index saved with the sorted pair, so childIdx is the display
                    // position and current_option_index is the option's own position in the set.
                    Option childOpt = Option.CreateHandle(optSet.OwnerPath, optSet.Index, current_option_index, optSet.Root);
                    ControlHandleLayout controlLayout = MakeControl(childOpt, settings);

                    // When no control is made, childIdx still advances, so that grid cell is left
                    // unused.
                    if (controlLayout != null)
                    {
                        // A single stretching child is enough to set should_stretch, and that
                        // later decides the column sizing.
                        NWDirection shouldResize = controlLayout.ControlHandle.ShouldStretch() ? NWDirection.Horizontal : NWDirection.None;
                        if (shouldResize == NWDirection.Horizontal)
                            should_stretch = true;

                        if (controlLayout.Label != null)
                        {
                            // A labelled child gets its own horizontal flow panel, keeping the
                            // label directly before its control in one cell; only the control gets
                            // the resize direction.
                            IControlLayout childLayout = m_horizontal_grid.AddFlowPanel(LayoutDirection.Horizontal, false);
                            // The sorted position is the first cell coordinate and 0 the second,
                            // so all children share one row, the same way LabeledSliderPair puts
                            // its right control after its left one.
                            childLayout.CellProperties = new CellProperties(childIdx, 0, 1, 1, AlignH.Left, AlignV.Top, shouldResize);
                            childLayout.AddControl(controlLayout.Label);
                            childLayout.AddControl(controlLayout.Control).LayoutProperties.Resize = shouldResize;
                        }
                        else
                        {
                            IControlLayoutItem childLayout = m_horizontal_grid.AddControl(controlLayout.Control);
                            childLayout.CellProperties = new CellProperties(childIdx, 0, 1, 1, AlignH.Left, AlignV.Top, shouldResize);
                        }
                        
                        var p_handle = controlLayout.ControlHandle as PanelHandle;
                        // A group control is not a PanelHandle itself, so its inner panel is the
                        // one marked top level.
                        if (p_handle == null && controlLayout.ControlHandle as GroupControl != null)
                            p_handle = ((GroupControl)controlLayout.ControlHandle).InnerPanel;
                        if (p_handle != null)
                            p_handle.TopLevel = true;
                    }
                }

                // Columns are made equal when nothing stretches, or when the set asks for it even
                // though some child stretches.
                if (!should_stretch || equal_columns) // CQ#108587: will force equal over-stretched controls: e.g. slider.
                    m_horizontal_grid.EqualColumns = true;
                #endregion
            }
        }

        public static HorizontalSetPanel Create(Option optSet, CreateSettings fromSettings)
        {
            HorizontalSetPanel hsp = new HorizontalSetPanel(optSet, fromSettings);
            // An empty grid means the set had no options for the current profile or no child made
            // a control.
            if (hsp.m_horizontal_grid.ControlCount() > 0)
                return hsp;
            return null;
        }


        public override IEnumerator<ControlHandleLayout> ControlEnumerator
        {
            get
            {
                return base.ControlEnumerator;
            }

        }

        public override ControlHandleLayout AddControl(ControlHandle controlHandle, CreateSettings settings)
        {
            ControlHandleLayout data = base.AddControl(controlHandle, settings);
            // When a group box was created, m_ctrl_parent is its contents rather than MyControl,
            // so the label, if any, and the control are also added there.
            if (MyControl != m_ctrl_parent)
            {
                if (data.Label != null)
                {
                    m_ctrl_parent.AddControl(data.Label);
                }
                m_ctrl_parent.AddControl(data.Control);
            }
            return data;
        }

        public override bool TrySelectOption(Option opt)
        {
            return base.TrySelectOption(opt);
        }


        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            base.Refresh(settings, stateSettings);
        }

        public override int FindWidestLabel()
        {
            // base method does not count labels in nested controls
            return 0;
        }

        /// <summary>
        /// Left empty, so a label width set from outside does not change the labels inside this
        /// panel.
        /// </summary>
        public override void SetLabelWidth(int width)
        {
        }

        private static int ByName(KeyValuePair<string, int> left, KeyValuePair<string, int> right)
        {
            // Uses string.Compare with the current culture, so for example "apple" sorts before
            // "Banana".
            return string.Compare(left.Key, right.Key);
        }

        private IGridLayout m_horizontal_grid;
        private LogContainer m_ctrl_parent; // the underlying parent control for the layout
    }
}
