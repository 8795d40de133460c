using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloseAllInventoryChecks
{
    /// <summary>
    /// Typed request for closeAllInventoryChecks: closes every open inventory check of the company.
    /// </summary>
    public class CloseAllInventoryChecksRequest : RangerRequest<CloseAllInventoryChecksRequestPayload>
    {
        // Convenience property
        public CloseAllInventoryChecksRequestPayload req { get { return Payload; } }


        public CloseAllInventoryChecksRequest()
            : base()
        {
            Logger.Trace("[CloseAllInventoryChecksRequest:CloseAllInventoryChecksRequest]");
        }
    }
}
