/*
 * Hosts one numbered dockable viewer, with at most twenty in existence at once, and each number
 * tied to a fixed panel id in DockingViewIDs. Create draws numbers from a static pool, preferring
 * the lowest number freed by Dispose, then the next unused one, and returns null when none remain.
 * Each instance holds one NWViewer that fills the window, and the split methods create another
 * viewer at half this one's size. The last activated viewer and a help id are kept in static
 * fields shared by every instance.
 */
using System;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api;
using ApiApp = Autodesk.Pelvotor.Api.Application;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;

namespace Autodesk.Pelvotor.Gui.Common
{
	[System.CLSCompliant (false)]
	public class SplitViewer : NWDockWindow
	{
		/// <summary>
		/// Returns null instead of throwing when all twenty numbers are taken, and the split
		/// methods pass that null on to their callers.
		/// </summary>
		public static SplitViewer Create ()
		{
			int view_number = GetViewNumber ();

			if (view_number >= 0)
			{
				// The view number indexes DockingViewIDs directly, so MAX_CHILD must not exceed
				// the array's twenty entries.
				System.Guid panel_id = DockingViewIDs[view_number];

				// View 3, for example, gets the resource text followed by 3.
				string title = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe ("RoamerGUI_SplitView_TitleText")
				             + view_number.ToString ();

				return new SplitViewer (title, view_number, panel_id);
			}

			return null;
		}

		private SplitViewer (string text, int num, System.Guid panelId) : base (text, panelId)
		{
			WindowTypeId = "SplitViewer";

			viewNumber = num;

			Init ();

			// All but the first viewer can toggle their title bar display
			if (viewNumber != 0)
			{
				CanToggleTitleBarDisplay = true;
			}

			// default not docked
			IsDynamic = true;
		}

		// return the number (>= 0) of a view or -1 indicating no views remain
		private static int GetViewNumber ()
		{
			int num = 0;

			if (unusedViews.Count > 0)
			{
				// Sorting makes the lowest freed number win: with 4 and 1 freed, 1 is reused
				// first, then 4, before nextView advances.
				unusedViews.Sort ();

				num = (int)unusedViews[ 0 ];

				unusedViews.Remove (num);
			}
			else if (nextView < MAX_CHILD)
			{
				// Once 0 through 19 have been handed out, nextView sits at 20 and the final branch
				// returns -1.
				num = nextView++;
			}
			else
			{
				num = -1;
			}

			return num;
		}

        private void Init ()
		{
			// Make the first viewer always show. Must be set BEFORE child is added.
			if (viewNumber == 0)
			{
				AlwaysShow = true;
			}

			NWViewer viewer = new NWViewer ();

			viewer.DocumentControl = NWDocument.DocumentControl;
			viewer.DockingParent = this;

			Viewer = viewer;
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				// Freeing the number lets a later Create reuse it together with its panel id; the
				// Contains check stops a repeated Dispose from adding it twice.
				if (!unusedViews.Contains (viewNumber))
				{
					unusedViews.Add (viewNumber);
				}

				if (roamerView != null)
				{
					roamerView.Dispose ();
				}
			}

			base.Dispose (disposing);
		}

		public static SplitViewer ActiveView
		{
			set
			{
				// Null assignments are ignored, so ActiveView keeps the last non-null viewer.
				if (value != null)
				{
					f_active_view = value;
				}
			}
			get
			{
				return f_active_view;
			}
		}

		public override void Activate ()
		{
			base.Activate ();

			if (ActiveView != this)
			{
				ActiveView = this;
			}

			// Init sets Viewer during construction, so focus passes to the hosted viewer.
			Viewer.Focus ();
		}

		public NWViewer Viewer
		{
			get
			{
				return roamerView;
			}
			set
			{
				roamerView = value;
				// Clearing keeps exactly one child; the old viewer is removed from the window but
				// is not disposed here.
				Controls.Clear ();

				Controls.Add (roamerView);
				roamerView.Dock = System.Windows.Forms.DockStyle.Fill;
			}
		}

		public bool CanSplit ()
		{
			// Width must exceed twice the minimum so that both halves stay above the minimum dock
			// size.
			return ((Width > 2 * NWDockWindow.MinDockSize));
		}

		public SplitViewer SplitVertical ()
		{
			SplitViewer res = Create ();

			if (res == null)
			{
				return null;
			}

			// Only the new viewer is sized, at half this width and full height, and docked right;
			// this window is not resized here, and the horizontal split mirrors this at the
			// bottom.
			res.Width = Width / 2;
			res.Height = Height;

			res.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Right;

			return res;
		}

		public SplitViewer SplitHorizontal ()
		{
			SplitViewer res = Create ();

			if (res == null)
			{
				return null;
			}

			res.Width = Width;
			res.Height = Height / 2;

			res.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Bottom;

			return res;
		}

		public Screen CurrentScreen
		{
			get
			{
				// Bounds are in parent coordinates, so this needs a non-null Parent.
				return Screen.FromRectangle (Parent.RectangleToScreen (this.Bounds));
			}
		}

