using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetTowStatus
{
    /// <summary>
    /// Endpoint for getTowStatus, sent under the lot manager service address.
    /// </summary>
    public class GetTowStatusService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"getTowStatus";

        public GetTowStatusService()
            : base()
        {
            Logger.Trace("[GetTowStatusService:GetTowStatusService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
