using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Roamer
{
	using Autodesk.Pelvotor.Gui;
	using Autodesk.Pelvotor.Gui.Interface;
	using Autodesk.Pelvotor.Gui.ToolkitWrappers;

	/// <summary>
	/// A dockable window holding one view of the shared document.
	/// </summary>	
	[System.CLSCompliant(false)]
	public class SplitViewer : NWDockWindow, IViewer
	{
		/// <summary>
		/// Create a new SplitViewer
		/// </summary>
		public static IViewer Create()
		{
			// A negative number means all twenty view slots are in use, and Create then returns
			// null.
			int view_number = GetViewNumber();
			if (view_number >= 0)
			{
				// The view number indexes DockingViewIDs, so it must stay below the array length
				// of twenty.
				System.Guid guid = DockingViewIDs[view_number];
				string name = NWString.GetResString("RoamerGUI_SplitView_TitleText") + view_number;
				return new SplitViewer(name, view_number, guid);
			}
			return null;
		}

		/// <summary>
		/// Initialise a new SplitViewer
		/// </summary>
		/// <param name="text">The dock title text</param>
		/// <param name="number">The view number</param>
		/// <param name="panelID">The Id associated with this view</param>
		SplitViewer(string text, int number, System.Guid panelID) : base(text, panelID)
		{
			viewNumber = number;
			Init();
		}

		/// <summary>
		/// Initialise a new SplitViewer based on the given Id
		/// </summary>
		/// <param name="Id">
		/// The Id to use in the recreation, which is used to identify the
		/// old version of this window in order to persist the view detail
		/// that was stored to layout data
		/// </param>
		public SplitViewer(System.Guid Id)
		{
			// Work out the view number
			int viewIndex = -1;
			// An Id that is not in DockingViewIDs leaves viewIndex at -1, and the window keeps no view
			// number and gets no viewer.
			for (int v = 0; v < DockingViewIDs.Length; ++v)
			{
				if (DockingViewIDs[v] == Id)
				{
					viewIndex = v;
					break;
				}
			}

			// Ensure this is marked as used incase subsequent created
			// windows don't match the order the workspace elements are opened
			if (viewIndex >= 0)
			{
				// Windows restored from layout can arrive in any order. For example, restoring
				// view 3 when nextView is 1 marks 1 and 2 as free and sets nextView to 4.
				int lastView = nextView;
				if (lastView > viewIndex)
				{
					// Might already be free, but we'll remove it just in case
					unusedViews.Remove(viewIndex);
				}
				else
				{
					// Otherwise mark as free and update the potential next unused view number
					for (int v = lastView; v < viewIndex; ++v)
					{
						unusedViews.Add(v);
					}

					nextView = viewIndex + 1;
				}
			}

			// Set our view number to match that of our ID
			if (viewIndex >= 0)
			{
				base.Id = DockingViewIDs[viewIndex];
				Text = NWString.GetResString("RoamerGUI_SplitView_TitleText") + viewIndex;
				viewNumber = viewIndex;
				Init();
			}
		}

		static int GetViewNumber()
		{
			// Freed numbers are handed out before new ones, so a closed view's slot and its Guid
			// are reused first.
			int view_number = 0;
			if (unusedViews.Count > 0)
			{
				// Sort and always re-use the smallest unused view number
				unusedViews.Sort();
				view_number = unusedViews[0];
				unusedViews.Remove(view_number);
			}
			else
			{
				// nextView is advanced here, so the returned number is taken even if the caller
				// never builds a window with it.
				if (nextView < MAX_CHILD)
				{
					// Bump the next view number, ready for the next use
					// which has to be immediate if the caller
					// needs to have the number
					view_number = nextView++;
				}
				else
				{
					view_number = -1;
				}
			}

			return view_number;
		}

		void Init()
		{
			// View 0 is shown without a title bar, and every other view shows one.
			if (viewNumber == 0)
			{
				DisplayTitleBar = TriStateBool.False;
			}
			else
			{
				DisplayTitleBar = TriStateBool.True;
			}
			ShowBorder = TriStateBool.False;

			NWRoamerView roamerView = new NWRoamerView();
			roamerView.Document = Autodesk.Pelvotor.Gui.Common.NWDocument.DocumentControl;
			roamerView.DockingParent = this;
			Viewer = roamerView;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{	// Erase this view from the Used Views.
				// The check stops a view number from being listed twice if Dispose runs again,
				// which would otherwise hand the number out twice.
				if (!unusedViews.Contains(viewNumber))
				{
					unusedViews.Add(viewNumber);
				}

				if (roamerView !=null)
				{
					roamerView.Dispose();
				}
 			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets or sets the active split view. If the value isn't a SplitViewer, no action is taken.
		/// </summary>
		public static IViewer ActiveView
		{
			get
			{
				return SplitViewer.f_active_view;
			}

			// A non-SplitViewer value is ignored, so ActiveView never holds anything but a
			// SplitViewer.
			set
			{
				SplitViewer vwr = value as SplitViewer;
				if (vwr != null)
				{
					SplitViewer.f_active_view = vwr;
				}
			}
		}

		/// <summary>
		/// Activates this view and gives it the keyboard focus.
		/// </summary>
		public override void Activate()
		{
			base.Activate();

			if (ActiveView != this)
			{
				ActiveView = this;
			}

			roamerView.Focus();
		}

		/// <summary>
		/// Gets or sets the viewer used by this view.
		/// </summary>
		public NWRoamerView Viewer
		{
			get
			{
				return roamerView;
			}

			// The previous viewer is removed from the container but is not disposed here.
			set
			{
				roamerView = value;
				InnerContainer.Controls.Clear();
				InnerContainer.Controls.Add(roamerView);
				roamerView.Dock = System.Windows.Forms.DockStyle.Fill;
			}
		}

		/// <summary>
		/// Gets a flag to indicate that the active viewer is currently being split into a new window.
		/// </summary>
		public static bool SplittingActiveView
		{
			get { return splittingActiveView; }
		}

		/// <summary>
		/// Split this view - change the current window to a vertical split containing a copy of the current
		/// window.
		/// </summary>
		/// <returns>The new view created as a result of the split</returns>
		public IViewer SplitVertical()
		{
			// The flag stays set while redundant windows are removed and the new window is docked,
			// and callers read it through SplittingActiveView.
			splittingActiveView = true;
			NWForm.RemoveRedundantWindows();

			var newWindow = Create() as SplitViewer;
			if (newWindow == null)
			{
				return null;
			}

			// If we're just a single floating element without any groups or docks, there's a bug
			// with the render window (it doesn't render correctly), so just create a new dock rather
			// than a group
			if (Dock == DockPosition.Floating)
			{
				// A floating window is not grouped; the new window is docked to the right at half
				// this window's width.
				newWindow.Width = this.Width/2;
				NWForm.ApplicationMainWnd.AddDockWindow(newWindow);
				newWindow.Dock = DockPosition.Right;
			}
			else
			{
				// SPLIT_HORIZONTAL places the two views side by side, which matches the vertical
				// split this method names.
				CreateGroup(DockGroupType.HorizontalTile, newWindow);
			}

			splittingActiveView = false;

			return newWindow;
		}

		/// <summary>
		/// Split this view - change the current window to a horizontal split containing a copy of the current
		/// window.
		/// </summary>
		/// <returns>The new view created as a result of the split</returns>
		public IViewer SplitHorizontal()
		{
			splittingActiveView = true;
			NWForm.RemoveRedundantWindows();

			var newWindow = Create() as SplitViewer;
			if (newWindow == null)
			{
				return null;
			}

			// See comment in SplitVertical above for the reason for this extra step
			if (Dock == DockPosition.Floating)
			{
				// The new window is docked to the bottom at half this window's height.
				newWindow.Height = this.Height/2;
				NWForm.ApplicationMainWnd.AddDockWindow(newWindow);
				newWindow.Dock = DockPosition.Bottom;
			}
			else
			{
				// SPLIT_VERTICAL stacks the two views one above the other.
				CreateGroup(DockGroupType.VerticalTile, newWindow);
			}

			splittingActiveView = false;

			return newWindow;
		}

		/// <summary>
		/// Get the screen that this window is currently in.
		/// </summary>
		public Screen CurrentScreen
		{
			get
			{
				// This needs a Parent to map the bounds into screen coordinates.
				return Screen.FromRectangle(Parent.RectangleToScreen(this.Bounds));
			}
		}
		#region Member Variables
		private static int nextView = 0;
		private static List<int> unusedViews = new List<int>();

		/// <summary>
		/// Each view number maps to a fixed Guid, so saved layout data can be matched back to its
		/// view number.
		/// </summary>
		public static System.Guid[] DockingViewIDs = new System.Guid[] {
				new System.Guid("76424A9C-7814-43c9-A574-146F82108F56"),
				new System.Guid("7FEAD261-F026-4980-8924-45FD2BEA89D8"),
				new System.Guid("0D9F001D-0C75-4d64-A7B6-27C29594A3E1"),
				new System.Guid("32E2898D-91AD-4846-A326-8849A25B435F"),
				new System.Guid("685FD58B-BDAA-42a9-884E-0C74F4FD145D"),
				new System.Guid("50214E06-FA62-43de-8B38-C8B3DEDDB635"),
				new System.Guid("4A6D9B5D-81E6-45f4-A929-7E3951D97657"),
				new System.Guid("45DEEE62-400D-42de-986B-A240FC4569A8"),
				new System.Guid("26105FDC-162F-4239-AF7B-D6FE8BD82BFE"),
				new System.Guid("390C1278-19D9-4843-A76C-72A2C29D38F8"),
				new System.Guid("A3455807-875D-4c4a-B40E-571A9908D438"),
				new System.Guid("FC63E1AD-6A3B-4783-A2BF-22A8ECF501E4"),
				new System.Guid("5B9FFAA0-03ED-4387-B8E2-FB9D87714F48"),
				new System.Guid("B519C9F0-E4FB-41e2-93AA-E7E48519851A"),
				new System.Guid("3CE923B0-DCB4-41cf-AFC4-DEE1A733FB84"),
				new System.Guid("7EB8D4CA-9C30-4e4a-ACA3-979F4C2932FC"),
				new System.Guid("32253AB9-9A32-465b-BB6A-61B5ADD35A50"),
				new System.Guid("8BE7DE79-B342-415d-9911-9B8EFF8CE032"),
				new System.Guid("CDEED0FF-1AD1-42f0-957B-7A1EC0A1850D"),
				new System.Guid("D9E8F0BA-CF99-43f8-8190-D0ABA5AB6B5D")
		};

		private static SplitViewer f_active_view = null;
		private static bool splittingActiveView = false;

		/// <summary>
		/// This must not exceed the number of entries in DockingViewIDs.
		/// </summary>
		private const int MAX_CHILD = 20;

		private int viewNumber;
		private NWRoamerView roamerView;

		#endregion
	}
}
