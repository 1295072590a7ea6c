// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpProgressUserDialogResponse, the user's answer to a
// dialog the engine asks the GUI to show while it works (go on, or cancel).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpProgressUserDialogResponse
    {
        eProgressYes,
        eProgressCancel,
    }
}
