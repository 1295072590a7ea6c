/*
 * Edits an array-valued option set through a switchable child panel (single record, list of panes
 * or grid) and an optional toolbar of seven buttons. Create checks that the option can be read as
 * a set and backs it up before the constructor builds the layout. SetPanelStyle swaps the child
 * panel inside m_panel_holder. The toolbar handlers and IdleUpdate share m_panel and its Selection
 * index, where -1 means nothing is selected. When the set becomes empty the panel is dropped, and
 * Refresh or IdleUpdate handle the panel-less state.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    /// <summary>
    /// The type argument of the base class is the container that hosts the toolbar, the lock icon
    /// and the panel holder.
    /// </summary>
    public class ArrayControl : SetControlHandle<Autodesk.Pelvotor.Gui.Logic.LogContainer>
    {
        /// <summary>
        /// Single host for whichever panel is current; SetPanelStyle replaces its child rather than
        /// adding new holders.
        /// </summary>
        private Autodesk.Pelvotor.Gui.Logic.LogControlHolder m_panel_holder;
        /// <summary>
        /// Null when no panel exists, either because the style is EMPTY_PLACEHOLDER or because
        /// deleting the last entry cleared it.
        /// </summary>
        private ArrayControl.IArrayPanel m_panel;
        private ControlFactory m_factory;
        /// <summary>
        /// Last style applied by SetPanelStyle, so PaneArrayControl_PanelChanged skips rebuilding
        /// when the same view is picked again.
        /// </summary>
        private ArrayControl.eStyle m_style;
        /// <summary>
        /// These two flags gate the grid button and the two pane buttons; Refresh overwrites them
        /// from the factory when it rebuilds a missing panel.
        /// </summary>
        private bool m_can_be_grid;
        private bool m_can_be_set;
        private LogImageControl m_lock_icon;
        /// <summary>
        /// Toolbar images shared by all instances and loaded only on the first CreateButtons call.
        /// </summary>
        private static System.Drawing.Image[] s_images;


        /// <summary>
        /// Returns null instead of a control when the option's set handle is null, so callers must
        /// check the result.
        /// </summary>
        public static ArrayControl Create(
          Option optSet,
          CreateSettings fromSettings,
          ArrayControl.eStyle style,
          bool canBeGrid,
          bool canBeSet,
          bool showGridToolbar)
        {
            if ((NativeHandle)optSet.GetAsSet(fromSettings.Lock) == (NativeHandle)null)
                return (ArrayControl)null;
            // The set is backed up before any editing UI exists, so the change manager holds the
            // state as it was before the edits.
            fromSettings.ChangeManager.BackupSet(optSet);
            return new ArrayControl(optSet, fromSettings, style, canBeGrid, canBeSet, showGridToolbar);
        }

        public override bool IsScrolling() => false;

        /// <summary>
        /// Indexed by eButtons order; entries stay null when the toolbar is not shown.
        /// </summary>
        private LogButton[] m_buttons = new LogButton[7];

        private ArrayControl(
          Option optSet,
          CreateSettings fromSettings,
          ArrayControl.eStyle style,
          bool canBeGrid,
          bool canBeSet,
          bool showGridToolbar)
          : base(optSet, fromSettings)
        {
            this.m_can_be_grid = canBeGrid;
            this.m_can_be_set = canBeSet;
            this.m_factory = fromSettings.Factory;
            Autodesk.Pelvotor.Gui.Interface.IControlLayout controlLayout1;
            Autodesk.Pelvotor.Gui.Interface.IControlLayout controlLayout2;
            // With the toolbar, a horizontal split puts a left-docked flow panel of buttons and
            // the lock icon in Pane1 and the panel holder in Pane2; otherwise the holder goes
            // straight into this control's layout.
            if (showGridToolbar)
            {
                Autodesk.Pelvotor.Gui.Interface.ISplitLayout splitLayout = this.MyControl.Layout.AddSplitPanel(Autodesk.Pelvotor.Gui.Interface.NWOrientation.Horizontal, Autodesk.Pelvotor.Gui.Interface.SplitPane.Pane1, true);
                splitLayout.LayoutProperties.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Fill;
                controlLayout2 = (Autodesk.Pelvotor.Gui.Interface.IControlLayout)splitLayout.Pane1.AddFlowPanel(Autodesk.Pelvotor.Gui.Interface.LayoutDirection.LeftToRight, false);
                controlLayout2.LayoutProperties.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Left;
                controlLayout1 = splitLayout.Pane2;
                // Buttons are added before the lock icon, so the icon follows them in the
                // left-to-right flow.
                this.CreateButtons(controlLayout2);
            }
            else
            {
                controlLayout1 = this.MyControl.Layout;
                controlLayout2 = (Autodesk.Pelvotor.Gui.Interface.IControlLayout)null;
            }
            if (controlLayout2 != null)
            {
                bool flag1 = false;
                using (CreateSettings createSettings = new CreateSettings(fromSettings, (Autodesk.Pelvotor.Gui.Interface.ILogicalContainer)this.MyControl))
                {
                    // Tests bit 16 of the set's own flags, the same bit IdleUpdate uses to disable
                    // the add and delete buttons.
                    bool flag2 = ((int)optSet.GetAsSet(fromSettings.Lock).GetMyFlags() & 16) != 0;
                    this.m_lock_icon = LockIcon.TryCreateLockIcon(optSet, createSettings, flag2);
                    if (this.m_lock_icon != null)
                    {
                        controlLayout2.AddControl((Autodesk.Pelvotor.Gui.Interface.ILogicalControl)this.m_lock_icon);
                        // The icon stays disabled unless IgnoreLocks is on and the flag bit is
                        // clear; when the bit is set it shows the array lock image and the locked
                        // tooltip instead.
                        flag1 = false;
                        if (Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.IgnoreLocks)
                        {
                            if (flag2)
                            {
                                this.m_lock_icon.Image = fromSettings.Factory.ArrayLockIcon;
                                this.m_lock_icon.ToolTip = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("OptionsEditor_Locked");
                            }
                            else
                                flag1 = true;
                        }
                        this.m_lock_icon.Enabled = flag1;
                    }
                }
            }
            this.m_panel_holder = new Autodesk.Pelvotor.Gui.Logic.LogControlHolder();
            this.MyControl.AddControl((Autodesk.Pelvotor.Gui.Interface.ILogicalControl)this.m_panel_holder);
            // The holder fills whichever layout was chosen above, and SetPanelStyle then gives it
            // its first child.
            controlLayout1.AddControl((Autodesk.Pelvotor.Gui.Interface.ILogicalControl)this.m_panel_holder).LayoutProperties.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Fill;
            this.SetPanelStyle(style);
        }

        private void CreateButtons(
          Autodesk.Pelvotor.Gui.Interface.IControlLayout toolbar_layout)
        {
            // Lazy one-time load; black pixels are made transparent on the shared array.
            if (ArrayControl.s_images == null)
            {
                ArrayControl.s_images = Autodesk.Pelvotor.Gui.Utilities.ImageUtils.LoadImages(ArrayControl.s_imagefiles);
                Autodesk.Pelvotor.Gui.Utilities.ImageUtils.MakeTransparent(ref ArrayControl.s_images, System.Drawing.Color.Black);
            }
            // Button i gets image i and tooltip key "OptionsEditor_" plus entry i of s_tooltips,
            // so both static arrays must stay in eButtons order.
            for (int index = 0; index != ArrayControl.s_images.GetLength(0); ++index)
            {
                LogButton logButton = new LogButton();
                this.MyControl.AddControl((Autodesk.Pelvotor.Gui.Interface.ILogicalControl)logButton);
                toolbar_layout.AddControl((Autodesk.Pelvotor.Gui.Interface.ILogicalControl)logButton);
                logButton.Image = ArrayControl.s_images[index];
                this.m_buttons[index] = logButton;
                this.m_buttons[index].ToolTip = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("OptionsEditor_" + ArrayControl.s_tooltips[index]);
            }
            this.m_buttons[0].Clicked += new EventHandler(this.PaneArrayControl_AddClicked);
            this.m_buttons[1].Clicked += new EventHandler(this.PaneArrayControl_DeleteClicked);
            // The three view buttons route to PaneArrayControl_PanelChanged with a fixed style.
            this.m_buttons[2].Clicked += (EventHandler)((e, s) => this.PaneArrayControl_PanelChanged(ArrayControl.eStyle.GRID));
            this.m_buttons[3].Clicked += (EventHandler)((e, s) => this.PaneArrayControl_PanelChanged(ArrayControl.eStyle.PANE_LIST));
            this.m_buttons[4].Clicked += (EventHandler)((e, s) => this.PaneArrayControl_PanelChanged(ArrayControl.eStyle.PANE_SINGLE));
            this.m_buttons[5].Clicked += new EventHandler(this.PaneArrayControl_PrevClicked);
            this.m_buttons[6].Clicked += new EventHandler(this.PaneArrayControl_NextClicked);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // An existing panel refreshes itself; the caller's RefreshState is not passed on.
            if (this.m_panel != null)
            {
                this.m_panel.Panel.Refresh(settings, (RefreshState)null);
            }
            else
            {
                // With no panel and no entries nothing is built; once entries exist, the factory
                // picks the style and resets both capability flags.
                if (this.Option.GetAsSet(settings.Lock).GetNumOptions() == 0)
                    return;
                ArrayControl.eStyle style = settings.Factory.GetArrayType(this.Option, settings.Lock, out this.m_can_be_grid, out this.m_can_be_set);
                this.SetPanelStyle(style);
                this.ChangeManager.OptionUpdated(this.Option);
                this.ChangeManager.Update();
            }
        }

        public override void IdleUpdate()
        {
            using (LcUOptionLock opt_lock = new LcUOptionLock())
            {
                LcUOptionSet asSet = this.Option.GetAsSet(opt_lock);
                // Editing is allowed only when bit 16 is clear and the option is not disabled; bit
                // 128 set skips all button updates.
                bool flag1 = ((int)asSet.GetMyFlags() & 16) == 0 && !this.Option.IsDisabled;
                bool flag2 = this.m_panel != null;
                // Button updates are skipped when the buttons were not created. m_buttons entries
                // are null when the toolbar was not shown.
                if (((int)asSet.GetMyFlags() & 128) == 0 && this.m_buttons[0] != null)
                {
                    this.m_buttons[0].Enabled = flag1;
                    // Delete needs a panel, editing rights and a selection inside the set; with 3
                    // entries, a selection of 3 or -1 disables it.
                    this.m_buttons[1].Enabled = flag2 & flag1 && this.m_panel.Selection != -1 && (int)asSet.GetNumOptions() > this.m_panel.Selection;
                    // Without a panel the position counts as 0, so Prev is off and Next is on only
                    // if the set has two or more entries. With 3 entries and selection 2, Next is
                    // off because 2 < 2 is false.
                    int num = flag2 ? this.m_panel.Selection : 0;
                    this.m_buttons[5].Enabled = num != 0;
                    this.m_buttons[6].Enabled = num < (int)asSet.GetNumOptions() - 1;
                    this.m_buttons[2].Enabled = flag2 && this.m_can_be_grid;
                    this.m_buttons[3].Enabled = flag2 && this.m_can_be_set;
                    this.m_buttons[4].Enabled = flag2 && this.m_can_be_set;
                }
                // The panel-less branch reports an update only when entries exist.
                if (!flag2)
                {
                    if ((int)asSet.GetNumOptions() == 0)
                        return;
                    this.ChangeManager.OptionUpdated(this.Option);
                    this.ChangeManager.Update();
                }
                else
                    this.m_panel.IdleUpdate();
            }
        }

        public override bool TrySelectOption(Option opt)
        {
            return this.m_panel != null && this.m_panel.TrySelectOption(opt);
        }

        private LogButton CreateButton(
          System.Drawing.Image image,
          Autodesk.Pelvotor.Gui.Interface.IControlLayout buttonLayout,
          int pos)
        {
            LogButton logButton = new LogButton();
            this.MyControl.AddControl((Autodesk.Pelvotor.Gui.Interface.ILogicalControl)logButton);
            // Places the button in column pos of row 0 of a cell layout and stores it at
            // m_buttons[pos].
            buttonLayout.AddControl((Autodesk.Pelvotor.Gui.Interface.ILogicalControl)logButton).CellProperties = new Autodesk.Pelvotor.Gui.Interface.CellProperties(pos, 0, 1, 1, Autodesk.Pelvotor.Gui.Interface.AlignH.Left, Autodesk.Pelvotor.Gui.Interface.AlignV.Top, Autodesk.Pelvotor.Gui.Interface.NWDirection.Horizontal);
            logButton.Image = image;
            this.m_buttons[pos] = logButton;
            return logButton;
        }

        private void PaneArrayControl_AddClicked(object sender, EventArgs e)
        {
            if (this.m_panel != null)
            {
                // For a list of panes the selection is clamped to the pane count; a selection of
                // -1 inserts nothing.
                int index = this.m_panel.Selection;
                PaneArrayControl panel = this.m_panel.Panel as PaneArrayControl;
                if (panel != null && index > panel.MyControl.ControlCount)
                    index = panel.MyControl.ControlCount;
                if (index == -1)
                    return;
                this.ChangeManager.InsertEntry(this.Option, index);
            }
            else
            {
                using (LcUOptionLock opt_lock = new LcUOptionLock())
                {
                    // With no panel, the entry is inserted at position 0 straight on the set, and
                    // the change is reported only if that insert succeeds.
                    if (!this.Option.GetAsSet(opt_lock).ArrayInsert(0))
                        return;
                    this.ChangeManager.OptionUpdated(this.Option);
                    this.ChangeManager.Update();
                }
            }
        }

        private void PaneArrayControl_DeleteClicked(object sender, EventArgs e)
        {
            if (this.m_panel == null)
                return;
            int selection = this.m_panel.Selection;
            if (selection == -1)
                return;
            // After removal the set is re-read. If it is empty, the panel is dropped and the
            // holder cleared; if the removed entry was the last one, the selection moves back. For
            // example, deleting index 2 of 3 leaves 2 entries, so the selection becomes 1.
            this.ChangeManager.RemoveEntry(this.Option, selection);
            using (LcUOptionLock opt_lock = new LcUOptionLock())
            {
                int numOptions = (int)this.Option.GetAsSet(opt_lock).GetNumOptions();
                if (numOptions == 0)
                {
                    this.m_panel = (ArrayControl.IArrayPanel)null;
                    this.m_panel_holder.ChildControl = (LogControl)null;
                }
                else
                {
                    if (selection < numOptions)
                        return;
                    this.m_panel.Selection = numOptions - 1;
                }
            }
        }

        private void PaneArrayControl_PanelChanged(ArrayControl.eStyle newStyle)
        {
            if (newStyle != this.m_style)
                this.SetPanelStyle(newStyle);
            // The update is reported even when the style did not change.
            this.ChangeManager.OptionUpdated(this.Option);
            this.ChangeManager.Update();
        }

        private void PaneArrayControl_PrevClicked(object sender, EventArgs e)
        {
            // Stops at the first entry; selection 0 or -1 leaves things unchanged.
            int selection = this.m_panel.Selection;
            if (selection <= 0)
                return;
            this.m_panel.Selection = selection - 1;
            this.ChangeManager.OptionUpdated(this.Option);
            this.ChangeManager.Update();
        }

        private void PaneArrayControl_NextClicked(object sender, EventArgs e)
        {
            int selection = this.m_panel.Selection;
            using (LcUOptionLock opt_lock = new LcUOptionLock())
            {
                LcUOptionSet asSet = this.Option.GetAsSet(opt_lock);
                // Stops at the last entry: with 4 entries, selection 3 stays at 3.
                if (selection >= (int)asSet.GetNumOptions() - 1)
                    return;
                this.m_panel.Selection = selection + 1;
                this.ChangeManager.OptionUpdated(this.Option);
                this.ChangeManager.Update();
            }
        }

        private void SetPanelStyle(ArrayControl.eStyle newStyle)
        {
            // The settings have no parent container because the new panel is attached through the
            // holder's ChildControl instead.
            using (CreateSettings createSettings = new CreateSettings(this.m_factory, (Autodesk.Pelvotor.Gui.Interface.ILogicalContainer)null, this.ChangeManager, (EventHandler)null))
            {
                // The old panel is detached before the new one is built, so a failed or
                // placeholder style leaves the holder empty.
                this.m_panel = (ArrayControl.IArrayPanel)null;
                this.m_panel_holder.ChildControl = (LogControl)null;
                switch (newStyle)
                {
                    case ArrayControl.eStyle.PANE_SINGLE:
                        this.m_panel = (ArrayControl.IArrayPanel)new PaneSingleControl(this.Option, createSettings);
                        this.m_panel_holder.AutoScroll = true;
                        break;
                    case ArrayControl.eStyle.PANE_LIST:
                        this.m_panel = (ArrayControl.IArrayPanel)new PaneArrayControl(this.Option, createSettings);
                        this.m_panel_holder.AutoScroll = true;
                        break;
                    case ArrayControl.eStyle.GRID:
                        // The grid turns the holder's AutoScroll off, while both pane styles turn
                        // it on.
                        this.m_panel = ArrayGridControl.Create(this.Option, createSettings);
                        this.m_panel_holder.AutoScroll = false;
                        break;
                    case ArrayControl.eStyle.EMPTY_PLACEHOLDER:
                        this.m_panel = (ArrayControl.IArrayPanel)null;
                        break;
                }
                if (this.m_panel != null)
                {
                    // The new panel is refreshed before it is placed in the holder.
                    RefreshState stateSettings = (RefreshState)null;
                    ((ControlHandle)this.m_panel).Refresh(createSettings, stateSettings);
                    this.m_panel_holder.ChildControl = this.m_panel.Panel.Control;
                }
                // Recorded for every style, including EMPTY_PLACEHOLDER.
                this.m_style = newStyle;
            }
        }

        /// <summary>
        /// File names are loaded by ImageUtils.LoadImages in eButtons order; the length sets the
        /// button count.
        /// </summary>
        private static string[] s_imagefiles = new string[7]
        {
            "ListAdd.png",
            "ListRemove.png",
            "OptionsEditorList.png",
            "OptionsEditorPages.png",
            "OptionsEditorPanes.png",
            "OptionsEditorPrev.png",
            "OptionsEditorNext.png"
        };
        /// <summary>
        /// Suffixes for resource keys of the form "OptionsEditor_" plus the name, one per button in
        /// the same order.
        /// </summary>
        private static string[] s_tooltips = new string[7]
        {
      "AddElement",
      "RemoveElement",
      "GridView",
      "ListView",
      "RecordsView",
      "PrevElement",
      "NextElement"
        };

        /// <summary>
        /// Contract for the three panel kinds; Selection uses -1 for no selection, and Panel
        /// exposes the ControlHandle that gets refreshed and hosted.
        /// </summary>
        internal interface IArrayPanel
        {
            int Selection { get; set; }

            bool LoseFocus();

            ControlHandle Panel { get; }

            bool TrySelectOption(Option opt);

            void IdleUpdate();
        }

        /// <summary>
        /// Names the m_buttons indices used as literals in CreateButtons and IdleUpdate;
        /// NUM_BUTTONS equals the array length of 7.
        /// </summary>
        private enum eButtons
        {
            BUTTON_ADD,
            BUTTON_DELETE,
            BUTTON_PANE_GRID,
            BUTTON_PANE_LIST,
            BUTTON_PANE_SINGLE,
            BUTTON_PREV,
            BUTTON_NEXT,
            NUM_BUTTONS,
        }

        /// <summary>
        /// EMPTY_PLACEHOLDER makes SetPanelStyle leave no panel; the other values pick which
        /// IArrayPanel is built.
        /// </summary>
        public enum eStyle
        {
            EMPTY_PLACEHOLDER,
            PANE_SINGLE,
            PANE_LIST,
            GRID,
        }
    }
}
