/*
 * Wraps a WinForms TabControl as the physical side of a logical tab control. Init copies the
 * logical alignment and pages, and later logical changes arrive through EventReceiver as
 * TabPageArgs or TabAlignmentArgs. Each NWTabPage maps through pageCollection to the TabPage built
 * for it, and that TabPage's Tag points back to the NWTabPage, so a change of selection can be
 * reported upward as an Activate event. A page is built from a plain control, from a logical
 * control made through the control factory, or from a composite's container, and the tab control
 * grows to fit the largest page plus its header.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelvoTor.Gui.Interface;
using System.Drawing;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.ToolkitWrappers;

namespace PelvoTor.Gui.Physical {
    public class PhysTabControl : PhysControl {
        #region ...
        /// <summary>
        /// This holds every page inserted and not yet removed; hidden pages stay here so Show can
        /// put them back.
        /// </summary>
        Dictionary<NWTabPage, TabPage> pageCollection = new Dictionary<NWTabPage, TabPage>();
        #endregion ...

        #region Setup...
        protected override void SetBaseControl() {
            TabControl tabCtrl = new TabControl();

            // One tab header and the border (Size minus DisplayRectangle.Size) are added to the
            // default size. For example, ItemSize 42x18, Size 200x100 and a display area of 192x74
            // give 50x44.
            tabCtrl.Size = tabCtrl.ItemSize + tabCtrl.Size - tabCtrl.DisplayRectangle.Size;

            baseControl = tabCtrl;
        }

        protected override void SetControlStyle() {
            SetPadding(0);

            baseControl.AutoSize = false;
            // The current size becomes the floor, so later layout can't shrink the control below
            // room for its header.
            baseControl.MinimumSize = baseControl.Size;
        }

        protected override void ConnectBaseControl() {
            TabControl tabCtrl = baseControl as TabControl;

            // Selected fires whenever the selected tab changes, which feeds OnActiveTabChanged.
            tabCtrl.Selected += OnActiveTabChanged;

            base.ConnectBaseControl();
        }

        public override void Init(ILogicalControl logic) {
            base.Init(logic);

            LogTabControl tabLogic = logic as LogTabControl;
            if (tabLogic != null) {
                TabControl tabCtrl = baseControl as TabControl;

                AlignTabs(tabLogic.TabAlignment);

                // Page i is inserted while TabPages holds i pages, so the bound check fails and
                // each page is added at the end, keeping the logical order.
                for (int i = 0; i < tabLogic.Pages.Count; i++) {
                    InsertPage(tabLogic.Pages[i], i);
                }
            }
        }
        #endregion

        #region Event Handling...
        private void OnActiveTabChanged(object sender, TabControlEventArgs e) {
            // The Tag was set to the NWTabPage in InsertPage; the event carries index -1 rather
            // than a position.
            NWTabPage nwTabPage = (NWTabPage)e.TabPage.Tag;
            OnBaseControlEvent(this, new TabPageArgs(TabPageArgs.EventType.Activate, nwTabPage, -1));
        }

        public override void EventReceiver(object sender, EventArgs e) {
            if (e == null) {
                throw new ArgumentNullException("e");
            }

            TabControl tabCtrl = baseControl as TabControl;
            if (e is TabPageArgs) {
                TabPageArgs tabEvent = e as TabPageArgs;
                NWTabPage nwTabPage = tabEvent.AffectedPage;

                switch (tabEvent.Type) {
                    case TabPageArgs.EventType.Insert: {
                        // An Insert for a page that is already mapped is ignored, so repeating it
                        // doesn't add a second tab.
                        if (!pageCollection.ContainsKey(nwTabPage)) {
                            InsertPage(nwTabPage, tabEvent.Index);
                        }

                        break;
                    }

                    case TabPageArgs.EventType.Remove: {
                        if (pageCollection.ContainsKey(nwTabPage)) {
                            tabCtrl.TabPages.Remove(pageCollection[nwTabPage]);
                            // Unlike Hide, Remove also drops the mapping, so a later Show for this
                            // page does nothing.
                            pageCollection.Remove(nwTabPage);
                        }
                        break;
                    }

                    case TabPageArgs.EventType.Show: {
                        if (pageCollection.ContainsKey(nwTabPage)) {
                            // Show appends the stored TabPage, so a hidden page comes back last
                            // rather than at its old position.
                            tabCtrl.TabPages.Add(pageCollection[nwTabPage]);
                        }
                        break;
                    }

                    case TabPageArgs.EventType.Hide: {
                        if (pageCollection.ContainsKey(nwTabPage)) {
                            tabCtrl.TabPages.Remove(pageCollection[nwTabPage]);
                        }
                        break;
                    }

                    case TabPageArgs.EventType.Activate: {
                        if (pageCollection.ContainsKey(nwTabPage)) {
                            // When the selection actually changes, setting SelectedTab raises
                            // Selected, which reports an Activate back through OnActiveTabChanged.
                            tabCtrl.SelectedTab = pageCollection[nwTabPage];
                        }
                        break;
                    }
                }
            } else if (e is TabAlignmentArgs) {
                TabAlignmentArgs alignEvent = e as TabAlignmentArgs;
                AlignTabs(alignEvent.Alignment);
            } else {
                // Other event types go to the shared handling in PhysControl.
                base.EventReceiver(sender, e);
            }
        }
        #endregion ...

        private void AlignTabs(DockPosition alignment) {
            TabControl tab_control = baseControl as TabControl;
            // Only the four edge positions change the alignment; any other DockPosition leaves the
            // current one in place.
            switch (alignment) {
                case DockPosition.Top: { tab_control.Alignment = TabAlignment.Top; break; }
                case DockPosition.Bottom: { tab_control.Alignment = TabAlignment.Bottom; break; }
                case DockPosition.Left: { tab_control.Alignment = TabAlignment.Left; break; }
                case DockPosition.Right: { tab_control.Alignment = TabAlignment.Right; break; }
            }
        }

        #region Helper Methods...
        private void InsertPage(NWTabPage newPage, int index) {
            TabControl tabCtrl = baseControl as TabControl;

            // Layout is suspended while the control is resized and the page is inserted, then
            // resumed once at the end.
            tabCtrl.SuspendLayout();

            TabPage newTabPage = null;

            System.Windows.Forms.Control newFormPage = newPage.Page as System.Windows.Forms.Control;
            if (newFormPage != null) {
                newTabPage = CreatePage(newFormPage);
            }

            // If Page is both a Control and a composite or logical control, this branch overwrites
            // the earlier result, so the logical wrapping wins.
            ILogicalComposite newComposite = newPage.Page as ILogicalComposite;
            if (newComposite != null) {
                newTabPage = CreatePage(newComposite);
            } else {
                ILogicalControl newLogicControl = newPage.Page as ILogicalControl;
                if (newLogicControl != null) {
                    newTabPage = CreatePage(newLogicControl);
                }
            }

            if (newTabPage != null) {
                Size tabCtrlSize = tabCtrl.Size;
                // This is the space taken by the headers and the border; for example, Size 200x100
                // with a DisplayRectangle of 192x74 gives 8x26.
                Size tabLabelSize = tabCtrl.Size - tabCtrl.DisplayRectangle.Size;

                if (tabCtrl.TabCount == 0) {
                    // With no tabs yet, the header height is added explicitly so the first page
                    // still leaves room for its tab row.
                    tabLabelSize += new Size(0, tabCtrl.ItemSize.Height);
                }

                // The control only grows and never shrinks. For example, a 300x80 page with an
                // 8x26 header on a 200x100 control gives 308x106.
                if (tabCtrlSize.Height < newTabPage.Height + tabLabelSize.Height) {
                    tabCtrlSize.Height = newTabPage.Height + tabLabelSize.Height;
                }

                if (tabCtrlSize.Width < newTabPage.Width + tabLabelSize.Width) {
                    tabCtrlSize.Width = newTabPage.Width + tabLabelSize.Width;
                }

                tabCtrl.Size = tabCtrlSize;

                newTabPage.Text = newPage.Text;
                // OnActiveTabChanged reads this Tag back-reference to find the logical page.
                newTabPage.Tag = newPage;
                newTabPage.UseVisualStyleBackColor = true;

                // The bound uses the visible TabPages count, since the insert is into the visible
                // TabPages.
                if (index >= 0 && index < tabCtrl.TabPages.Count) {
                    tabCtrl.TabPages.Insert(index, newTabPage);
                } else {
                    tabCtrl.TabPages.Add(newTabPage);
                }
                // Indexer assignment overwrites any earlier mapping for the same page instead of
                // throwing.
                pageCollection[newPage] = newTabPage;
            }

            tabCtrl.ResumeLayout();
        }

        private TabPage CreatePage(System.Windows.Forms.Control newPage) {
            TabPage pageSlot = new TabPage();
            pageSlot.AutoSize = true;
            pageSlot.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            pageSlot.Controls.Add(newPage);

            // The slot takes its preferred size while the control still has its own size, before
            // Dock.Fill ties the control to the slot.
            pageSlot.Size = pageSlot.PreferredSize;

            newPage.Dock = DockStyle.Fill;

            // A scroll minimum equal to that size lets the page scroll instead of clipping if the
            // tab area is later made smaller.
            pageSlot.AutoScrollMinSize = pageSlot.Size;

            return pageSlot;
        }

        private TabPage CreatePage(ILogicalControl newPage) {
            if (newPage == null) {
                return null;
            }

            // Create the new form from factory.
            //------------------------------------
            IPhysicalControl newFormEx = null;
            // The factory receives the logical control by ref and returns the physical control
            // through out; a null physical control yields no page.
            NWControlFactory.GetControlFactory().CreateControl(ref newPage, out newFormEx);

            if (newFormEx != null) {
                // The wiring runs both ways: logical changes reach the physical control, and its
                // native events reach the logical one.
                newPage.LogicChanged += newFormEx.EventReceiver;
                newFormEx.BaseControlEvent += newPage.EventReceiver;

                // Find the base control and add under the Tab Page.
                //---------------------------------------------------
                PhysControl newPhysControl = newFormEx as PhysControl;
                if (newPhysControl != null) {
                    System.Windows.Forms.Control newFormBase = newPhysControl.BaseCtrl;

                    // Resize to snugly fit the control size.
                    //------------------------------------
                    if (newFormBase.AutoSize) {
                        // An auto-sizing control is pinned to its preferred size so that docking
                        // it to fill the page cannot shrink it.
                        newFormBase.MinimumSize = newFormBase.PreferredSize;
                        newFormBase.Size = newFormBase.PreferredSize;
                    }

                    return CreatePage(newFormBase);
                }
            }

            return null;
        }

        private TabPage CreatePage(ILogicalComposite newPage) {
            if (newPage == null) {
                return null;
            }

            // A composite that fails to initialize produces no page, and InsertPage then adds
            // nothing.
            if (!newPage.InitializeComposite()) {
                return null;
            }

            // Find the base control.
            //------------------------
            PhysContainer newPhysControl = newPage.PhysicalControl as PhysContainer;
            if (newPhysControl != null) {
                System.Windows.Forms.Control newPhysContainer = newPhysControl.BaseCtrl;

                if (newPhysContainer != null) {
                    return CreatePage(newPhysContainer);
                }
            }

            return null;
        }
        #endregion
    }
}
