/*
 * Binds the addVehicle reply: the host's "d" object is read into an AddVehicleResponsePayload
 * carrying the new JobID and the shared ErrorInfo.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddVehicle
{
    /// <summary>
    /// Typed response for addVehicle.
    /// </summary>
    public class AddVehicleResponse : RangerResponse<AddVehicleResponsePayload>
    {
        public AddVehicleResponse()
            : base()
        {
            Logger.Trace("[AddVehicleResponse:AddVehicleResponse]");
        }
    }
}
