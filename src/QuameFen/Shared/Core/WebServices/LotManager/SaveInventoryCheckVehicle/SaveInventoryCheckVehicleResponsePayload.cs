/*
 * An empty subclass of RangerResponsePayload that gives saveInventoryCheckVehicle its own payload
 * type for RangerResponse; the constructor only logs a trace.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{
    /// <summary>
    /// Nothing beyond the error information.
    /// </summary>
    public class SaveInventoryCheckVehicleResponsePayload : RangerResponsePayload
    {
        public SaveInventoryCheckVehicleResponsePayload()
            : base()
        {
            Logger.Trace("[SaveInventoryCheckVehicleResponsePayload:SaveInventoryCheckVehicleResponsePayload]");
        }
    }
}
