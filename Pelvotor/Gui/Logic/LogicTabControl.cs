using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
	/// <summary>
	/// Model side of a tab control: keeps the ordered page list and the active page, and reports
	/// every change through OnLogicChanged.
	/// </summary>
	public class LogTabControl : LogControl
	{
		#region Fields
		private List<NWTabPage> pageList = new List<NWTabPage>();
		private NWTabPage activePage = null;
		private DockPosition tabAlignment = DockPosition.Top;
		#endregion

		#region Events
		/// <summary>
		/// Activate events coming back from the view set the active page, then raise
		/// ActiveTabChanged. Every event, including these, is still passed on to the base receiver.
		/// </summary>
		public override void EventReceiver(object sender, EventArgs e)
		{
			if(null == e)
				throw new ArgumentNullException("e");

			if(e is TabPageArgs)
			{
				TabPageArgs tab_args = (TabPageArgs)e;

				switch(tab_args.Type)
				{
					case TabPageArgs.EventType.Activate:
					{
						ActivePage = tab_args.AffectedPage;
						OnActiveTabChanged(this, tab_args);
						break;
					}
				}
			}
		
			base.EventReceiver(sender, e);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Readonly collection of all the pages in the TabControl
		/// </summary>
		public ReadOnlyCollection<NWTabPage> Pages
		{
			get
			{
				// This wraps the live list rather than copying it, so later inserts and removals
				// show through an instance already handed out.
				return new ReadOnlyCollection<NWTabPage>(pageList);
			}
		}
		#endregion

		#region NWTabPageSelectionMethods
		public void InsertPage(NWTabPage newPage, int index)
		{
			// Any index outside 0..Count-1 appends, so -1 or Count both add at the end. The event
			// carries the final index from IndexOf, not the requested one.
			if(0 > index || index >= pageList.Count)
			{
				pageList.Add(newPage);
			}
			else
			{
				pageList.Insert(index, newPage);
			}

			OnLogicChanged(this, new TabPageArgs(TabPageArgs.EventType.Insert, newPage, pageList.IndexOf(newPage)));
		}

		public NWTabPage InsertPage(string text, ILogicalControl newPage, int index)
		{
			NWTabPage nwPage = new NWTabPage(text, newPage);
			InsertPage(nwPage, index);
			return nwPage;
		}

		public NWTabPage InsertPage(string text, System.Windows.Forms.Control newPage, int index)
		{
			NWTabPage nwPage = new NWTabPage(text, newPage);
			InsertPage(nwPage, index);
			return nwPage;
		}
		
		/// <summary>
		/// Remove a page at a specific index
		/// </summary>
		public void RemovePage(int index)
		{
			// Out-of-range indexes are ignored. A Remove event is raised for removals, and the
			// active page is cleared when it was the removed one.
			if(0 <= index && index < pageList.Count)
			{
				NWTabPage page = pageList[index];
				pageList.RemoveAt(index);
				if(page == activePage)
					activePage = null;

				OnLogicChanged(this, new TabPageArgs(TabPageArgs.EventType.Remove, page, index));
			}
		}

		/// <summary>
		/// Remove a specific page
		/// </summary>
		public void RemovePage(NWTabPage page)
		{
			RemovePage(pageList.IndexOf(page));
		}

		/// <summary>
		/// Get the page at a particular index
		/// </summary>
		public NWTabPage PageAt(int index)
		{
			// Returns null for an out-of-range index instead of throwing.
			if(0 <= index && index < pageList.Count)
			{
				return pageList[index];
			}

			return null;
		}

		public int IndexOf(NWTabPage page)
		{
			return this.pageList.IndexOf(page);
		}

		/// <summary>
		/// Show a page at a particular index
		/// </summary>
		public void ShowPage(int index)
		{
			if(0 <= index && index < pageList.Count)
			{
				ShowPage(pageList[index]);
			}
		}

		/// <summary>
		/// Show a particular page
		/// </summary>
		public void ShowPage(NWTabPage page)
		{
			// Show only fires when the page belongs to this control and is currently hidden, so
			// repeated calls raise one event.
			if(pageList.Contains(page) && !page.Visible)
			{
				page.Visible = true;

				OnLogicChanged(this, new TabPageArgs(TabPageArgs.EventType.Show, page, pageList.IndexOf(page)));
			}
		}

		/// <summary>
		/// Hide a page at a particular tab index
		/// </summary>
		public void HidePage(int index)
		{
			if(0 <= index && index < pageList.Count)
			{
				HidePage(pageList[index]);
			}
		}

		/// <summary>
		/// Hide a particular page
		/// </summary>
		public void HidePage(NWTabPage page)
		{
			// Hide only fires for a page of this control that is visible, so repeated calls raise
			// one event.
			if(pageList.Contains(page) && page.Visible)
			{
				page.Visible = false;

				OnLogicChanged(this, new TabPageArgs(TabPageArgs.EventType.Hide, page, pageList.IndexOf(page)));
			}
		}

		/// <summary>
		/// Get/Set the active page at a specific index
		/// </summary>
		public int ActivePageIndex
		{
			get
			{
				// Gives -1 when no page is active or the active page has been removed.
				return pageList.IndexOf(activePage);
			}

			set
			{
				// Out-of-range values are ignored silently.
				if(0 <= value && value < pageList.Count)
				{
					this.ActivePage = pageList[value];
				}
			}
		}

		/// <summary>
		/// Get/Set the active page at a specific page
		/// </summary>
		public NWTabPage ActivePage
		{
			get
			{
				return activePage;
			}

			set
			{
				// Make sure the tab control contains this tab and that it's not active
				if(pageList.Contains(value) && value != ActivePage)
				{
					activePage = value;

					TabPageArgs args = new TabPageArgs(TabPageArgs.EventType.Activate, activePage, pageList.IndexOf(activePage));
					OnLogicChanged(this, args);
				}
			}
		}
		#endregion

		#region ActiveTabChanged
		/// <summary>
		/// Event that fires when the active tab is changed.
		/// </summary>
		public event EventHandler ActiveTabChanged;
		private void OnActiveTabChanged(LogTabControl LogTabControl, TabPageArgs e)
		{
			// The sender passed is always this control, not the parameter.
			if(null != ActiveTabChanged)
				ActiveTabChanged(this, e);
		}
		#endregion

		#region TabAlignment
		public DockPosition TabAlignment
		{
			get
			{
				return tabAlignment;
			}
			set
			{
				// Always raises an event, even when the value is unchanged.
				tabAlignment = value;
				OnLogicChanged(this, new TabAlignmentArgs(tabAlignment));
			}
		}
		#endregion
	}
}

