/*
 * Binds RangerResponse to UpdateDescriptionResponsePayload so that updateDescription replies are
 * typed.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateDescription
{
    /// <summary>
    /// Typed response for updateDescription.
    /// </summary>
    public class UpdateDescriptionResponse : RangerResponse<UpdateDescriptionResponsePayload>
    {
        public UpdateDescriptionResponse()
            : base()
        {
            Logger.Trace("[UpdateDescriptionResponse:UpdateDescriptionResponse]");
        }
    }
}
