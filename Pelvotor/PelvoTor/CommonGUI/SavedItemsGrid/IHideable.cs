/*
 * Cells that can be hidden. CellEntry.Visible sets the inverse and repaints the grid.
 */
namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    public interface IHideable
    {
        bool Hidden
        {
            get;
            set;
        }
    }
}
