// Host API stand-in (Autodesk.Pelvotor.Api.Application, partial): messages posted to the user. A
// message posted is handed to every listener (the message center) as it comes.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static event EventHandler<UserMessageEventArgs> UserMessagePosted;

        public static void PostUserMessage(UserMessageEventArgs message)
        {
            UserMessagePosted?.Invoke(null, message);
        }
    }
}
