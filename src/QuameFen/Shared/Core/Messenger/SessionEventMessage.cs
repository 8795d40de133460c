/*
 * Carries one session event through the messenger, starting at SessionEvent.Unknown until the
 * sender sets it.
 */
using BririDex.Shared.Core.Messenger;

namespace QuameFen.Shared.Core.Messenger
{
    public class SessionEventMessage : BaseMessage
    {
        public SessionEvent SessionEvent { get; set; }

        public SessionEventMessage()
            : base()
        {
            SessionEvent = SessionEvent.Unknown;
        }
    }
}
