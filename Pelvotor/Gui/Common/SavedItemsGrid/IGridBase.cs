/*
 * Grid operations offered to its parts: row and cell lookup, repainting, focus and scroll state,
 * and dropping onto a row.
 */
namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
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
