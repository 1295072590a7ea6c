// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpStatePart, a part of a document's state whose
// changes a state watcher reports (the global options, the fragments).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpStatePart
    {
        lcOP_STATE_PART_GLOBAL_OPTIONS,
        lcOP_STATE_PART_SHADFRAG
    }
}
