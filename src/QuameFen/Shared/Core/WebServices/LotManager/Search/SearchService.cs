using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Search
{
    /// <summary>
    /// Endpoint for search, sent under the lot manager service address.
    /// </summary>
    public class SearchService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"search";

        public SearchService()
            : base()
        {
            Logger.Trace("[SearchService:SearchService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
