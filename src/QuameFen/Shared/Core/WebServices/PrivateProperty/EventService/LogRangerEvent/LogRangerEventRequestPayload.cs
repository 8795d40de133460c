/*
 * Request body for logRangerEvent. It pairs one event log entry (code, summary, detail) with one
 * system info object (company ID).
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    public class LogRangerEventRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// Both objects are created here, so callers fill their fields directly.
        /// </summary>
        public EventLogDataObject EventLog { get; set; }
        /// <summary>
        /// Both setters are public, so a caller can replace either object, or set it to null, after
        /// construction.
        /// </summary>
        public SystemInfoDataObject SystemInfo { get; set; }


        public LogRangerEventRequestPayload()
            : base()
        {
            Logger.Trace("[LogRangerEventRequestPayload:LogRangerEventRequestPayload]");

            // Both objects are built before the caller gets the payload, so writing something like
            // EventLog.Code right away does not need a null check.
            EventLog = new EventLogDataObject();
            SystemInfo = new SystemInfoDataObject();
        }
    }
}
