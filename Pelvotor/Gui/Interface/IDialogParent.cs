namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Marks a window (a dialog or the main window) that can own the dialogs it opens; the dialog
    /// takes it as its parent form.
    /// </summary>
    public interface IDialogParent
    {
    }
}
