using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    /// <summary>
    /// Adds no fields; the outcome is read from the shared payload base only.
    /// </summary>
    public class LogRangerEventResponsePayload : RangerResponsePayload
    {
        public LogRangerEventResponsePayload()
            : base()
        {
            Logger.Trace("[LogRangerEventResponsePayload:LogRangerEventResponsePayload]");
        }
    }
}
