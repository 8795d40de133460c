/*
 * Names one lot service method: the base constructors run first, so RangerLotService has already
 * set the pp/lotService.asmx/ segment when this constructor sets the method segment after it.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot
{
    /// <summary>
    /// Endpoint for listDeviceConfigBySessionAndLot, sent under the lot service address.
    /// </summary>
    public class ListDeviceConfigBySessionAndLotService : RangerLotService
    {
        protected const string METHOD_URL_SEGMENT = @"listDeviceConfigBySessionAndLot";


        public ListDeviceConfigBySessionAndLotService()
            : base()
        {
            Logger.Trace("[ListDeviceConfigBySessionAndLotService:ListDeviceConfigBySessionAndLotService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
