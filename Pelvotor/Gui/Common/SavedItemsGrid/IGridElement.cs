/*
 * A single grid cell whose content is held as an untyped object value.
 */
namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public interface IGridElement  
    {
        object Value { get; set; }
    }
}
