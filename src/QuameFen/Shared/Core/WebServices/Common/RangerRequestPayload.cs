using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.Common
{
    /// <summary>
    /// Base of every request payload. It adds no fields, so the JSON sent holds only the fields of
    /// the endpoint's own payload.
    /// </summary>
    public class RangerRequestPayload
    {
        public RangerRequestPayload()
        {
            Logger.Trace("[RangerRequestPayload:RangerRequestPayload]");
        }
    }
}
