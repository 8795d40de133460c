using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    /// <summary>
    /// Typed request for logRangerEvent; req returns the same Payload object.
    /// </summary>
    public class LogRangerEventRequest : RangerRequest<LogRangerEventRequestPayload>
    {
        // Convenience property
        public LogRangerEventRequestPayload req { get { return Payload; } }


        public LogRangerEventRequest()
            : base()
        {
            Logger.Trace("[LogRangerEventRequest:LogRangerEventRequest]");
        }
    }
}
