// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpSecurityLicensingMode, how the program is licensed.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpSecurityLicensingMode
    {
        None,
        EntitlementLicense,
    }
}
