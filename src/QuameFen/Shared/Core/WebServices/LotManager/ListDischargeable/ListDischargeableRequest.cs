using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListDischargeable
{
    /// <summary>
    /// Typed request for listDischargeable: the stored vehicles that can be discharged.
    /// </summary>
    public class ListDischargeableRequest : RangerRequest<ListDischargeableRequestPayload>
    {
        // Convenience property
        public ListDischargeableRequestPayload req { get { return Payload; } }


        public ListDischargeableRequest()
            : base()
        {
            Logger.Trace("[ListDischargeableRequest:ListDischargeableRequest]");
        }
    }
}
