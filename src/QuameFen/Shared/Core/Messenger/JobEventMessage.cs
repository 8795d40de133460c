/*
 * Carries a job event and the storage, master and tow job IDs through the messenger. Each ID
 * starts at -1 and the event at Unknown until the sender sets them.
 */
using BririDex.Shared.Core.Messenger;

namespace QuameFen.Shared.Core.Messenger
{
    public class JobEventMessage : BaseMessage
    {
        public JobEvent JobEvent { get; set; }
        public long StorageJobID { get; set; }
        public long MasterJobID { get; set; }
        public long TowJobID { get; set; }

        public JobEventMessage() : base()
        {
            JobEvent = JobEvent.Unknown;
            StorageJobID = -1;
            MasterJobID = -1;
            TowJobID = -1;
        }
    }
}
