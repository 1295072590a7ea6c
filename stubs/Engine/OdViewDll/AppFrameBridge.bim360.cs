// Engine stand-in: the sign-in side of Autodesk.Pelvotor.OdViewDll.AppFrameBridge that the Glue back
// end (015) calls. Sign-in is a plain stand-in: nobody is signed in (no token), a URL is not signed,
// the frame's server is production, and the web service options need no set-up.
namespace Autodesk.Pelvotor.OdViewDll
{
    public enum ServerType
    {
        Production,
        Staging,
    }

    public static partial class AppFrameBridge
    {
        public static string GetToken() { return ""; }

        public static string SignUrl(string url) { return url; }

        public static ServerType GetServerType() { return ServerType.Production; }

        public static void InitWebServicesOptions() { }

        public static void TermWebServicesOptions() { }
    }
}
