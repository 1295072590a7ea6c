// Engine stand-in: PelvoTor.clr.LcOpSecurity's version and licensing mode. The internal version is the
// program's own (major.minor.build); the licensing mode is a licence check and the stand-in refuses:
// no licence (LcOpSecurityLicensingMode.None), never an entitlement.
namespace PelvoTor.clr
{
    public partial class LcOpSecurity
    {
        public static string GetInternalVersion()
        {
            System.Version v = typeof(LcOpSecurity).Assembly.GetName().Version;
            return v.Major + "." + v.Minor + "." + v.Build;
        }

        public static Autodesk.Pelvotor.Api.Interop.LcOpSecurityLicensingMode GetLicensingMode()
        {
            return Autodesk.Pelvotor.Api.Interop.LcOpSecurityLicensingMode.None;
        }
    }
}