#if PELVOTOR_OLDER_COPY // older copies of Autodesk.Pelvotor.Gui.Events.TabPageArgs and TabAlignmentArgs (Events/); the newer copies are built
namespace Autodesk.Pelvotor.Gui.Events
{
	/// <summary>
	/// Describes one page change. Index is the page's position in the list when the event was
	/// built.
	/// </summary>
	public class TabPageArgs: EventArgs
	{
		public TabPageArgs(EventType eventType, Autodesk.Pelvotor.Gui.Logic.NWTabPage page, int index)
		{
			Type = eventType;
			AffectedPage = page;
			Index = index;
		}

		public enum EventType 
		{
			Insert,
			Remove,
			Show,
			Hide,
			Activate,
			AlignTabs
		};

		#region Properties
		public EventType Type
		{
			get
			{
				return m_type;
			}
			set
			{
				m_type = value;
			}
		}

		public Autodesk.Pelvotor.Gui.Logic.NWTabPage AffectedPage
		{
			get
			{
				return m_affected_page;
			}
			set
			{
				m_affected_page = value;
			}
		}

		public int Index
		{
			get
			{
				return m_index;
			}
			set
			{
				m_index = value;
			}
		}
		#endregion

		#region Variables
		private EventType m_type;
		private Autodesk.Pelvotor.Gui.Logic.NWTabPage m_affected_page;
		private int m_index;
		#endregion
	}

	public class TabAlignmentArgs: EventArgs
	{
		public TabAlignmentArgs(DockPosition alignTabs)
		{
			Alignment = alignTabs;
		}

		public DockPosition Alignment
		{
			get
			{
				return m_alignment;
			}
			set
			{
				m_alignment = value;
			}
		}

		private DockPosition m_alignment;
	}
}

#endif
