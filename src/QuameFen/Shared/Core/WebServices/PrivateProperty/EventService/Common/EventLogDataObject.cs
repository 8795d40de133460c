using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common
{
    /// <summary>
    /// One event log entry sent to the host: an event code (e.g. "PH-BL-05000"), a summary and
    /// the detail text.
    /// </summary>
    public class EventLogDataObject : BaseJsonObject
    {
        public string Code { get; set; }
        public string Summary { get; set; }
        public string Detail { get; set; }


        public EventLogDataObject()
            : base()
        {
            Logger.Trace("[EventLogDataObject:EventLogDataObject]");
        }
    }
}
