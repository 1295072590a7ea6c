/*
 * Drag-and-drop state shared by every grid. It holds the grid being dragged (weakly), the drop row
 * and row part, a drop menu, and whether move or copy is allowed.
 */
using System;
using PelvoTor.Gui.Interface;

namespace PelvoTor.CommonGUI.SavedItemsGrid 
{
    static internal class GridStatics
    {
        static public eGridRowPart s_drop_row_part;
        static public WeakReference s_dragging_grid = null;
        static public int s_drop_row = -1;
        static public IMenu s_drop_menu = null;
        static public bool s_dropmenu_loaded = false;
        static public bool s_can_move = false;
        static public bool s_can_copy = false;
    }
}
