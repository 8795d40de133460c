/*
 * Serves as the base for the LPR service calls: its constructor stores this service's base address
 * in ServiceUrlSegment, and each derived service then sets its own method segment.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.Common
{
    public class RangerLprService : ObreRenervice
    {
        protected const string SERVICE_URL_SEGMENT = @"https://test.lotservice.example/pp/lprservice.asmx/";

        public RangerLprService()
            : base()
        {
            Logger.Trace("[RangerLprService:RangerLprService]");

            ServiceUrlSegment = SERVICE_URL_SEGMENT;
        }
    }
}
