/*
 * Adds no fields, so an updateLocation reply is read only through the inherited response payload
 * members.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateLocation
{
    public class UpdateLocationResponsePayload : RangerResponsePayload
    {
        public UpdateLocationResponsePayload()
            : base()
        {
            Logger.Trace("[UpdateLocationResponsePayload:UpdateLocationResponsePayload]");
        }
    }
}
