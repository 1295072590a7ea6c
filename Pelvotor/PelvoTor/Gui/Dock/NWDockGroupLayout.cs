using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Dock
{
	/// <summary>
	/// Implementaion of the standard setup for a dock layout
	/// </summary>
	public class NWDockGroupLayout : NWDockWndBaseLayout, IDockGroupLayout
	{
		#region Constructors
		public NWDockGroupLayout()
		{
			LayoutId = System.Guid.NewGuid().ToString();
		}

		public NWDockGroupLayout(DockGroupType style)
		{
			LayoutId = System.Guid.NewGuid().ToString();
			GroupType = style;
		}

		// deserialisation
		public NWDockGroupLayout(string uniqueId)
		{
			LayoutId = uniqueId;
		}

		/// <summary>
		/// Construct a dock group layout from a dock group
		/// </summary>
		public NWDockGroupLayout(IDockGroup group)
		{
			// GroupType is copied from the group's dock group control, which holds the type.
			LayoutId = System.Guid.NewGuid().ToString();
			ToolkitWrappers.NWDockGroupControl groupControl = group.DockGroupControl as ToolkitWrappers.NWDockGroupControl;
			if(null != groupControl)
				GroupType = groupControl.GroupType;
			// Recurse through all children
			for(int i=0; i < group.Count; ++i)
			{
				IDock currentChild = group[i];

				IDockGroup subGroup = currentChild as IDockGroup;
				IDockWindowLayout subLayout = null;

				if(null != subGroup)
				{
					subLayout = new NWDockGroupLayout(subGroup);
				}
				else
				{
					IDockWindow subWindow = currentChild as IDockWindow;
					if(null != subWindow)
						subLayout = new NWDockWindowLayout(subWindow);
				}

				// Children that are neither a group nor a window are skipped.
				if(null != subLayout)
					m_child_layouts.Add(subLayout);
			}
		}
		#endregion

		#region CalculateSize
		/// <summary>
		/// Calculate the total size based on all child dock windows
		/// </summary>
		public Size CalculateSize()
		{
			// Example: a Vertical group with open children 100x50 and 80x30 gives 100x80 before
			// the system border and caption are added.
			Size totalSize = Size.Empty;

			foreach(IDockWindowLayout childLayout in ChildWindows)
			{
				// We ignore closed windows
				if(childLayout.Closed)
					continue;

				// Other group types add nothing from the children, only the border and caption.
				switch(GroupType)
				{
					case DockGroupType.Accordion:
					{
						// Determine the maximum width and maximum height
						if(childLayout.Size.Width > totalSize.Width)
						{
							totalSize.Width = childLayout.Size.Width;
						}

						if(childLayout.Size.Height > totalSize.Height)
						{
							totalSize.Height = childLayout.Size.Height;
						}

						break;
					}

					case DockGroupType.Vertical:
					{
						// Determine total height
						totalSize.Height += childLayout.Size.Height;

						// Determine maximum width
						if(childLayout.Size.Width > totalSize.Width)
						{
							totalSize.Width = childLayout.Size.Width;
						}

						break;
					}

					case DockGroupType.Horizontal:
					{
						// Determine the total width
						totalSize.Width += childLayout.Size.Width;

						// Determine the maximum height
						if(childLayout.Size.Height > totalSize.Height)
						{
							totalSize.Height = childLayout.Size.Height;
						}

						break;
					}
				}
			}

			// Take into account the scroll bar of an accordion group
			if(GroupType == DockGroupType.Accordion)
				totalSize.Height += SystemInformation.HorizontalScrollBarHeight;

			// add the 3d border size
			totalSize += SystemInformation.Border3DSize;

			totalSize.Height += SystemInformation.CaptionHeight;

			return totalSize;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the index of the tab to bring to front, if this dock window layout
		/// represents a tab group.
		/// </summary>
		public int ActiveTabIndex
		{
			get
			{
				return m_activetab_index;
			}
			set
			{
				m_activetab_index = value;
			}
		}

		/// <summary>
		/// The group type this layout represents
		/// </summary>
		public DockGroupType GroupType
		{
			get
			{
				return m_group_type;
			}
			set
			{
				m_group_type = value;
			}
		}

		/// <summary>
		/// Gets a list of all child windows/groups
		/// </summary>
		public ReadOnlyCollection<IDockWindowLayout> ChildWindows
		{
			get
			{
				return new ReadOnlyCollection<IDockWindowLayout>(m_child_layouts);
			}
		}
		#endregion

		#region Member vars
		protected List<IDockWindowLayout> m_child_layouts = new List<IDockWindowLayout>();
		private DockGroupType m_group_type;
		/// <summary>
		/// -1 means no tab chosen.
		/// </summary>
		private int m_activetab_index = -1;
		#endregion

		#region Methods
		/// <summary>
		/// Add a child layout
		/// </summary>
		public void Add(IDockWindowLayout childLayout)
		{
			if(null == childLayout)
				return;

			m_child_layouts.Add(childLayout);
		}

		/// <summary>
		/// Creates a dock window layout and adds it to this group layout
		/// </summary>
		public IDockWindowLayout Add(IDockWindow childWnd)
		{
			if(null == childWnd)
				return null;

			NWDockWindowLayout childLayout = new NWDockWindowLayout(childWnd);
			m_child_layouts.Add(childLayout);

			return childLayout;
		}

		/// <summary>
		/// Creates a dock group layout and adds it to this group layout
		/// </summary>
		public IDockGroupLayout Add(IDockGroup childGroup)
		{
			if(null == childGroup)
				return null;

			NWDockGroupLayout childLayout = new NWDockGroupLayout(childGroup);
			m_child_layouts.Add(childLayout);

			return childLayout;
		}

		/// <summary>
		/// Create a dock group layout of then style specified and add it to this group layout
		/// </summary>
		public IDockGroupLayout CreateGroup(DockGroupType style)
		{
			NWDockGroupLayout childLayout = new NWDockGroupLayout(style);
			m_child_layouts.Add(childLayout);

			return childLayout;
		}

		/// <summary>
		/// Find a specific dock window layout
		/// </summary>
		public IDockWindowLayout FindWindow(string wndId)
		{
			IDockWindowLayout retVal = null;

			foreach(IDockWindowLayout childLayout in ChildWindows)
			{
				// Search goes depth first through nested groups, so the first match in child order
				// wins.
				if(childLayout.LayoutId == wndId)
				{
					retVal = childLayout;
				}
				else
				{
					IDockGroupLayout group = childLayout as IDockGroupLayout;

					if(null != group)
						retVal = group.FindWindow(wndId);
				}

				if(null != retVal)
					return retVal;
			}

			return retVal;
		}
		#endregion
	}
}
