/*
 * Carries a cloud storage event through the messenger, optionally with an upload summary. A new
 * message starts at CloudStorageEvent.Unknown with no summary, so receivers must check Summary for
 * null.
 */
using System;
using BririDex.Shared.Core.Messenger;
using BririDex.Shared.Core.Utilities;

namespace QuameFen.Shared.Core.Messenger
{
    public class CloudStorageEventMessage : BaseMessage
    {
        public CloudStorageEvent CloudStorageEvent { get; set; }
        public UploadSummary Summary { get; set; }

        public CloudStorageEventMessage()
            : base()
        {
            CloudStorageEvent = CloudStorageEvent.Unknown;
            Summary = null;
        }

        /// <summary>
        /// Holds upload counts and a message. Its DateTime is stamped with local DateTime.Now when
        /// the object is built, not when it is sent.
        /// </summary>
        public class UploadSummary
        {
            public DateTime DateTime { get; set; }
            public int SuccessCount { get; set; }
            public int PendingCount { get; set; }
            public string Message { get; set; }

            public UploadSummary()
            {
                DateTime = DateTime.Now;
                SuccessCount = 0;
                PendingCount = 0;
                Message = "";
            }

            public override string ToString()
            {
                // Lists the summary's properties through StringUtilities.GetProperties.
                return StringUtilities.GetProperties(this);
            }
        }
    }
}
