/*
 * Shows logical tab pages (NWTabPage) in a WinForms TabControl and reports the user's tab
 * selection back to the logic. pageCollection maps each NWTabPage to the TabPage built for it, and
 * each TabPage's Tag holds its NWTabPage, so the Selected event can be turned into an Activate
 * TabPageArgs. A page's content can be a Control, a logical composite, or a logical control; a
 * logical control is built through NWControlFactory and wired to its logic in both directions.
 * Inserting a page grows the control to fit. Hide removes a TabPage from view but keeps its
 * mapping so Show can add it back, while Remove drops both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Physical
{
    public class PhysTabControl : PhysControl
    {
        protected override void SetBaseControl()
        {
            TabControl tabCtrl = new TabControl();
            // The starting size is the frame around the display area (Size -
            // DisplayRectangle.Size) plus one tab header size.
            tabCtrl.Size = tabCtrl.ItemSize + tabCtrl.Size - tabCtrl.DisplayRectangle.Size;
            baseControl = tabCtrl;
        }

        protected override void SetControlStyle()
        {
            SetPadding(0); //controls set to static minimumsize and "fill in available space" so this will ensure drawing is correct
            baseControl.AutoSize = false;
            // Locking the current size as the minimum keeps layout from shrinking the control;
            // InsertPage can still grow it.
            baseControl.MinimumSize = baseControl.Size; //lock size
        }

        protected override void ConnectBaseControl()
        {
            TabControl pCtrl = baseControl as TabControl;
            pCtrl.Selected += OnActiveTabChanged;

            base.ConnectBaseControl();
        }

        public override void Init(ILogicalControl logic)
        {
            base.Init(logic);
            var logTabControl = logic as LogTabControl;
            if (logTabControl != null)
            {
                TabControl ctrl = baseControl as TabControl;
                AlignTabs(logTabControl.TabAlignment);
                // Pages are inserted one by one at their list index, so they appear in the logic's
                // order.
                for (int i = 0; i < logTabControl.Pages.Count; ++i)
                {
                    InsertPage(logTabControl.Pages[i], i);
                }
            }
        }

        private void OnActiveTabChanged(object sender, TabControlEventArgs e)
        {
            // The Tag always holds an NWTabPage, because InsertPage sets it on every TabPage it
            // adds.
            NWTabPage page = (NWTabPage)e.TabPage.Tag;
            OnBaseControlEvent(this, new TabPageArgs(TabPageArgs.EventType.Activate, page, -1));
        }

        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            TabControl ctrl = baseControl as TabControl;
            var tabPageArgs = e as TabPageArgs;
            if (tabPageArgs != null)
            {
                NWTabPage page = tabPageArgs.AffectedPage;
                switch (tabPageArgs.Type)
                {
                    case TabPageArgs.EventType.Insert:
                        // An insert for a page that is already mapped is ignored, so duplicates
                        // are not created.
                        if (!pageCollection.ContainsKey(page))
                        {
                            InsertPage(page, tabPageArgs.Index);
                        }
                        break;

                    case TabPageArgs.EventType.Remove:
                        if (pageCollection.ContainsKey(page))
                        {
                            ctrl.TabPages.Remove(pageCollection[page]);
                            pageCollection.Remove(page);
                        }
                        break;

                    case TabPageArgs.EventType.Show:
                        if (pageCollection.ContainsKey(page))
                        {
                            // A shown page is appended at the end of the tabs, not at its earlier
                            // position.
                            ctrl.TabPages.Add(pageCollection[page]);
                        }
                        break;

                    case TabPageArgs.EventType.Hide:
                        if (pageCollection.ContainsKey(page))
                        {
                            // The mapping is kept so a later Show can find the same TabPage again.
                            ctrl.TabPages.Remove(pageCollection[page]);
                        }
                        break;

                    case TabPageArgs.EventType.Activate:
                        if (pageCollection.ContainsKey(page))
                        {
                            ctrl.SelectedTab = pageCollection[page];
                        }
                        break;
                }

                return;
            }

            var tabAlignmentArgs = e as TabAlignmentArgs;
            if (tabAlignmentArgs != null)
            {
                AlignTabs(tabAlignmentArgs.Alignment);
                return;
            }

            base.EventReceiver(sender, e);
        }

        private void AlignTabs(DockPosition alignment)
        {
            TabControl ctrl = baseControl as TabControl;
            // DockPosition values other than these four leave the current alignment unchanged.
            switch (alignment)
            {
                case DockPosition.Top:
                    ctrl.Alignment = TabAlignment.Top;
                    break;
                case DockPosition.Left:
                    ctrl.Alignment = TabAlignment.Left;
                    break;
                case DockPosition.Right:
                    ctrl.Alignment = TabAlignment.Right;
                    break;
                case DockPosition.Bottom:
                    ctrl.Alignment = TabAlignment.Bottom;
                    break;
            }
        }

        private void InsertPage(NWTabPage newPage, int index)
        {
            TabControl ctrl = baseControl as TabControl;
            ctrl.SuspendLayout();

            TabPage page = null;
            Control ctrlPage = newPage.Page as Control;
            if (ctrlPage != null)
            {
                page = CreatePage(ctrlPage);
            }

            // A composite is checked after the Control case, so a page object that matches both
            // uses the later result. The composite check also comes before the logical-control
            // check.
            ILogicalComposite compPage = newPage.Page as ILogicalComposite;
            if (compPage != null)
            {
                page = CreatePage(compPage);
            }
            else
            {
                ILogicalControl logCtrl = newPage.Page as ILogicalControl;
                if (logCtrl != null)
                {
                    page = CreatePage(logCtrl);
                }
            }

            if (page != null)
            {
                // Padding is the outer size minus the display area; for the first page, the tab
                // header height is added on top. Example: control 200x100, display 196x96, header
                // 18 gives padding 4x22; a 150x120 page raises the height to 142 and keeps width
                // 200.
                Size padding = ctrl.Size - ctrl.DisplayRectangle.Size;
                if (ctrl.TabCount == 0)
                {
                    padding += new Size(0, ctrl.ItemSize.Height);
                }
                int height = ctrl.Size.Height;
                if (height < page.Height + padding.Height)
                {
                    height = page.Height + padding.Height;
                }
                int width = ctrl.Size.Width;
                if (width < page.Width + padding.Width)
                {
                    width = page.Width + padding.Width;
                }
                // The control only ever grows here; it is never shrunk to fit a smaller page.
                ctrl.Size = new Size(width, height);

                page.Text = newPage.Text;
                page.Tag = newPage;
                page.UseVisualStyleBackColor = true;
                // The index is checked against the number of visible TabPages, since it is used as
                // a position among them.
                if (index >= 0 && index < ctrl.TabPages.Count)
                {
                    ctrl.TabPages.Insert(index, page);
                }
                else
                {
                    ctrl.TabPages.Add(page);
                }

                // Assignment overwrites any existing entry for the same NWTabPage.
                pageCollection[newPage] = page;
            }

            ctrl.ResumeLayout();
        }

        private TabPage CreatePage(Control newPage)
        {
            TabPage page = new TabPage();
            page.AutoSize = true;
            page.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            page.Controls.Add(newPage);
            // The page is sized to the content's preferred size before the content is docked to
            // fill it. AutoScrollMinSize then makes the page scroll rather than clip when it is
            // made smaller than that size.
            page.Size = page.PreferredSize;
            newPage.Dock = DockStyle.Fill;
            page.AutoScrollMinSize = page.Size;
            return page;
        }

        private TabPage CreatePage(ILogicalControl newPage)
        {
            if (newPage == null)
            {
                return null;
            }

            IPhysicalControl phyCtrl = null;
            NWControlFactory factory = NWControlFactory.GetControlFactory();
            // The factory fills phyCtrl. The two subscriptions below pass logic changes to the
            // physical control and its events back to the logic.
            factory.CreateControl(ref newPage, out phyCtrl);
            if (phyCtrl != null)
            {
                newPage.LogicChanged += phyCtrl.EventReceiver;
                phyCtrl.BaseControlEvent += newPage.EventReceiver;
                PhysControl pCtrl = phyCtrl as PhysControl;
                if (pCtrl != null)
                {
                    Control ctrl = pCtrl.BaseCtrl;
                    // Auto-sizing controls are pinned at their preferred size so the page measures
                    // a fixed size.
                    if (ctrl.AutoSize)
                    {
                        ctrl.MinimumSize = ctrl.PreferredSize;
                        ctrl.Size = ctrl.PreferredSize;
                    }

                    return CreatePage(ctrl);
                }
            }

            return null;
        }

        private TabPage CreatePage(ILogicalComposite newPage)
        {
            if (newPage == null)
            {
                return null;
            }

            // A composite that fails to initialise yields no page. Otherwise, only a PhysContainer
            // with a base control yields one.
            if (!newPage.InitializeComposite())
            {
                return null;
            }

            PhysContainer pCtrl = newPage.PhysicalControl as PhysContainer;
            if (pCtrl != null)
            {
                Control ctrl = pCtrl.BaseCtrl;
                if (ctrl != null)
                {
                    return CreatePage(ctrl);
                }
            }

            return null;
        }

        /// <summary>
        /// Entries stay while a page is hidden and are removed only by a Remove event.
        /// </summary>
        private Dictionary<NWTabPage, TabPage> pageCollection = new Dictionary<NWTabPage, TabPage>();
    }
}
