// Engine stand-in: host API ClashResultSortMode (Api.Clash), values as the callers name them.
namespace Autodesk.Pelvotor.Api.Clash
{
    public enum ClashResultSortMode { None, Name, Status, Distance, AssignedTo, Found, Approved, ApprovedBy, Priority, Level, GridIntersection }
}
