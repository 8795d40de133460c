using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHolds
{
    /// <summary>
    /// Endpoint for listHolds, sent under the lot manager service address.
    /// </summary>
    public class ListHoldsService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"listHolds";

        public ListHoldsService()
            : base()
        {
            Logger.Trace("[ListHoldsService:ListHoldsService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
