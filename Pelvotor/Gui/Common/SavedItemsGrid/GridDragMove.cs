// Grid's DragMove, which m_grid_MouseMove calls while a mouse button is held and no file holds:
// a pending drag becomes a real drag once the pointer has moved more than MOUSE_DRAG_THRESHOLD
// pixels from where the button went down; while dragging, the row and row part under the pointer
// are the drop target, and the scroll timer runs to scroll the grid near its edges.
using System;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public partial class Grid<SavedType>
    {
        private void DragMove(System.Drawing.Point location)
        {
            if (IsPendingDrag()
                && (Math.Abs(location.X - m_dragstart.X) > MOUSE_DRAG_THRESHOLD || Math.Abs(location.Y - m_dragstart.Y) > MOUSE_DRAG_THRESHOLD))
            {
                m_is_dragging = true;
                m_grid.Capture = true;
                GridStatics.s_dragging_grid = new WeakReference(this);
                m_scroll_timer.Start();
            }
            if (IsDragging())
            {
                GridStatics.s_drop_row = GetRowAt(location);
                GridStatics.s_drop_row_part = GetRowPart(location.Y);
                m_grid.Invalidate();
            }
        }
    }
}
