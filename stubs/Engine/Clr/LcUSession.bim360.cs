// Engine stand-in: session values of PelvoTor.clr.LcUSession that the Glue back end (015) reads: the
// company and product-line names the program's folders and registry key are named by (as
// LcURegistry's key "Software\Pelvotor\Roamer").
namespace PelvoTor.clr
{
    public partial class LcUSession
    {
        public static string RegistryCompanyW() { return "Pelvotor"; }

        public static string ProductLineW() { return "Roamer"; }
    }
}
