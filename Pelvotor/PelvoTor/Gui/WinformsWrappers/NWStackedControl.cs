using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Physical;

namespace PelvoTor.Gui.WinformsWrappers
{
    /// <summary>
    /// A stacked page widget class.
    /// </summary>
    public class NWStackedControl : UserControl
    {
        private Control currentPage;
        private System.Windows.Forms.Panel pageManager = null;
        /// <summary>
        /// Maps each added page object to its child index in the page panel.
        /// </summary>
        private System.Collections.IDictionary pageList = 
          new System.Collections.Hashtable();

        public NWStackedControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean-up code for the control.
        /// </summary>
        /// <param name="disposing">Whether or not we're disposing.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.pageManager = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pageManager
            // 
            this.pageManager.SuspendLayout();
            this.pageManager.AutoSize = true;
            this.pageManager.AutoSizeMode = 
              AutoSizeMode.GrowAndShrink;
            this.pageManager.Size = this.pageManager.PreferredSize;
            this.pageManager.AutoScroll = true;
            this.pageManager.Location = new System.Drawing.Point(0, 0);
            this.pageManager.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.pageManager.Dock = DockStyle.Fill;
            // 
            // NWStackedControl
            // 
            this.AutoSize = true;
            this.Controls.Add(this.pageManager);
            this.pageManager.ResumeLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Base function to add a control.
        /// </summary>
        /// <param name="newPage">Use one of the overloaded
        /// functions to pass the new child control.</param>
        private int AddControl(Control newPage)
        {
            SuspendLayout();
            pageManager.SuspendLayout();

            // The page's current size becomes its minimum before auto-sizing, so it never shrinks
            // below its designed size.
            newPage.MinimumSize = newPage.Size;
            newPage.AutoSize = true;
            newPage.Dock = DockStyle.Fill;
            pageManager.Controls.Add(newPage);

            pageManager.ResumeLayout(true);
            ResumeLayout(true);
            // The child index is returned because the stack selects pages by index.
            return pageManager.Controls.GetChildIndex(newPage);
        }

        /// <summary>
        /// Add a pure Windows.Form control.
        /// </summary>
        /// <param name="newPage">The control to append.</param>
        public void AddPage(Control newPage)
        {
            // Adding a page also makes it the current page.
            int n = AddControl(newPage);
            pageList[newPage] = n;
            SetCurrentPage(n);
        }

        /// <summary>
        /// Will add the page if the corresponding physical control has
        /// a corresponding subclass of PhysControl added, otherwise this
        /// will fail quietly.
        /// </summary>
        /// <param name="newPage">Logical representation of the
        /// control to add.</param>
        public void AddPage(ILogicalControl newPage)
        {
            if (newPage == null)
            {
                return;
            }
            IPhysicalControl physLogInterface;
            // The factory may replace the logical control through ref and may yield no physical
            // control, in which case nothing is added.
            NWControlFactory.GetControlFactory().CreateControl(ref newPage, out physLogInterface);
            if (physLogInterface != null)
            {
                // Events are wired both ways before the page is shown, so logic and display stay
                // in step from the start.
                newPage.LogicChanged += physLogInterface.EventReceiver;
                physLogInterface.BaseControlEvent += newPage.EventReceiver;
                PhysControl physControl = physLogInterface as PhysControl;
                if (physControl != null)
                {
                    Control newControl = physControl.BaseCtrl;
                    if (newControl.AutoSize)
                    {
                        // Auto-sized controls are pinned to their preferred size so the scroll
                        // area knows how much room they need.
                        newControl.MinimumSize = newControl.PreferredSize;
                    }
                    int n = AddControl(newControl);
                    pageList[newPage] = n;
                    SetCurrentPage(n);
                }
            }
        }

        /// <summary>
        /// Will add the page if the corresponding physical control has
        /// a corresponding subclass of PhysControl added, otherwise this
        /// will fail quietly.
        /// </summary>
        /// <param name="newPage">Logical representation of the
        /// control parent to add.</param>
        public void AddPage(ILogicalComposite newPage)
        {
            if (newPage == null)
            {
                return;
            }
            // A composite that fails to initialise is not added.
            if (!newPage.InitializeComposite())
            {
                return;
            }
            PhysContainer physContainer = 
              ((ILogicalControl)newPage).PhysicalControl as PhysContainer;
            if (physContainer != null)
            {
                Control newControl = physContainer.BaseCtrl;
                if (newControl != null)
                {
                    int n = AddControl(newControl);
                    pageList[newPage] = n;
                    SetCurrentPage(n);
                }
            }
        }

        /// <summary>
        /// Remove all the components in the list.
        /// </summary>
        public void Clear()
        {
            // Pages are removed without being disposed, and the current-page reference is kept.
            pageManager.Controls.Clear();
            pageList.Clear();
        }

        /// <summary>
        /// Remove a single component from the stack.
        /// </summary>
        /// <param name="page">The control to remove.</param>
        public void Remove(Control page)
        {
            RemovePage(page);
        }

        /// <summary>
        /// Remove a single logical component from the stack.
        /// </summary>
        /// <param name="page">The logical control to remove.</param>
        public void Remove(ILogicalControl page)
        {
            RemovePage(page);
        }

