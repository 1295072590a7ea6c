/*
 * Marks a grid element whose visibility can be read and toggled.
 */
namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public interface IHideable
    {
        bool Hidden { get; set; }
    }
}
