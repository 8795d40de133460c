using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels
{
    /// <summary>
    /// Typed request for listVehicleMakesAndModels; req returns the same Payload object.
    /// </summary>
    public class ListVehicleMakesAndModelsRequest : RangerRequest<ListVehicleMakesAndModelsRequestPayload>
    {
        // Convenience property
        public ListVehicleMakesAndModelsRequestPayload req { get { return Payload; } }


        public ListVehicleMakesAndModelsRequest()
            : base()
        {
            Logger.Trace("[ListVehicleMakesAndModelsRequest:ListVehicleMakesAndModelsRequest]");
        }
    }
}
