// Engine stand-in: whether this is a beta build (PelvoTor.clr.LcOpSecurity, partial). The stand-in
// engine is no beta build.
namespace PelvoTor.clr
{
    public partial class LcOpSecurity
    {
        public static bool IsBeta()
        {
            return false;
        }
    }
}
