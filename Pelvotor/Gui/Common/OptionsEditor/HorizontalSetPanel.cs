/*
 * Lays the options of one option set out side by side, one option per grid column in a single row.
 * The grid sits either straight in this handle's container or inside a group box titled with the
 * set's name, chosen by a flag on the parent set. Options are sorted by user name unless the set
 * forbids sorting. Each option gets its control from MakeControl: a label is stacked above its
 * control in a top-down flow panel, and controls that ask to stretch grow horizontally. Columns
 * are made equal width when no child stretches or when the parent set asks for equal widths.
 * Create discards a panel whose grid ended up empty.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    public class HorizontalSetPanel : SetControlHandle<LogContainer>
    {
        public HorizontalSetPanel(Option optSet, CreateSettings fromSettings)
            : base(optSet, fromSettings)
        {
            LogContainer container = MyControl;
            LcUOptionSet parent_set = optSet.GetParentSet(fromSettings.Lock);
            // The flags are read from the parent set at this set's index, so the group box choice
            // belongs to how the parent shows this set.
            if (parent_set != null && 0 != (parent_set.GetFlags(optSet.Index) &
                LcUOptionSetFlag.LcUOPTIONSET_APPLICATION_SETBOX_ATTRIBUTE))
            {
                LogGroupBox group = new LogGroupBox();
                group.Text = optSet.GetUserName(fromSettings.Lock);
                container.AddControl(group);
                IControlLayoutItem group_layout =
                    container.Layout.AddControl(group);
                group_layout.LayoutProperties.Dock = DockPosition.Fill;
                m_horizontal_grid = group.Contents.Layout.AddGridPanel();
                // m_ctrl_parent records where child controls really live, so AddControl can copy
                // them there when it differs from MyControl.
                m_ctrl_parent = group.Contents;
            }
            else
            {
                m_horizontal_grid = container.Layout.AddGridPanel();
                m_ctrl_parent = container;
            }

            {
            IControlLayoutItem grid_layout = (IControlLayoutItem)m_horizontal_grid;
            grid_layout.LayoutProperties.Dock = DockPosition.Fill;
            }

            // A second flag on the same parent entry can force equal column widths, whatever the
            // children report.
            bool equal_columns = false;
            if (parent_set != null && 0 != (parent_set.GetFlags(optSet.Index) &
                LcUOptionSetFlag.LcUOPTIONSET_APPLICATION_EQUALWIDTH_ATTRIBUTE))
            {
                equal_columns = true;
            }
            CreateChildLayout(optSet, fromSettings, equal_columns);
        }

        private void
        CreateChildLayout(Option optSet, CreateSettings fromSettings, bool equal_columns)
        {
            ChangeManager manager = fromSettings.ChangeManager;
            using (CreateSettings changed_settings =
                new CreateSettings(fromSettings, MyControl))
            {
                LcUOptionSet set = optSet.GetAsSet(changed_settings.Lock);
                // A set with no options for the current profile adds nothing to the grid, so
                // Create then returns null.
                if (!set.HasOptionsForProfile(fromSettings.ChangeManager.CurrentProfile))
                {
                    // this set isn't to be displayed at this stage
                    return;
                }
                int num_options = set.GetNumOptions();
                VariantData dummy_data = new VariantData();

                string path = optSet.GetFullyQualifiedName(changed_settings.Lock);
                // Each entry pairs an option's user name with its original index, so the index
                // survives sorting.
                List<KeyValuePair<string, int>/*label*/> options = new List<KeyValuePair<string, int>>();
                options.Capacity = num_options;
                for (int i = 0; i != num_options; ++i)
                {
                    Option opt = Option.CreateHandle(path, i, optSet.Root);
                    options.Add(new KeyValuePair<string, int>(opt.GetUserName(fromSettings.Lock), i));
                }

                // sort by typed name
                if (0 == (set.GetMyFlags() & (LcUOptionSetMyFlag)LcUOptionSetFlag.LcUOPTIONSET_APPLICATION_NOSORT_ATTRIBUTE))
                {
                    options.Sort(ByName);
                }

                // Despite its name, this flag becomes true as soon as any child control stretches.
                bool neither_option_is_string = false;
                for (int i = 0; i != num_options; ++i)
                {
                    // Grid column i follows the sorted order, while the option is rebuilt from its
                    // original index. Example: "Width" at index 0 and "Height" at index 1 sort to
                    // Height, Width, so column 0 shows option 1.
                    int actual_option_index = options[i].Value;
                    // recalculate the option since the option list may have been sorted alphabetically
                    Option opt = Option.CreateHandle(
                        optSet.OwnerPath, optSet.Index, actual_option_index, optSet.Root);

                    ControlHandleLayout handle_layout =
                        MakeControl(opt, changed_settings);
                    // A child with no control leaves its column empty, and the next option keeps
                    // its own column number.
                    if (handle_layout != null)
                    {
                        bool opt_is_string = handle_layout.ControlHandle.ShouldStretch();
                        NWDirection resize = opt_is_string
                            ? NWDirection.Horizontal : NWDirection.None;

                        if (resize == NWDirection.Horizontal)
                        {
                            neither_option_is_string = true;
                        }

                        if (handle_layout.Label != null)
                        {
                            IControlLayout type = m_horizontal_grid.AddFlowPanel(LayoutDirection.TopDown, false);
                            // Column i, row 0, one cell wide and high; stretching controls get
                            // horizontal resize and the rest keep their size.
                            CellProperties layout = new CellProperties(i, 0, 1, 1,
                                AlignH.Left, AlignV.Baseline, resize);
                            // we don't set any column widths now
                            IControlLayoutItem type_layout = type;
                            type_layout.CellProperties = layout;
                            type.AddControl(handle_layout.Label);
                            type_layout =
                                type.AddControl(handle_layout.Control);
                            // Resize is also set on the control inside the flow panel, so a
                            // stretching control widens within its cell.
                            type_layout.LayoutProperties.Resize = resize;
                        }
                        else
                        {
                            IControlLayoutItem control_layout =
                                m_horizontal_grid.AddControl(handle_layout.Control);
                            CellProperties layout = new CellProperties(i, 0, 1, 1,
                                AlignH.Left, AlignV.Baseline, resize);
                            control_layout.CellProperties = layout;
                        }

                        // A nested panel, or the panel inside a nested group, is marked top level.
                        PanelHandle handle =
                            handle_layout.ControlHandle as PanelHandle;
                        if (handle == null &&
                            handle_layout.ControlHandle is GroupControl)
                        {
                            handle = (handle_layout.ControlHandle as GroupControl).InnerPanel;
                        }
                        if (handle != null)
                        {
                            handle.TopLevel = true;
                        }
                    }
                }
                // Example: two integer boxes, neither stretching, give equal columns; one text
                // field that stretches leaves widths to the content unless the equal-width flag is
                // set.
                if (!neither_option_is_string || equal_columns)
                {
                    m_horizontal_grid.EqualColumns = true;
                }
            }
        }

        public static HorizontalSetPanel Create(
            Option optSet,
            CreateSettings fromSettings)
        {
            HorizontalSetPanel ret = new HorizontalSetPanel(optSet, fromSettings);
            // ControlCount checks the grid rather than the handle, so sets that produced no child
            // controls give null.
            if (ret.m_horizontal_grid.ControlCount() > 0)
            {
                return ret;
            }
            return null;
        }

        public override IEnumerator<ControlHandleLayout> ControlEnumerator
        {
            get { return base.ControlEnumerator; }
        }

        public override ControlHandleLayout AddControl(
            ControlHandle controlHandle,
            CreateSettings settings)
        {
            // The base adds to MyControl; when children live inside a group box, the label and
            // control are also added to that box's contents.
            ControlHandleLayout created = base.AddControl(controlHandle, settings);
            if (MyControl != m_ctrl_parent)
            {
                if (created.Label != null)
                {
                    m_ctrl_parent.AddControl(created.Label);
                }
                m_ctrl_parent.AddControl(created.Control);
            }
            return created;
        }

        public override bool TrySelectOption(Option opt)
        {
            return base.TrySelectOption(opt);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            base.Refresh(settings, stateSettings);
        }

        /// <summary>
        /// This panel takes no part in shared label alignment: it reports zero and ignores any
        /// width it is given.
        /// </summary>
        public override int FindWidestLabel()
        {
            return 0;
        }

        public override void SetLabelWidth(int width)
        {
            return;
        }

        /// <summary>
        /// Ordinal is not used: string.Compare is culture-sensitive and case-sensitive.
        /// </summary>
        private static int ByName(
            KeyValuePair<string, int> left,
            KeyValuePair<string, int> right)
        {
            return string.Compare(left.Key, right.Key);
        }

        private IGridLayout m_horizontal_grid;
        private LogContainer m_ctrl_parent;
    }
}
