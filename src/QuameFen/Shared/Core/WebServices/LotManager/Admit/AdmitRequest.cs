using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Admit
{
    /// <summary>
    /// Typed request for admit: stores a pending tow job's vehicle in a lot.
    /// </summary>
    public class AdmitRequest : RangerRequest<AdmitRequestPayload>
    {
        // Convenience property
        public AdmitRequestPayload req { get { return Payload; } }


        public AdmitRequest()
            : base()
        {
            Logger.Trace("[AdmitRequest:AdmitRequest]");
        }
    }
}
