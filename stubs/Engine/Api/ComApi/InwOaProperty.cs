// Engine stand-in: Autodesk.Pelvotor.Api.Interop.ComApi.InwOaProperty, one property (internal name,
// name shown, value) of a COM API property vector.
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    public class InwOaProperty
    {
        public string name { get; set; }
        public string UserName { get; set; }
        public object value { get; set; }
    }
}
