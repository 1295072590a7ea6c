// Engine stand-in: PelvoTor.clr.LcOpStateAccess (no file holds it), the access to the state a watcher's
// notification is made under. The watchers' callers pass it on without reading it.
namespace PelvoTor.clr
{
    public class LcOpStateAccess
    {
    }
}
