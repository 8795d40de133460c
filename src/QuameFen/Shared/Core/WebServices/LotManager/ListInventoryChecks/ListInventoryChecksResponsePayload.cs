/*
 * Carries inventory check search results as one list added to the shared response payload fields.
 */
using System.Collections.Generic;
using QuameFen.Shared.Core.Models.LotManager.InventoryCheck;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListInventoryChecks
{
    /// <summary>
    /// The open inventory checks, oldest first.
    /// </summary>
    public class ListInventoryChecksResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// SearchResult resolves through the InventoryCheck models namespace imported above; the
        /// list starts null.
        /// </summary>
        public List<SearchResult> Checks { get; set; }


        public ListInventoryChecksResponsePayload()
            : base()
        {
            Logger.Trace("[ListInventoryChecksResponsePayload:ListInventoryChecksResponsePayload]");
        }
    }
}
