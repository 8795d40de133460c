// Replacement of the lot-service host: the inventory checks it keeps.
using System;
using System.Collections.Generic;

namespace LotManager.Server
{
    /// <summary>
    /// One inventory check: the lots it covers, when it was opened (and closed), and the vehicles
    /// confirmed in it.
    /// </summary>
    public class InventoryCheckData
    {
        public long ID { get; set; }
        public string Description { get; set; } = "";
        public List<long> LotIDs { get; set; } = new List<long>();
        public string CreatedBy { get; set; } = "";
        public DateTime CreatedDate { get; set; }
        public DateTime? ClosedDate { get; set; }
        public List<InventoryCheckVehicleData> Vehicles { get; set; } = new List<InventoryCheckVehicleData>();
        public bool IsOpen { get { return !ClosedDate.HasValue; } }
    }

    /// <summary>
    /// A vehicle confirmed in an inventory check, at the lot, row and slot it was found.
    /// </summary>
    public class InventoryCheckVehicleData
    {
        public long JobID { get; set; }
        public long LotID { get; set; }
        public string LotRow { get; set; } = "";
        public string LotSlot { get; set; } = "";
        public string ConfirmedBy { get; set; } = "";
        public DateTime ConfirmedDate { get; set; }
    }
}
