using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Discharge
{
    /// <summary>
    /// Endpoint for discharge, sent under the lot manager service address.
    /// </summary>
    public class DischargeService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"discharge";

        public DischargeService()
            : base()
        {
            Logger.Trace("[DischargeService:DischargeService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
