/*
 * Binds the closeAllInventoryChecks reply: the host's "d" object is read into a
 * CloseAllInventoryChecksResponsePayload with the closed count and the shared ErrorInfo status.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloseAllInventoryChecks
{
    /// <summary>
    /// Typed response for closeAllInventoryChecks.
    /// </summary>
    public class CloseAllInventoryChecksResponse : RangerResponse<CloseAllInventoryChecksResponsePayload>
    {
        public CloseAllInventoryChecksResponse()
            : base()
        {
            Logger.Trace("[CloseAllInventoryChecksResponse:CloseAllInventoryChecksResponse]");
        }
    }
}
