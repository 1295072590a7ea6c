/*
 * Lays out the child options of a set side by side, one per column of a single-row grid. The
 * parent set's flags for this set decide whether the grid sits inside a titled group box and
 * whether columns are forced to equal widths. Children are created through MakeControl, sorted by
 * user name unless the set says otherwise, and any nested panel among them is marked top level.
 * Create returns null when the grid ends up empty, and AddControl moves controls into the group
 * box when one was made.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using System;
using System.Collections.Generic;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class HorizontalSetPanel : SetControlHandle<LogContainer>
    {
        public HorizontalSetPanel(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
            var layout = this.MyControl;

            var opt_parent = optSet.GetParentSet(fromSettings.Lock);
            // The BORDER flag is read from the parent's flags at this set's index; with no parent
            // set there is no border.
            if (opt_parent != null && (opt_parent.GetFlags(optSet.Index) & eOptionSetFlags.BORDER) != 0)
            {
                var group = new LogGroupBox();
                group.Text = optSet.GetUserName(fromSettings.Lock);
                layout.AddControl(group);
                layout.Layout.AddControl(group).LayoutProperties.Dock = DockPosition.Top;
                this.m_horizontal_grid = group.Contents.Layout.AddGridPanel();
                // m_ctrl_parent records where child controls must live, which AddControl relies on
                // when reparenting them.
                this.m_ctrl_parent = group.Contents;
            }
            else
            {
                this.m_horizontal_grid = layout.Layout.AddGridPanel();
                this.m_ctrl_parent = layout;
            }
            this.m_horizontal_grid.LayoutProperties.Dock = DockPosition.Top;

            bool equal_columns = false;
            if (opt_parent != null && (opt_parent.GetFlags(optSet.Index) & eOptionSetFlags.EQUAL_COLUMNS) != 0)
                equal_columns = true;

            this.CreateChildLayout(optSet, fromSettings, equal_columns);

        }
        private void CreateChildLayout(Option optSet, CreateSettings fromSettings, bool equal_columns)
        {
            var changeManager = fromSettings.ChangeManager;
            using (CreateSettings sub = new CreateSettings(fromSettings, this.MyControl))
            {
                var optSetLc = optSet.GetAsSet(sub.Lock);
                // Returning here leaves the grid with no controls, so Create returns null for a
                // set with nothing to show in the current profile.
                if (!optSetLc.HasOptionsForProfile(fromSettings.ChangeManager.CurrentProfile))
                    return;
                int numOptions = optSetLc.GetNumOptions();

                VariantData data = new VariantData();
                var setpath = optSet.GetFullyQualifiedName(sub.Lock);

                // Pairs each child's user name with its index so display order can be sorted while
                // each child is still found by its original index.
                var options = new List<KeyValuePair<string, int>>() { Capacity = numOptions };

                for (int i = 0; i != numOptions; ++i)
                {
                    Option opt = Option.CreateHandle(setpath, i, optSet.Root);
                    options.Add(new KeyValuePair<string, int>(opt.GetUserName(fromSettings.Lock), i));
                }
                // Sorting uses string.Compare, a culture-sensitive comparison, unless the set
                // carries UNSORTED; for children named "Zoom" and "Angle", "Angle" takes column 0.
                if ((optSetLc.GetMyFlags() & eOptionSetFlags.UNSORTED) == 0)
                    options.Sort(ByName);

                bool any_stretch = false;
                for (int i = 0; i != numOptions; ++i)
                {
                    int j = options[i].Value;
                    // j is the child's index in the set, while i is its column after sorting.
                    Option child = Option.CreateHandle(optSet.OwnerPath, optSet.Index, j, optSet.Root);
                    var control_pair = this.MakeControl(child, sub);
                    if (control_pair != null)
                    {
                        // Only stretching children get horizontal resize in their cell; when
                        // MakeControl returns null, that column stays empty.
                        NWDirection resize = control_pair.ControlHandle.ShouldStretch() ? NWDirection.Horizontal : NWDirection.None;
                        if (resize == NWDirection.Horizontal) any_stretch = true;
                        if (control_pair.Label != null)
                        {
                            // A labelled child gets its own horizontal flow panel so the label and
                            // control share one grid cell.
                            var flow = this.m_horizontal_grid.AddFlowPanel(LayoutDirection.Horizontal, false);
                            flow.CellProperties = new CellProperties(i, 0, 1, 1, AlignH.Left, AlignV.Centre, resize);
                            flow.AddControl(control_pair.Label);
                            flow.AddControl(control_pair.Control).LayoutProperties.Resize = resize;
                        }
                        else
                        {
                            this.m_horizontal_grid.AddControl(control_pair.Control).CellProperties = new CellProperties(i, 0, 1, 1, AlignH.Left, AlignV.Centre, resize);
                        }
                        // Set as top level
                        PanelHandle panel = control_pair.ControlHandle as PanelHandle;
                        if (panel == null && control_pair.ControlHandle is GroupControl)
                            panel = (control_pair.ControlHandle as GroupControl).InnerPanel;
                        if (panel != null)
                            panel.TopLevel = true;
                    }
                }

                // Equal columns are used when no child stretches or when the set carries
                // EQUAL_COLUMNS; with any stretching child and no flag, column widths follow the
                // grid's own sizing.
                if (!any_stretch || equal_columns)
                    this.m_horizontal_grid.EqualColumns = true;
            }
        }

        public static HorizontalSetPanel Create(Option optSet, CreateSettings fromSettings)
        {
            
            var control = new HorizontalSetPanel(optSet, fromSettings);
            if (control.m_horizontal_grid.ControlCount() > 0)
                return control;
            else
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
            var ctrl_pair = base.AddControl(controlHandle, settings);
            // These differ only when the constructor made a border group box; then the label and
            // control are also added to the group box contents.
            if (this.MyControl != this.m_ctrl_parent)//this is to reparent the child controls that add themselves onto the wrong parent
            {
                    if (ctrl_pair.Label != null)
                        this.m_ctrl_parent.AddControl(ctrl_pair.Label);
                    this.m_ctrl_parent.AddControl(ctrl_pair.Control);
            }
            return ctrl_pair;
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
            // Reports no label width, and SetLabelWidth below ignores any width it is given, so
            // this panel takes no part in label alignment.
            return 0;
        }
        public override void SetLabelWidth(int width)
        {
            //do nothing as no labels to worry about
        }

        private static int ByName(KeyValuePair<string, int> left, KeyValuePair<string, int> right)
        {
            return string.Compare(left.Key, right.Key);
        }

        IGridLayout m_horizontal_grid;
        LogContainer m_ctrl_parent;
    }

}
