/*
 * Edits an option that holds an array. A toolbar of add, delete, three view-style, previous and
 * next buttons, plus an optional lock icon, sits above a holder that shows one element panel or
 * none. Create rejects options that cannot be read as a set and backs up the set before the
 * constructor runs. Edits go through the ChangeManager and are followed by OptionUpdated and
 * Update. IdleUpdate recomputes button states from lock flags, selection and element count, while
 * Refresh builds a panel once a set that had no panel gains elements.
 */
using System;
using System.Drawing;

using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Logic.Events;
using PelvoTor.Gui.Utilities;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    public class ArrayControl : SetControlHandle<LogContainer>
    {
        /// <summary>
        /// Indexed in step with s_tooltips, eButtons and m_buttons: the constructor loop gives
        /// button i image i and tooltip i, so reordering one of these without the others changes
        /// which image and tooltip a button shows.
        /// </summary>
        static string[] s_imagefiles = {
            "ListAdd.png",
            "ListRemove.png",
            "OptionsEditorList.png",
            "OptionsEditorPages.png",
            "OptionsEditorPanes.png",
            "OptionsEditorPrev.png",
            "OptionsEditorNext.png"
        };
        /// <summary>
        /// Values are indices into m_buttons, and NUM_BUTTONS (7) sizes that array.
        /// </summary>
        enum eButtons{
            BUTTON_ADD = 0,
            BUTTON_DELETE = 1,
            BUTTON_PANE_GRID = 2,
            BUTTON_PANE_LIST = 3,
            BUTTON_PANE_SINGLE = 4,
            BUTTON_PREV = 5,
            BUTTON_NEXT = 6,
            NUM_BUTTONS = 7
        };
        /// <summary>
        /// Each name is prefixed with "OptionsEditor_" to form the resource key for the button's
        /// tooltip.
        /// </summary>
        static string[] s_tooltips = {
            "AddElement",
            "RemoveElement",
            "GridView",
            "ListView",
            "RecordsView",
            "PrevElement",
            "NextElement"
        };

        /// <summary>
        /// EMPTY_PLACEHOLDER means no element panel is shown; each of the other three picks the
        /// panel class built by SetPanelStyle.
        /// </summary>
        public enum eStyle
        {
            EMPTY_PLACEHOLDER,
            PANE_SINGLE,
            PANE_LIST,
            GRID
        };

        LogButton[] m_buttons = new LogButton[(int)eButtons.NUM_BUTTONS];
        LogControlHolder m_panel_holder;
        /// <summary>
        /// Null whenever no panel is shown: for EMPTY_PLACEHOLDER, after the last element is
        /// deleted, or when the grid factory yields nothing.
        /// </summary>
        IArrayPanel m_panel;
        private ControlFactory m_factory;
        /// <summary>
        /// Style last passed to SetPanelStyle; PaneArrayControl_PanelChanged compares against it to
        /// skip rebuilding.
        /// </summary>
        eStyle m_style;
        /// <summary>
        /// These two flags gate the view-style buttons. Refresh overwrites both from the factory
        /// when it builds a panel for a set that had none.
        /// </summary>
        bool m_can_be_grid;
        bool m_can_be_set;
        LogImageControl m_lock_icon;

        /// <summary>
        /// Shared by every instance and loaded on first construction, with black pixels made
        /// transparent.
        /// </summary>
        static Image[] s_images;

        // -- Factory methods --
        //
        public static ArrayControl Create(Option optSet, CreateSettings fromSettings, eStyle style, bool canBeGrid, bool canBeSet)
        {
            // Returns null when the option cannot be read as a set under the given lock, so
            // callers must handle a missing control.
            LcUOptionSet setI = optSet.GetAsSet(fromSettings.Lock);
            if (setI == null)
                return null;

            // The set is backed up in the change manager before any control is built.
            fromSettings.ChangeManager.BackupSet(optSet);

            return new ArrayControl(optSet, fromSettings, style, canBeGrid, canBeSet);
        }

        // -- Constructor --
        //
        ArrayControl(Option optSet, CreateSettings fromSettings, eStyle style, bool canBeGrid, bool canBeSet)
            : base(optSet, fromSettings)
        {
            this.m_can_be_grid = canBeGrid;
            this.m_can_be_set = canBeSet;
            this.m_factory = fromSettings.Factory;

            if (s_images == null)
            {
                s_images = ImageUtils.LoadImages(s_imagefiles);
                ImageUtils.MakeTransparent(ref s_images, Color.Black);
            }

            LogContainer mctrl = this.MyControl;
            ChangeManager changeMgr = fromSettings.ChangeManager;
            ISplitLayout splitL = mctrl.Layout.AddSplitPanel(NWOrientation.HORIZONTAL, SplitPane.Pane1, true);
            splitL.LayoutProperties.Dock = DockPosition.TOP;

            IControlLayout buttonL = splitL.Pane1.AddFlowPanel(LayoutDirection.RIGHT, false);
            buttonL.LayoutProperties.Dock = DockPosition.LEFT;

            // Add all the buttons in the button layout
            //
            for (int i = 0; i != s_images.GetLength(0); i++)
            {
                LogButton b = new LogButton();
                mctrl.AddControl(b);
                buttonL.AddControl(b);
                b.Image = s_images[i];
                m_buttons[i] = b;
                m_buttons[i].ToolTip = NWString.GetResString("OptionsEditor_" + s_tooltips[i]);
            }

            m_buttons[(int)eButtons.BUTTON_ADD].Clicked += PaneArrayControl_AddClicked;
            m_buttons[(int)eButtons.BUTTON_DELETE].Clicked += PaneArrayControl_DeleteClicked;
            // The three view buttons share one handler, which rebuilds the panel only when the
            // style differs.
            m_buttons[(int)eButtons.BUTTON_PANE_GRID].Clicked += delegate(object e, EventArgs o)
            {
                PaneArrayControl_PanelChanged(eStyle.GRID);
            };
            m_buttons[(int)eButtons.BUTTON_PANE_LIST].Clicked += delegate(object e, EventArgs o)
            {
                PaneArrayControl_PanelChanged(eStyle.PANE_LIST);
            };
            m_buttons[(int)eButtons.BUTTON_PANE_SINGLE].Clicked += delegate(object e, EventArgs o)
            {
                PaneArrayControl_PanelChanged(eStyle.PANE_SINGLE);
            };
            m_buttons[(int)eButtons.BUTTON_PREV].Clicked += PaneArrayControl_PrevClicked;
            m_buttons[(int)eButtons.BUTTON_NEXT].Clicked += PaneArrayControl_NextClicked;

            // Temporary settings for the lock icon, disposed in the finally block even if reading
            // the flags throws.
            CreateSettings lockSettings = new CreateSettings(fromSettings, mctrl);
            try
            {
                // The set counts as locked when its own IT_LOCKED flag is set.
                bool locked = (this.Option.GetAsSet(fromSettings.Lock).GetMyFlags() & LcUOption.eFlags.IT_LOCKED) != 0;
                m_lock_icon = LockIcon.TryCreateLockIcon(optSet, lockSettings, locked);
                if (m_lock_icon != null)
                {
                    buttonL.AddControl(m_lock_icon);
                    bool disable = false;
                    if (Option.IgnoreLocks)
                    {
                        if (locked)
                        {
                            m_lock_icon.Image = fromSettings.Factory.ArrayLockIcon;
                            m_lock_icon.ToolTip = NWString.GetResString("OptionsEditor_Locked");
                        }
                        else
                            disable = true;
                    }

                    // The icon ends up enabled only when locks are ignored and the set is not
                    // locked. A locked set under IgnoreLocks gets the array lock image and tooltip
                    // but stays disabled, and without IgnoreLocks the icon is disabled.
                    m_lock_icon.Enabled = disable;
                }
            }
            finally
            {
                if (lockSettings != null) lockSettings.Dispose();
            }

            m_panel_holder = new LogControlHolder();
            this.MyControl.AddControl(m_panel_holder);
            // The holder docks at the top of the second split pane, and SetPanelStyle swaps its
            // child when the view changes.
            splitL.Pane2.AddControl(m_panel_holder).LayoutProperties.Dock = DockPosition.TOP;

            SetPanelStyle(style);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // With a panel, only that panel is refreshed. Without one, a set that now has elements
            // gets a style from the factory, which also resets both capability flags through its
            // out parameters, and the change manager is notified.
            if (m_panel != null){
                this.m_panel.Panel.Refresh(settings, null);
            }else{
                if (Option.GetAsSet(settings.Lock).GetNumOptions() != 0)
                {
                    eStyle newStyle = settings.Factory.GetArrayType(Option, settings.Lock, out m_can_be_grid, out m_can_be_set);
                    SetPanelStyle(newStyle);
                    this.ChangeManager.OptionUpdated(Option);
                    this.ChangeManager.Update();
                }
            }
        }

        // -- Event handlers --
        //
        public override void IdleUpdate()
        {
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet ioptSet = this.Option.GetAsSet(olock);
                // Editing is allowed only when the set has no IT_LOCKED flag and the option is not
                // disabled.
                bool isNotLocked = (ioptSet.GetMyFlags() & LcUOption.eFlags.IT_LOCKED) == 0 && !this.Option.IsDisabled;
                bool has_panel = m_panel != null;
                m_buttons[(int)eButtons.BUTTON_ADD].Enabled = isNotLocked;
                // Delete needs a panel and a selection inside the set: with 3 elements, selection
                // 2 enables it, while -1 or 3 does not.
                m_buttons[(int)eButtons.BUTTON_DELETE].Enabled = has_panel && isNotLocked &&
                    m_panel.Selection != -1 && ioptSet.GetNumOptions() > m_panel.Selection;

                // Without a panel the selection counts as 0, so Previous is disabled. With 4
                // elements, selection 1 enables both Previous and Next, while selection 3 disables
                // Next because 3 < 3 fails.
                int selection = has_panel ? m_panel.Selection : 0;
                m_buttons[(int)eButtons.BUTTON_PREV].Enabled = selection != 0;
                m_buttons[(int)eButtons.BUTTON_NEXT].Enabled = selection < ioptSet.GetNumOptions() - 1;
                // List and single-pane views share the m_can_be_set flag, and all three style
                // buttons need a panel.
                m_buttons[(int)eButtons.BUTTON_PANE_GRID].Enabled = has_panel && m_can_be_grid;
                m_buttons[(int)eButtons.BUTTON_PANE_LIST].Enabled = has_panel && m_can_be_set;
                m_buttons[(int)eButtons.BUTTON_PANE_SINGLE].Enabled = has_panel && m_can_be_set;

                // While no panel exists but the set has elements, each idle pass notifies the
                // change manager of the option. Otherwise the panel runs its own idle work.
                if (!has_panel)
                {
                    if (ioptSet.GetNumOptions() != 0)
                    {
                        this.ChangeManager.OptionUpdated(base.Option);
                        this.ChangeManager.Update();
                    }
                }
                else
                    this.m_panel.IdleUpdate();
            }
        }

        /// <summary>
        /// Returns false whatever panel is shown.
        /// </summary>
        public override bool IsScrolling()
        {
            return false;
        }

        public override bool TrySelectOption(Option opt)
        {
            // Without a panel no option can be selected, so false is returned.
            return m_panel != null && m_panel.TrySelectOption(opt);
        }

        // -- Helpers for constructor --
        //
        LogButton CreateButton(Image image, IControlLayout buttonLayout, int pos)
        {
            LogButton b = new LogButton();
            this.MyControl.AddControl(b);
            IControlLayoutItem layoutItem = buttonLayout.AddControl(b);
            layoutItem.CellProperties = new CellProperties(pos, 0, 1, 1, AlignH.LEFT, AlignV.TOP, NWDirection.R);
            b.Image = image;
            m_buttons[pos] = b;
            return b;
        }

        /// <summary>
        /// With a panel, the new entry goes in through the change manager at the selected index,
        /// and nothing happens when the selection is -1. Without a panel, an entry is inserted at
        /// index 0 directly on the locked set, and notification follows only if ArrayInsert reports
        /// success.
        /// </summary>
        private void PaneArrayControl_AddClicked(object sender, EventArgs e)
        {
            // Create a new option in the array
            //
            if (m_panel != null)
            {
                int selection = m_panel.Selection;
                if (selection != -1)
                    this.ChangeManager.InsertEntry(Option, selection);
            }
            else
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    if (this.Option.GetAsSet(olock).ArrayInsert(0))
                    {
                        this.ChangeManager.OptionUpdated(Option);
                        this.ChangeManager.Update();
                    }
                }
            }
        }

        private void PaneArrayControl_DeleteClicked(object sender, EventArgs e)
        {
            // Without a panel there is no selection to delete.
            if (m_panel == null)
                return;

            // Delete an option in the array
            //
            int selection = m_panel.Selection;
            if (selection != -1)
            {
                // After removal the count is read again under a lock. Zero drops the panel and
                // empties the holder, leaving m_style unchanged. Otherwise a selection past the
                // end is pulled back: deleting index 2 of 3 leaves 2 elements and moves the
                // selection to 1.
                this.ChangeManager.RemoveEntry(Option, selection);

                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    int numOptions = this.Option.GetAsSet(olock).GetNumOptions();
                    if (numOptions == 0)
                    {
                        m_panel = null;
                        m_panel_holder.ChildControl = null;
                    }
                    else
                        if (selection >= numOptions)
                            m_panel.Selection = numOptions - 1;
                }
            }
        }

        private void PaneArrayControl_PanelChanged(eStyle newStyle)
        {
            // The panel is rebuilt only for a different style, but the change manager is notified
            // either way.
            if (newStyle != this.m_style)
                SetPanelStyle(newStyle);

            this.ChangeManager.OptionUpdated(Option);
            this.ChangeManager.Update();
        }

        private void PaneArrayControl_PrevClicked(object sender, EventArgs e)
        {
            int selection = m_panel.Selection;
            // Moves back one element; a selection of 0 or -1 changes nothing.
            if (selection > 0)
            {
                m_panel.Selection = selection - 1;
                this.ChangeManager.OptionUpdated(Option);
                this.ChangeManager.Update();
            }
        }

        private void PaneArrayControl_NextClicked(object sender, EventArgs e)
        {
            int selection = m_panel.Selection;

            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet iopt = this.Option.GetAsSet(olock);
                // Moves forward only below the last index: with 4 elements, selection 2 becomes 3
                // and selection 3 stays.
                if (selection < iopt.GetNumOptions() - 1)
                {
                    this.m_panel.Selection = selection + 1;
                    this.ChangeManager.OptionUpdated(this.Option);
                    this.ChangeManager.Update();
                }
            }
        }

        // --- Style Functions ---
        //
        private void SetPanelStyle(eStyle newStyle)
        {
            // Settings for the new panel carry the stored factory and change manager, and are
            // disposed after the panel's first refresh.
            using (CreateSettings settings = new CreateSettings(m_factory, null, ChangeManager, null))
            {
                // The old panel is dropped and the holder emptied before the new one is built, so
                // EMPTY_PLACEHOLDER leaves nothing shown.
                m_panel = null;
                m_panel_holder.ChildControl = null;
                switch (newStyle)
                {
                    case eStyle.PANE_SINGLE:
                        m_panel = new PaneSingleControl(this.Option, settings);
                        // Pane views scroll inside the holder, while the grid turns holder
                        // scrolling off.
                        m_panel_holder.AutoScroll = true;
                        break;
                    case eStyle.PANE_LIST:
                        m_panel = new PaneArrayControl(this.Option, settings);
                        m_panel_holder.AutoScroll = true;
                        break;
                    case eStyle.GRID:
                        // The grid comes from a factory method, and the null check below also
                        // covers a null result.
                        m_panel = ArrayGridControl.Create(this.Option, settings);
                        m_panel_holder.AutoScroll = false;
                        break;
                    case eStyle.EMPTY_PLACEHOLDER:
                        m_panel = null;
                        break;
                }

                // A new panel is refreshed once, and then its control becomes the holder's child.
                if (m_panel != null)
                {
                    ((ControlHandle)m_panel).Refresh(settings, null);
                    m_panel_holder.ChildControl = m_panel.Panel.Control;
                }

                // Recorded for every style, including EMPTY_PLACEHOLDER.
                m_style = newStyle;
            }
        }

        // --- IArrayPanel ---
        //
        internal interface IArrayPanel
        {
            /// <summary>
            /// Index of the selected element, -1 when none; ArrayControl reads and sets it to drive
            /// Delete, Previous and Next.
            /// </summary>
            int Selection{get; set;}
            bool LoseFocus();
            /// <summary>
            /// Handle whose Control is placed in the holder and whose Refresh ArrayControl calls.
            /// </summary>
            ControlHandle Panel {get;}
            bool TrySelectOption(Option opt);
            void IdleUpdate();
        }
    }
}
