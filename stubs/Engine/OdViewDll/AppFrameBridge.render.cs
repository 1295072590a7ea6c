// Engine stand-in: Autodesk.Pelvotor.OdViewDll.AppFrameBridge (partial), the application frame's
// sign-in to the maker's online account, as the render-online, gallery and Glue commands ask for it. A
// plain stand-in: there is no sign-in service, so nobody is signed in until a try or test names the
// signed-in account (LoginAccountName); signing in asks nothing and answers whether someone is.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class AppFrameBridge
    {
        public static string LoginAccountName { get; set; }
        public static bool IsLoginValid() { return !string.IsNullOrEmpty(LoginAccountName); }
        public static bool IsLogin() { return IsLoginValid(); }
        public static bool Login() { return IsLoginValid(); }
        public static string GetLoginAccountName() { return LoginAccountName ?? string.Empty; }
    }
}
