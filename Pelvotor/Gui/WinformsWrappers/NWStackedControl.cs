using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Physical;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
	/// <summary>
	/// Equivalent to StackedControl, but without Visible property requirements.
	/// </summary>
	public class NWStackedControl : UserControl
	{
		private Control currentPage;
		private Panel pageManager;
		/// <summary>
		/// Keys are the page objects as passed in (Control, ILogicalControl or ILogicalComposite),
		/// and each maps to that page's child index in pageManager.Controls.
		/// </summary>
		private IDictionary pageList = new Hashtable();

		/// <summary>
		/// Creates the NWStackedControl.
		/// </summary>
		public NWStackedControl( )
		{
			InitializeComponent();
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			pageManager = new Panel();
			this.SuspendLayout();
			pageManager.SuspendLayout();
			pageManager.AutoSize = true;
			pageManager.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			pageManager.Size = pageManager.PreferredSize;
			pageManager.AutoScroll = true;
			pageManager.Location = new Point(0, 0);
			pageManager.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			pageManager.Dock = DockStyle.Fill;
			this.AutoSize = true;
			this.Controls.Add(pageManager);
			pageManager.ResumeLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Adds a new Control to the child controls collection.
		/// </summary>
		/// <param name="newPage">new child control to add</param>
		/// <returns></returns>
		private int AddControl(Control newPage)
		{
			this.SuspendLayout();
			pageManager.SuspendLayout();
			// The page's current size becomes its floor before AutoSize is switched on.
			// SetCurrentPage copies MinimumSize into the scroll extent, so this value sets how far
			// the panel scrolls.
			newPage.MinimumSize = newPage.Size;
			newPage.AutoSize = true;
			newPage.Dock = DockStyle.Fill;
			pageManager.Controls.Add(newPage);
			pageManager.ResumeLayout(true);
			this.ResumeLayout(true);
			// The returned position is the one stored in pageList and passed to SetCurrentPage.
			return pageManager.Controls.GetChildIndex(newPage);
		}

		/// <summary>
		/// Add a Control to the existing controls collection
		/// </summary>
		/// <param name="newPage">Window.Controls to add</param>
		public void AddPage(Control newPage)
		{
			int index = AddControl(newPage);
			// Adding a page always makes it the current one, and the previously shown page is
			// hidden.
			pageList[newPage] = index;
			SetCurrentPage(index);
		}

		/// <summary>
		/// Add a ILogicalControl to the existing controls collection
		/// </summary>
		/// <param name="newPage">ILogicalControl to add its PhysicalControl's Control.</param>
		public void AddPage(ILogicalControl newPage)
		{
			if (newPage == null)
			{
				return;
			}
			IPhysicalControl physicalControl = null;
			//We create a specialist physical representative for the control.
			NWControlFactory.GetControlFactory().CreateControl(ref newPage, out physicalControl);
			if (physicalControl != null)
			{
				// Events are wired both ways: logic changes reach the physical control, and base
				// control events come back to the logical control.
				newPage.LogicChanged += physicalControl.EventReceiver;
				physicalControl.BaseControlEvent += newPage.EventReceiver;
				PhysControl ctrl = physicalControl as PhysControl;
				// Only a PhysControl gives a WinForms control to host. Any other physical control
				// keeps its event wiring but is never added as a page.
				if (ctrl != null)
				{
					Control nextPage = ctrl.BaseCtrl;
					if (nextPage.AutoSize)
					{
						// An auto-sized page takes its preferred size as its floor, so the scroll
						// area covers its whole content.
						nextPage.MinimumSize = nextPage.PreferredSize;
					}
					int index = AddControl(nextPage);
					pageList[newPage] = index;
					SetCurrentPage(index);
				}
			}
		}

		/// <summary>
		/// Add a ILogicalComposite to the existing collections
		/// </summary>
		/// <param name="newPage">ILogicalComposite to add its physicalControl Control.</param>
		public void AddPage(ILogicalComposite newPage)
		{
			if (newPage == null)
			{
				return;
			}
			// If initialization fails, nothing is added and nothing becomes current.
			if (!newPage.InitializeComposite())
			{
				return;
			}
			PhysContainer cntl = newPage.PhysicalControl as PhysContainer;
			if (cntl != null)
			{
				Control nextPage = cntl.BaseCtrl;
				if (nextPage != null)
				{
					int index = AddControl(nextPage);
					pageList[newPage] = index;
					SetCurrentPage(index);
				}
			}
		}

		/// <summary>
		/// Clears the child controls collection.
		/// </summary>
		public void Clear()
		{
			pageManager.Controls.Clear();
			pageList.Clear();
		}

		/// <summary>
		/// Removes a Control from the Controls collection
		/// </summary>
		/// <param name="page"></param>
		public void Remove(Control page)
		{
			RemovePage(page);
		}

		/// <summary>
		/// Removes an ILogicalControl from the Controls collection
		/// </summary>
		/// <param name="page"></param>
		public void Remove(ILogicalControl page)
		{
			RemovePage(page);
		}

		/// <summary>
		/// Removes a ILogicalComposite from the Controls collection.
		/// </summary>
		/// <param name="page"></param>
		public void Remove(ILogicalComposite page)
		{
			RemovePage(page);
		}

		/// <summary>
		/// Removes a page from the page manager and the pagelist.
		/// </summary>
		/// <param name="page"></param>
		private void RemovePage(object page)
		{
			int i = PageNumber(page);
			if (i >= 0)
			{
				Control removed = pageManager.Controls[i];
				pageManager.Controls.RemoveAt(i);
				pageList.Remove(page);
				// Removing a child shifts every later child down by one, so all stored indices are
				// rebuilt. For example, with pages at 0, 1 and 2, removing 1 moves the former 2 to
				// index 1.
				RenumberPageList();
				if (removed == currentPage)
				{
					currentPage = null;
					if (pageManager.Controls.Count > 0)
					{
						SetCurrentPage(Math.Min(i, pageManager.Controls.Count - 1));
					}
				}
			}
		}

		/// <summary>
		/// Makes sure that the number in the pageList is relevant to the position of the page in the controls collection.
		/// </summary>
		private void RenumberPageList()
		{
			object[] keys = new object[pageList.Count];
			int[] numbers = new int[pageList.Count];
			pageList.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++)
			{
				numbers[i] = (int)pageList[keys[i]];
			}
			Array.Sort(numbers, keys);
			pageList.Clear();
			for (int i = 0; i < keys.Length; i++)
			{
				// After a rebuild, the keys are still the page objects as passed in, in child order.
				pageList[keys[i]] = i;
			}
		}

		/// <summary>
		/// Gets the index of the specified Control page.
		/// </summary>
		/// <param name="page"></param>
		/// <returns></returns>
		public int IndexOf(Control page)
		{
			return PageNumber(page);
		}

		/// <summary>
		/// Gets the index of the specified ILogicalControl page.
		/// </summary>
		/// <param name="page"></param>
		/// <returns></returns>
		public int IndexOf(ILogicalControl page)
		{
			return PageNumber(page);
		}

		/// <summary>
		/// Gets the index of the specified ILogicalComposite page.
		/// </summary>
		/// <param name="page"></param>
		/// <returns></returns>
		public int IndexOf(ILogicalComposite page)
		{
			return PageNumber(page);
		}

		/// <summary>
		/// Gets the index of the specified page from the internal page list.
		/// </summary>
		/// <param name="page"></param>
		/// <returns></returns>
		private int PageNumber(object page)
		{
			if (pageList.Contains(page))
			{
				object number = pageList[page];
				if (number != null)
				{
					return (int)number;
				}
			}
			// -1 means the page is not known. Callers check for it before switching pages.
			return -1;
		}

		/// <summary>
		/// Sets the child control with at the specified index as the current page.  It will suspend all layouts and resume later.
		/// </summary>
		/// <param name="index"></param>
		public void SetCurrentPage(int index)
		{
			this.SuspendLayout();
			pageManager.SuspendLayout();
			//Check that this is a valid operation - also combines null check
			if (pageManager.Controls.Count > index)
			{
				Control nextPage = pageManager.Controls[index];
				//Check that we aren't going to redo the current page
				if (nextPage != currentPage)
				{
					//Check that this isn't the first page to be added to the stacked control
					if (currentPage != null)
					{
						//Hide the last page
						currentPage.Hide();
					}
					//Show the page we want to make current
					nextPage.Show();
					//And we know where we are.
					currentPage = nextPage;
				}
			}
			//Recalculate positions and redraw
			if (currentPage != null)
			{
				// The panel scrolls whenever it is smaller than the current page's minimum size.
				pageManager.AutoScrollMinSize = currentPage.MinimumSize;
			}
			pageManager.ResumeLayout(true);
			this.ResumeLayout(true);
		}

		/// <summary>
		/// Sets a Control as the current shown Control.
		/// </summary>
		/// <param name="page"></param>
		public void SetCurrentPage(Control page)
		{
			int index = PageNumber(page);
			if (index >= 0)
			{
				SetCurrentPage(index);
			}
		}

		/// <summary>
		/// Sets an ILogicalControl'd control as the current shown Control.
		/// </summary>
		/// <param name="page"></param>
		public void SetCurrentPage(ILogicalControl page)
		{
			int index = PageNumber(page);
			if (index >= 0)
			{
				SetCurrentPage(index);
			}
		}

		/// <summary>
		/// Sets an ILogicalComposite's control as the current shown Control.
		/// </summary>
		/// <param name="page"></param>
		public void SetCurrentPage(ILogicalComposite page)
		{
			int index = PageNumber(page);
			if (index >= 0)
			{
				SetCurrentPage(index);
			}
		}

		/// <summary>
		/// Overrides the GetPreferredSize method to return the minimum size of its child.
		/// </summary>
		/// <param name="proposedSize"></param>
		/// <returns></returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// Ignores proposedSize and reports the current page's minimum. Before any page has
			// been shown, this is the panel's initial AutoScrollMinSize.
			return pageManager.AutoScrollMinSize;
		}
	}
}
