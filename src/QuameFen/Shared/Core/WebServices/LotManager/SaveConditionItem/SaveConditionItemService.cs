/*
 * Binds the saveConditionItem method name to the lot manager base service by storing it as the
 * method URL segment when an instance is built.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionItem
{
    /// <summary>
    /// Endpoint for saveConditionItem, sent under the lot manager service address.
    /// </summary>
    public class SaveConditionItemService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"saveConditionItem";

        public SaveConditionItemService()
            : base()
        {
            Logger.Trace("[SaveConditionItemService:SaveConditionItemService]");

            // This runs after base() returns, so this value replaces anything the base constructor
            // stored.
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
