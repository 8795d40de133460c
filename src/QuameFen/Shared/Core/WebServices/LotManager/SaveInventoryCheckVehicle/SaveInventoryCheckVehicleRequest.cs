using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{
    /// <summary>
    /// Typed request for saveInventoryCheckVehicle: confirms a vehicle in an inventory check at the lot, row and slot it was found (the vehicle moves there).
    /// </summary>
    public class SaveInventoryCheckVehicleRequest : RangerRequest<SaveInventoryCheckVehicleRequestPayload>
    {
        // Convenience property
        public SaveInventoryCheckVehicleRequestPayload req { get { return Payload; } }


        public SaveInventoryCheckVehicleRequest()
            : base()
        {
            Logger.Trace("[SaveInventoryCheckVehicleRequest:SaveInventoryCheckVehicleRequest]");
        }
    }
}
