// Host API stand-in: Autodesk.Pelvotor.Api.SearchLocations, which items below the search's selection a
// search looks at.
namespace Autodesk.Pelvotor.Api
{
    public enum SearchLocations
    {
        Self,
        Descendants,
        DescendantsAndSelf,
    }
}
