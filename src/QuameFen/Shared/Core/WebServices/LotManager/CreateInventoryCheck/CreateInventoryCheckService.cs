/*
 * Names the createInventoryCheck endpoint. The base constructor sets the lot manager path and this
 * one sets the method, giving lm/lotManagerService.asmx/createInventoryCheck.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CreateInventoryCheck
{
    /// <summary>
    /// Endpoint for createInventoryCheck, sent under the lot manager service address.
    /// </summary>
    public class CreateInventoryCheckService : RangerLotManagerService
    {
        /// <summary>
        /// Appended after SERVICE_URL_SEGMENT to form the request path.
        /// </summary>
        protected const string METHOD_URL_SEGMENT = @"createInventoryCheck";

        /// <summary>
        /// Parameterless, as ServiceInvoker's new() constraint requires.
        /// </summary>
        public CreateInventoryCheckService()
            : base()
        {
            Logger.Trace("[CreateInventoryCheckService:CreateInventoryCheckService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
