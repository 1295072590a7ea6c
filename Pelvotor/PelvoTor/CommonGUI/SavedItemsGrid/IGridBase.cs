/*
 * Grid operations used by the row and cell handles and by drag-drop: row and cell lookup, repaint,
 * first visible element, focus, and dropping onto a target row.
 */
namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    public interface IGridBase
    {
        Entry EntryAt(int row);
        IGridElement GetCellValue(int row, int column);
        void Invalidate();
        int FirstVisibleElement { get; }
        bool Focused { get; }
        void DoDragDrop(int targetRow, bool copy, eGridRowPart barsection);
    }
}
