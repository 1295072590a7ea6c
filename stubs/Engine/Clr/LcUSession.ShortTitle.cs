// Engine stand-in: the session's short title the home screen shows (the session's title).
namespace PelvoTor.clr
{
    public partial class LcUSession
    {
        public static string ShortApplicationTitle()
        {
            return TitleW();
        }
    }
}
