using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateDescription
{
    /// <summary>
    /// Typed request for updateDescription: changes the stored vehicle's description.
    /// </summary>
    public class UpdateDescriptionRequest : RangerRequest<UpdateDescriptionRequestPayload>
    {
        // Convenience property
        public UpdateDescriptionRequestPayload req { get { return Payload; } }


        public UpdateDescriptionRequest()
            : base()
        {
            Logger.Trace("[UpdateDescriptionRequest:UpdateDescriptionRequest]");
        }
    }
}
