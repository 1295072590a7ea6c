/*
 * Marks a grid element that can be switched between enabled and disabled.
 */
namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public interface IDisableable
    {
        bool Disabled { get; set; }
    }
}
