// Engine stand-in: host API ClashTestSortMode (Api.Clash), values as the callers name them.
namespace Autodesk.Pelvotor.Api.Clash
{
    public enum ClashTestSortMode { None, Name, Status, LastRun }
}
