// Engine stand-in (PelvoTor.clr.LcOpSecurity, partial): the licence heartbeat the idle monitor suspends
// while the user is idle and resumes when they act. Licensing stays closed: there is no licence here
// to keep alive, so neither is done (false).
namespace PelvoTor.clr
{
    public partial class LcOpSecurity
    {
        public static bool SuspendHeartbeat()
        {
            return false;
        }

        public static bool ResumeHeartbeat()
        {
            return false;
        }
    }
}
