// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpStateProgressEnd, when a state's progress report ends
// by itself (never: the caller ends it), or whether the user may suspend it (auto-recover).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpStateProgressEnd
    {
        LcOpStateProgressEndNever,
        lcOP_CAN_SUSPEND,
    }
}
