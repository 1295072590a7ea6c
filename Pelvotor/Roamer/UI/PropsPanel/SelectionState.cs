// Written (no file holds it): how much of a list is selected, as the edit buttons' visibility reads it.
namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    public enum SelectionState
    {
        None,
        Some,
        Exact,
    }
}
