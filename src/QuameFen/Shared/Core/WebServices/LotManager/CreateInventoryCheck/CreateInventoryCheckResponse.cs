/*
 * Binds the createInventoryCheck reply: the host's "d" object is read into a
 * CreateInventoryCheckResponsePayload carrying the new check's ID and the shared ErrorInfo.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CreateInventoryCheck
{
    /// <summary>
    /// Typed response for createInventoryCheck.
    /// </summary>
    public class CreateInventoryCheckResponse : RangerResponse<CreateInventoryCheckResponsePayload>
    {
        public CreateInventoryCheckResponse()
            : base()
        {
            Logger.Trace("[CreateInventoryCheckResponse:CreateInventoryCheckResponse]");
        }
    }
}
