using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateLocation
{
    /// <summary>
    /// Endpoint for updateLocation, sent under the lot manager service address.
    /// </summary>
    public class UpdateLocationService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"updateLocation";

        public UpdateLocationService()
            : base()
        {
            Logger.Trace("[UpdateLocationService:UpdateLocationService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
