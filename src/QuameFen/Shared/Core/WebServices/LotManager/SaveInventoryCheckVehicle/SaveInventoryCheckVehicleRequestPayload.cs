/*
 * Fields for saveInventoryCheckVehicle: the session, the inventory check and job being confirmed,
 * and the lot ID with the row and slot where the vehicle was found, given as strings.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{
    public class SaveInventoryCheckVehicleRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long InventoryCheckID { get; set; }
        public long JobID { get; set; }
        public long LotID { get; set; }
        public string LotRow { get; set; }
        public string LotSlot { get; set; }


        public SaveInventoryCheckVehicleRequestPayload()
            : base()
        {
            Logger.Trace("[SaveInventoryCheckVehicleRequestPayload:SaveInventoryCheckVehicleRequestPayload]");
        }
    }
}
