// Engine stand-in: host API clash sort direction (Api.Clash).
namespace Autodesk.Pelvotor.Api.Clash
{
    public enum ClashSortDirection { Ascending, Descending }
}
