// Engine stand-in: Autodesk.Pelvotor.Api.Application.Bim360, the BIM 360 back end the host was handed
// (ApplicationImpl.SetBIM360; null until the Glue REST plug-in sets it).
namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static Bim360.IApplicationBim360 Bim360 { get; internal set; }
    }
}
