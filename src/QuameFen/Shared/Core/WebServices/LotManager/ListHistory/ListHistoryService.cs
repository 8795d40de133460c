using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHistory
{
    /// <summary>
    /// Endpoint for listHistory, sent under the lot manager service address.
    /// </summary>
    public class ListHistoryService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"listHistory";

        public ListHistoryService()
            : base()
        {
            Logger.Trace("[ListHistoryService:ListHistoryService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
