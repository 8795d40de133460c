/*
 * Binds the logRangerEvent method name to the event service base. It stores the name as the method
 * URL segment during construction.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    /// <summary>
    /// Endpoint for logRangerEvent, sent under the event service address.
    /// </summary>
    public class LogRangerEventService : RangerEventService
    {
        protected const string METHOD_URL_SEGMENT = @"logRangerEvent";

        public LogRangerEventService()
            : base()
        {
            Logger.Trace("[LogRangerEventService:LogRangerEventService]");

            // Combined with the base segment pp/eventService.asmx/, this gives the method path
            // pp/eventService.asmx/logRangerEvent under Host.
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
