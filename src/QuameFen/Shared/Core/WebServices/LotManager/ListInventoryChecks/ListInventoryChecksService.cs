/*
 * Configures the lot manager base service to call listInventoryChecks by setting the method URL
 * segment.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListInventoryChecks
{
    /// <summary>
    /// Endpoint for listInventoryChecks, sent under the lot manager service address.
    /// </summary>
    public class ListInventoryChecksService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"listInventoryChecks";

        public ListInventoryChecksService()
            : base()
        {
            Logger.Trace("[ListInventoryChecksService:ListInventoryChecksService]");

            // Runs after the base constructor, so this segment overrides any value set there;
            // changing the constant changes the called method.
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
