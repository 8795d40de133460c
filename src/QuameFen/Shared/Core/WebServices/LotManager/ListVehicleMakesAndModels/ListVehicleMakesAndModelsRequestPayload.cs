/*
 * Sends only the session id; the make and model list takes no other filter in this payload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels
{
    public class ListVehicleMakesAndModelsRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// Holds 0 until the caller assigns it.
        /// </summary>
        public long SessionID { get; set; }


        public ListVehicleMakesAndModelsRequestPayload()
            : base()
        {
            Logger.Trace("[ListVehicleMakesAndModelsRequestPayload:ListVehicleMakesAndModelsRequestPayload]");
        }
    }
}
