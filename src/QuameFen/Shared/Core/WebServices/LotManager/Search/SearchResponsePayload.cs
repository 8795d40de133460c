/*
 * Reply payload for search that adds one list of StorageJobSummary entries to the inherited
 * response fields.
 */
using System.Collections.Generic;
using QuameFen.Shared.Core.Models.Types;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Search
{
    /// <summary>
    /// The stored vehicles that match the query.
    /// </summary>
    public class SearchResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// This list is not created in the constructor, so it stays null until something assigns
        /// it.
        /// </summary>
        public List<StorageJobSummary> Jobs { get; set; }


        public SearchResponsePayload()
            : base()
        {
            Logger.Trace("[SearchResponsePayload:SearchResponsePayload]");
        }
    }
}
