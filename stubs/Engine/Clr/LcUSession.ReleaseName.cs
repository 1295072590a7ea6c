// Engine stand-in: the release name of the engine's session (PelvoTor.clr LcUSession, 036), which 010's
// about box reads; no release is named here: the empty value.
namespace PelvoTor.clr
{
    public partial class LcUSession
    {
        public static string ReleaseNameW()
        {
            return string.Empty;
        }
    }
}
