using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddVehicle
{
    /// <summary>
    /// Endpoint for addVehicle, sent under the lot manager service address.
    /// </summary>
    public class AddVehicleService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"addVehicle";

        public AddVehicleService()
            : base()
        {
            Logger.Trace("[AddVehicleService:AddVehicleService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
