/*
 * Adds right-click handling and a drag check whose ref flags let the implementer set whether the
 * drop moves or copies.
 */
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public interface IUpdateGridEx<SavedType> : IUpdateGrid<SavedType> where SavedType : Autodesk.Pelvotor.Api.SavedItem
    {
        void RightClick(SavedType item);
        bool CanDrag(SavedType from, SavedType target, ref bool asMove, ref bool asCopy);
    }
}
