using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    /// <summary>
    /// Makes the UIDs and view models of one saved-item tree's items (see SavedItemVM and
    /// SavedItemTreeVM with handler type parameters).
    /// </summary>
    public interface ISavedItemVMHandler<DerivedUID, DerivedVM>
    {
        DerivedUID MakeUID(SavedItem item);

        DerivedVM MakeVM(SavedItem item);
    }
}