		public void ShowHelp ()
		{
			Viewer.ShowHelp();
		}

		public static string HelpId
		{
			set
			{
				// The help id is static, so setting it changes it for every viewer.
				DefaultHelpId = value;
			}
			get
			{
				return DefaultHelpId;
            }
        }

        public static System.Collections.Generic.IList<SplitViewer> CreateDefaultSplitViews()
        {
          System.Collections.Generic.List<SplitViewer> splitViewers = new System.Collections.Generic.List<SplitViewer>();

          // Creates viewers until Create returns null, so the list takes every free number, which
          // gives twenty viewers when none were created before.
          for (SplitViewer viewer = Create(); viewer != null; viewer = Create())
          {
            splitViewers.Add(viewer);
          }

          return splitViewers;
        }

        internal static string DefaultHelpId
        {
            get { return s_viewer_help_id; }
            set { s_viewer_help_id = value; }
        }

		private static int nextView = 0;
		/// <summary>
		/// Freed view numbers awaiting reuse, shared across all instances; Dispose keeps the list
		/// free of duplicates.
		/// </summary>
		private static System.Collections.Generic.List<int> unusedViews = new System.Collections.Generic.List<int> ();
		private static string s_viewer_help_id = String.Empty;
		private static SplitViewer f_active_view = null;

		private int viewNumber;
		private NWViewer roamerView;
		private const int MAX_CHILD = 20;

		/// <summary>
		/// A reused view number gets back the same panel id it had before.
		/// </summary>
		public static System.Guid[] DockingViewIDs = new System.Guid[]
		                                             {
                                                         new System.Guid (0x76424a9c,0x7814,0x43c9,0xa5,0x74,0x14,0x6f,0x82,0x10,0x8f,0x56),
                                                         new System.Guid (0x7fead261,0xf026,0x4980,0x89,0x24,0x45,0xfd,0x2b,0xea,0x89,0xd8),
                                                         new System.Guid (0xd9f001d,0xc75,0x4d64,0xa7,0xb6,0x27,0xc2,0x95,0x94,0xa3,0xe1),
                                                         new System.Guid (0x32e2898d,0x91ad,0x4846,0xa3,0x26,0x88,0x49,0xa2,0x5b,0x43,0x5f),
                                                         new System.Guid (0x685fd58b,0xbdaa,0x42a9,0x88,0x4e,0xc,0x74,0xf4,0xfd,0x14,0x5d),
                                                         new System.Guid (0x50214e06,0xfa62,0x43de,0x8b,0x38,0xc8,0xb3,0xde,0xdd,0xb6,0x35),
                                                         new System.Guid (0x4a6d9b5d,0x81e6,0x45f4,0xa9,0x29,0x7e,0x39,0x51,0xd9,0x76,0x57),
                                                         new System.Guid (0x45deee62,0x400d,0x42de,0x98,0x6b,0xa2,0x40,0xfc,0x45,0x69,0xa8),
                                                         new System.Guid (0x26105fdc,0x162f,0x4239,0xaf,0x7b,0xd6,0xfe,0x8b,0xd8,0x2b,0xfe),
                                                         new System.Guid (0x390c1278,0x19d9,0x4843,0xa7,0x6c,0x72,0xa2,0xc2,0x9d,0x38,0xf8),
                                                         new System.Guid (0xa3455807,0x875d,0x4c4a,0xb4,0xe,0x57,0x1a,0x99,0x8,0xd4,0x38),
                                                         new System.Guid (0xfc63e1ad,0x6a3b,0x4783,0xa2,0xbf,0x22,0xa8,0xec,0xf5,0x1,0xe4),
                                                         new System.Guid (0x5b9ffaa0,0x3ed,0x4387,0xb8,0xe2,0xfb,0x9d,0x87,0x71,0x4f,0x48),
                                                         new System.Guid (0xb519c9f0,0xe4fb,0x41e2,0x93,0xaa,0xe7,0xe4,0x85,0x19,0x85,0x1a),
                                                         new System.Guid (0x3ce923b0,0xdcb4,0x41cf,0xaf,0xc4,0xde,0xe1,0xa7,0x33,0xfb,0x84),
                                                         new System.Guid (0x7eb8d4ca,0x9c30,0x4e4a,0xac,0xa3,0x97,0x9f,0x4c,0x29,0x32,0xfc),
                                                         new System.Guid (0x32253ab9,0x9a32,0x465b,0xbb,0x6a,0x61,0xb5,0xad,0xd3,0x5a,0x50),
                                                         new System.Guid (0x8be7de79,0xb342,0x415d,0x99,0x11,0x9b,0x8e,0xff,0x8c,0xe0,0x32),
                                                         new System.Guid (0xcdeed0ff,0x1ad1,0x42f0,0x95,0x7b,0x7a,0x1e,0xc0,0xa1,0x85,0xd),
                                                         new System.Guid (0xd9e8f0ba,0xcf99,0x43f8,0x81,0x90,0xd0,0xab,0xa5,0xab,0x6b,0x5d)
                                                     };
	}
}
