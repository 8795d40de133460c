/*
 * Binds the saveInventoryCheckVehicle method name to the lot manager base service. It does this by
 * storing the name as the method URL segment at construction.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{
    /// <summary>
    /// Endpoint for saveInventoryCheckVehicle, sent under the lot manager service address.
    /// </summary>
    public class SaveInventoryCheckVehicleService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"saveInventoryCheckVehicle";

        public SaveInventoryCheckVehicleService()
            : base()
        {
            Logger.Trace("[SaveInventoryCheckVehicleService:SaveInventoryCheckVehicleService]");

            // Set after the base constructor has finished, so this value replaces any segment the
            // base stored.
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
