using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddVehicle
{
    /// <summary>
    /// Typed request for addVehicle: stores a vehicle that came without a tow job.
    /// </summary>
    public class AddVehicleRequest : RangerRequest<AddVehicleRequestPayload>
    {
        // Convenience property
        public AddVehicleRequestPayload req { get { return Payload; } }


        public AddVehicleRequest()
            : base()
        {
            Logger.Trace("[AddVehicleRequest:AddVehicleRequest]");
        }
    }
}
