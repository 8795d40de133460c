/*
 * Reply payload of addVehicle. ServiceInvoker stores it in the result even when ErrorInfo reports
 * a failure.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddVehicle
{
    /// <summary>
    /// The job created for the vehicle.
    /// </summary>
    public class AddVehicleResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// If the reply omits it, it keeps its default of 0.
        /// </summary>
        public long JobID { get; set; }


        public AddVehicleResponsePayload()
            : base()
        {
            Logger.Trace("[AddVehicleResponsePayload:AddVehicleResponsePayload]");
        }
    }
}
