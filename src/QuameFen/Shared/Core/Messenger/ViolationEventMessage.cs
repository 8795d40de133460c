/*
 * Carries a violation event through the messenger, with a numeric ID that starts at -1, an offline
 * ID that starts empty, and the event at Unknown.
 */
using BririDex.Shared.Core.Messenger;

namespace QuameFen.Shared.Core.Messenger
{
    public class ViolationEventMessage : BaseMessage
    {
        public ViolationEvent ViolationEvent { get; set; }
        public long ViolationID { get; set; }
        public string OfflineID { get; set; }

        public ViolationEventMessage() : base()
        {
            ViolationEvent = ViolationEvent.Unknown;
            ViolationID = -1;
            OfflineID = "";
        }
    }
}