        /// <summary>
        /// Remove a single logical component from the stack.
        /// </summary>
        /// <param name="page">The logical control to remove.</param>
        public void Remove(ILogicalComposite page)
        {
            RemovePage(page);
        }

        /// <summary>
        /// Internal function to remove the correct component
        /// from the stack.
        /// </summary>
        /// <param name="page">The object corresponding to the
        /// component being removed.</param>
        private void RemovePage(object page)
        {
            int n = PageNumber(page);
            if (n >= 0)
            {
                // Later pages move down by one, so every stored index is rebuilt afterwards.
                Control removed = pageManager.Controls[n];
                pageManager.Controls.RemoveAt(n);
                pageList.Remove(page);
                RenumberPageList();
                if (removed == currentPage)
                {
                    currentPage = null;
                    if (pageManager.Controls.Count > 0)
                    {
                        SetCurrentPage(Math.Min(n, pageManager.Controls.Count - 1));
                    }
                }
            }
        }

        /// <summary>
        /// Regenerate the code's data structures to reflect the contents
        /// of the pagemanager.
        /// </summary>
        private void RenumberPageList()
        {
            System.Collections.ArrayList keys = new System.Collections.ArrayList(pageList.Keys);
            List<int> indices = new List<int>();
            foreach (object key in keys)
            {
                indices.Add((int) pageList[key]);
            }
            indices.Sort();
            foreach (object key in keys)
            {
                // The stored keys are kept; their indices are closed up to match the panel.
                pageList[key] = indices.IndexOf((int) pageList[key]);
            }
        }

        /// <summary>
        /// Retrieve the number of elements currently in the stack.
        /// </summary>
        /// <param name="page">The control to discover.</param>
        public int IndexOf(System.Windows.Forms.Control page)
        {
            return PageNumber(page);
        }

        /// <summary>
        /// Retrieve the number of elements currently in the stack.
        /// </summary>
        /// <param name="page">The logical control to discover.</param>
        public int IndexOf(ILogicalControl page)
        {
            return PageNumber(page);
        }

        /// <summary>
        /// Retrieve the number of elements currently in the stack.
        /// </summary>
        /// <param name="page">The logical control to discover.</param>
        public int IndexOf(ILogicalComposite page)
        {
            return PageNumber(page);
        }

        /// <summary>
        /// Private function to generalize PageNumber calls but
        /// internalize the cast.
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        private int PageNumber(object page)
        {
            // An unknown page gives -1, which the callers treat as "not present".
            if (pageList.Contains(page))
            {
                object item = pageList[page];
                if (item != null)
                {
                    return (int) item;
                }
            }
            return -1;
        }

        /// <summary>
        /// Select the current page with the given index.
        /// </summary>
        /// <param name="index">The index of the page.</param>
        public void SetCurrentPage(int index)
        {
            this.SuspendLayout();
            pageManager.SuspendLayout();

            // An index past the last page leaves the current page unchanged.
            if (pageManager.Controls.Count > index)
            {
                Control newControl = pageManager.Controls[index];
                // Only one page is visible at a time; the previous page is hidden before the new
                // one is shown.
                if (newControl != currentPage)
                {
                    if (currentPage != null)
                    {
                        currentPage.Hide();
                    }
                    newControl.Show();
                    currentPage = newControl;
                }
            }
            // The scroll area follows the current page's minimum size, which is also what
            // GetPreferredSize reports.
            if (currentPage != null)
            {
                pageManager.AutoScrollMinSize = currentPage.MinimumSize;
            }
            pageManager.ResumeLayout(true);
            ResumeLayout(true);
        }

        /// <summary>
        /// Select the current page with the given window.
        /// </summary>
        /// <param name="page"></param>
        public void SetCurrentPage(System.Windows.Forms.Control page)
        {
            int n = PageNumber(page);
            if (n >= 0)
            {
                SetCurrentPage(n);
            }
        }

        /// <summary>
        /// Select the current page with the given index.
        /// </summary>
        /// <param name="index">The index of the page.</param>
        public void SetCurrentPage(ILogicalControl page)
        {
            int n = PageNumber(page);
            if (n >= 0)
            {
                SetCurrentPage(n);
            }
        }

        /// <summary>
        /// Select the current page with the given index.
        /// </summary>
        /// <param name="index">The index of the page.</param>
        public void SetCurrentPage(ILogicalComposite page)
        {
            int n = PageNumber(page);
            if (n >= 0)
            {
                SetCurrentPage(n);
            }
        }

        /// <summary>
        /// Override implemented to ensure that when being laid out by a
        /// stack-layout manager that the control presents a sensible size
        /// (specifically, that it's preferred height is the height required by
        /// the largest to fit in.  If this isn't done, a spurious scrollbar
        /// appears and then disappears.  Since it's disconcerting and strange,
        /// this function is implemented to avoid that.
        /// </summary>
        /// <param name="proposedSize">Unused.</param>
        /// <returns>The size of the largest control in the widget.</returns>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            return pageManager.AutoScrollMinSize;
        }
    }
}
