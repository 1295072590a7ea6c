// Engine stand-in: Autodesk.Pelvotor.Api.ApplicationParts.ApplicationImpl, the host's hooks that
// plug-ins hand their implementations to.
namespace Autodesk.Pelvotor.Api.ApplicationParts
{
    public static class ApplicationImpl
    {
        public static void SetBIM360(Bim360.IApplicationBim360 bim360)
        {
            Application.Bim360 = bim360;
        }
    }
}
