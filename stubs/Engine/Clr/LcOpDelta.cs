// Engine stand-in: PelvoTor.clr.LcOpDelta (no file holds it), a change to a state element that a watcher
// is told of. The watchers' callers pass it on without reading it.
namespace PelvoTor.clr
{
    public class LcOpDelta
    {
    }
}
