/*
 * Names the listConditionItems endpoint by giving the lot manager base service its method URL
 * segment.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListConditionItems
{
    /// <summary>
    /// Endpoint for listConditionItems, sent under the lot manager service address.
    /// </summary>
    public class ListConditionItemsService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"listConditionItems";

        public ListConditionItemsService()
            : base()
        {
            Logger.Trace("[ListConditionItemsService:ListConditionItemsService]");

            // Assigned after base() returns, so this value replaces any segment the base
            // constructor may have set.
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
