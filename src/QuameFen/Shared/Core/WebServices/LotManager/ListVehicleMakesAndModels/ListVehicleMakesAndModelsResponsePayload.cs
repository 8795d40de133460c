using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels
{
    /// <summary>
    /// Every make and model pair known to the host; null when the reply leaves it out.
    /// </summary>
    public class ListVehicleMakesAndModelsResponsePayload : RangerResponsePayload
    {
        public List<MakeAndModelDataObject> MakesAndModels { get; set; }


        public ListVehicleMakesAndModelsResponsePayload()
            : base()
        {
            Logger.Trace("[ListVehicleMakesAndModelsResponsePayload:ListVehicleMakesAndModelsResponsePayload]");
        }
    }
}
