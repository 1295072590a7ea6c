/*
 * Implemented by grid cells that can be disabled. CellEntry.Enabled reads and sets its inverse.
 */
namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    public interface IDisableable
    {
        bool Disabled
        {
            get;
            set;
        }
    }
}
