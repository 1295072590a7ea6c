// Engine stand-in: clash utilities (Api.Interop LcOclClashUtils): how many results of a test (in its
// groups too) have a status.
using System.Linq;
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOclClashUtils
    {
        public static int CountByStatus(GroupItem group, ClashResultStatus status)
        {
            return group.Children.Sum(c => c is ClashResultGroup g ? CountByStatus(g, status) : (c is IClashResult r && r.Status == status ? 1 : 0));
        }
    }
}
