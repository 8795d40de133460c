/*
 * Sets the lot manager base service's method URL segment to listVehicleMakesAndModels, so this
 * class differs from its sibling services only in that string.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels
{
    /// <summary>
    /// Endpoint for listVehicleMakesAndModels, sent under the lot manager service address.
    /// </summary>
    public class ListVehicleMakesAndModelsService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"listVehicleMakesAndModels";

        public ListVehicleMakesAndModelsService()
            : base()
        {
            Logger.Trace("[ListVehicleMakesAndModelsService:ListVehicleMakesAndModelsService]");

            // Assigned after base() so it replaces any segment the base constructor set.
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
