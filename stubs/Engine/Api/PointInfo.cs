// Host API stand-in: Autodesk.Pelvotor.Api.PointInfo, one piece of information the document has about a
// point in the model (a property of the item there): its names and its value, short and long.
namespace Autodesk.Pelvotor.Api
{
    public class PointInfo
    {
        public string DisplayName { get; set; }
        public string InternalName { get; set; }
        public string ShortInfo { get; set; }
        public System.Collections.Generic.IEnumerable<string> LongInfo { get; set; } = new string[0];
    }
}
