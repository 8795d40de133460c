using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CreateInventoryCheck
{
    /// <summary>
    /// Typed request for createInventoryCheck: opens an inventory check of the given lots.
    /// </summary>
    public class CreateInventoryCheckRequest : RangerRequest<CreateInventoryCheckRequestPayload>
    {
        // Convenience property
        public CreateInventoryCheckRequestPayload req { get { return Payload; } }


        public CreateInventoryCheckRequest()
            : base()
        {
            Logger.Trace("[CreateInventoryCheckRequest:CreateInventoryCheckRequest]");
        }
    }
}
