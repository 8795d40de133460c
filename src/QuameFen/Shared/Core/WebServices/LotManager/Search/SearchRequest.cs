using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Search
{
    /// <summary>
    /// Typed request for search: the stored vehicles that match the query (a JobID above 0 picks that one job).
    /// </summary>
    public class SearchRequest : RangerRequest<SearchRequestPayload>
    {
        // Convenience property
        public SearchRequestPayload req { get { return Payload; } }


        public SearchRequest()
            : base()
        {
            Logger.Trace("[SearchRequest:SearchRequest]");
        }
    }
}
