// Host API stand-in: Autodesk.Pelvotor.Api.UserMessageEventArgs, a message posted to the user (shown in
// the message center): its category, who posted it, its text and an id of its kind.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class UserMessageEventArgs : EventArgs
    {
        public UserMessageEventArgs(MessageCenterCategory category, string source, string message, string extendedMessage, string internalId)
        {
            Category = category;
            Source = source;
            Message = message;
            ExtendedMessage = extendedMessage;
            InternalId = internalId;
        }

        public MessageCenterCategory Category { get; }

        public string Source { get; }

        public string Message { get; }

        public string ExtendedMessage { get; }

        /// <summary>The kind of message; repeats of a kind with the same text are one message.</summary>
        public string InternalId { get; }
    }
}
