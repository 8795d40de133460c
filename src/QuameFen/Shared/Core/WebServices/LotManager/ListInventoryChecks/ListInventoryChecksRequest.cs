using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListInventoryChecks
{
    /// <summary>
    /// Typed request for listInventoryChecks: the open inventory checks of the company.
    /// </summary>
    public class ListInventoryChecksRequest : RangerRequest<ListInventoryChecksRequestPayload>
    {
        // Convenience property
        public ListInventoryChecksRequestPayload req { get { return Payload; } }


        public ListInventoryChecksRequest()
            : base()
        {
            Logger.Trace("[ListInventoryChecksRequest:ListInventoryChecksRequest]");
        }
    }
}
