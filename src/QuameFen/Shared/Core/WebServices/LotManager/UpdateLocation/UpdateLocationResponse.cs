/*
 * Binds RangerResponse to UpdateLocationResponsePayload so that updateLocation replies are typed.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateLocation
{
    /// <summary>
    /// Typed response for updateLocation.
    /// </summary>
    public class UpdateLocationResponse : RangerResponse<UpdateLocationResponsePayload>
    {
        public UpdateLocationResponse()
            : base()
        {
            Logger.Trace("[UpdateLocationResponse:UpdateLocationResponse]");
        }
    }
}
