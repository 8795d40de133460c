using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common
{
    /// <summary>
    /// Base for event service endpoints; subclasses add only their method segment after this one.
    /// </summary>
    public class RangerEventService : ObreRenervice
    {
        /// <summary>
        /// Relative to ObreRenervice.Host, e.g. pp/eventService.asmx/logRangerEvent.
        /// </summary>
        protected const string SERVICE_URL_SEGMENT = @"pp/eventService.asmx/";

        public RangerEventService()
            : base()
        {
            Logger.Trace("[RangerEventService:RangerEventService]");

            ServiceUrlSegment = SERVICE_URL_SEGMENT;
        }
    }
}
