/*
 * A grid cell holding an untyped value, which CellEntry.Value reads and writes.
 */
using PelvoTor.clr;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    public interface IGridElement
    {
        object Value
        {
            get;
            set;
        }
  
    }
}
