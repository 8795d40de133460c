using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Discharge
{
    /// <summary>
    /// Typed request for discharge: takes a stored vehicle out of its lot with a comment.
    /// </summary>
    public class DischargeRequest : RangerRequest<DischargeRequestPayload>
    {
        // Convenience property
        public DischargeRequestPayload req { get { return Payload; } }


        public DischargeRequest()
            : base()
        {
            Logger.Trace("[DischargeRequest:DischargeRequest]");
        }
    }
}
