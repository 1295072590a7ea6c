// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOwWebServices, the sign-in web service. No service
// stands here and nobody signs in: the current user is the one logged on to this machine.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOwWebServices
    {
        public static Assignee GetCurrentUser()
        {
            return new Assignee(Environment.UserName);
        }
    }
}
