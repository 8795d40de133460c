/*
 * Binds the generic response wrapper to the make-and-model payload type; the constructor runs the
 * base constructor, writes a trace line, and adds no members.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels
{
    /// <summary>
    /// Typed response for listVehicleMakesAndModels.
    /// </summary>
    public class ListVehicleMakesAndModelsResponse : RangerResponse<ListVehicleMakesAndModelsResponsePayload>
    {
        public ListVehicleMakesAndModelsResponse()
            : base()
        {
            Logger.Trace("[ListVehicleMakesAndModelsResponse:ListVehicleMakesAndModelsResponse]");
        }
    }
}
