/*
 * Holds drag-and-drop state shared across saved-items grids. The dragging grid is kept through a
 * WeakReference, so this state does not keep that grid alive. The drop row starts at -1.
 */
using Autodesk.Pelvotor.Gui.Interface;
using System;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
	internal static class GridStatics
	{
		public static eGridRowPart s_drop_row_part;

		public static WeakReference s_dragging_grid = null;

		public static int s_drop_row = -1;

		public static IPopupMenu s_drop_menu = null;

		public static bool s_dropmenu_loaded = false;

		public static bool s_can_move = false;

		public static bool s_can_copy = false;
	}
}
