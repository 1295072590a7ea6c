// Engine stand-in: the session's product names the home screen shows and keeps its web cache under:
// the short title (the session's title) and the product line (the host's product name).
namespace PelvoTor.clr
{
    public partial class LcUSession
    {
        public static string ShortApplicationTitle()
        {
            return TitleW();
        }

        public static string ProductLineW()
        {
            return Autodesk.Pelvotor.Api.Application.Version.RuntimeProductName;
        }
    }
}
