/*
 * Binds RangerResponse to SearchResponsePayload so that search replies are typed.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Search
{
    /// <summary>
    /// Typed response for search.
    /// </summary>
    public class SearchResponse : RangerResponse<SearchResponsePayload>
    {
        public SearchResponse()
            : base()
        {
            Logger.Trace("[SearchResponse:SearchResponse]");
        }
    }
}
