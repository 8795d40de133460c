/*
 * Typed reply for saveInventoryCheckVehicle that binds RangerResponse to
 * SaveInventoryCheckVehicleResponsePayload. Its constructor does nothing beyond a trace entry.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{
    /// <summary>
    /// Typed response for saveInventoryCheckVehicle.
    /// </summary>
    public class SaveInventoryCheckVehicleResponse : RangerResponse<SaveInventoryCheckVehicleResponsePayload>
    {
        public SaveInventoryCheckVehicleResponse()
            : base()
        {
            Logger.Trace("[SaveInventoryCheckVehicleResponse:SaveInventoryCheckVehicleResponse]");
        }
    }
}
