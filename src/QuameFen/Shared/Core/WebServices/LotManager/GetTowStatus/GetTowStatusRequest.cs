using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetTowStatus
{
    /// <summary>
    /// Typed request for getTowStatus: the dropped and cleared times of one tow job.
    /// </summary>
    public class GetTowStatusRequest : RangerRequest<GetTowStatusRequestPayload>
    {
        // Convenience property
        public GetTowStatusRequestPayload req { get { return Payload; } }


        public GetTowStatusRequest()
            : base()
        {
            Logger.Trace("[GetTowStatusRequest:GetTowStatusRequest]");
        }
    }
}
