/*
 * Binds RangerResponse to LogRangerEventResponsePayload. The constructor only writes a trace
 * entry.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    /// <summary>
    /// Typed response for logRangerEvent, carrying a LogRangerEventResponsePayload.
    /// </summary>
    public class LogRangerEventResponse : RangerResponse<LogRangerEventResponsePayload>
    {
        public LogRangerEventResponse()
            : base()
        {
            Logger.Trace("[LogRangerEventResponse:LogRangerEventResponse]");
        }
    }
}
