// Host API stand-in: a View's clipping planes as the BIM 360 views keep them (JSON, stored and read
// back), and taking a viewpoint at once.
namespace Autodesk.Pelvotor.Api
{
    public partial class View
    {
        private string m_clipping_planes = "";

        public string GetClippingPlanes() { return m_clipping_planes; }

        public bool TrySetClippingPlanes(string json)
        {
            try
            {
                Newtonsoft.Json.Linq.JObject.Parse(json);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return false;
            }
            m_clipping_planes = json;
            return true;
        }

        public void CopyViewpointFrom(Viewpoint viewpoint) { CopyViewpointFrom(viewpoint, default(ViewChange)); }
    }
}
