using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateLocation
{
    /// <summary>
    /// Typed request for updateLocation: moves the stored vehicle to a lot, row and slot.
    /// </summary>
    public class UpdateLocationRequest : RangerRequest<UpdateLocationRequestPayload>
    {
        // Convenience property
        public UpdateLocationRequestPayload req { get { return Payload; } }


        public UpdateLocationRequest()
            : base()
        {
            Logger.Trace("[UpdateLocationRequest:UpdateLocationRequest]");
        }
    }
}
