/*
 * Names the closeAllInventoryChecks endpoint. The base class supplies the lot manager path, so the
 * call goes to lm/lotManagerService.asmx/closeAllInventoryChecks under the host.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloseAllInventoryChecks
{
    /// <summary>
    /// Endpoint for closeAllInventoryChecks, sent under the lot manager service address.
    /// </summary>
    public class CloseAllInventoryChecksService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"closeAllInventoryChecks";

        /// <summary>
        /// Kept parameterless, so it meets the new() constraint that ServiceInvoker puts on its
        /// service type.
        /// </summary>
        public CloseAllInventoryChecksService()
            : base()
        {
            Logger.Trace("[CloseAllInventoryChecksService:CloseAllInventoryChecksService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
