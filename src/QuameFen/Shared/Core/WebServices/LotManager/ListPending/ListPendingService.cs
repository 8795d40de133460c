using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListPending
{
    /// <summary>
    /// Endpoint for listPending, sent under the lot manager service address.
    /// </summary>
    public class ListPendingService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"listPending";

        public ListPendingService()
            : base()
        {
            Logger.Trace("[ListPendingService:ListPendingService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
