/*
 * Binds the shared response type to SaveFromSessionResponsePayload, so a save-from-session reply
 * is read through that class.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession
{
    public class SaveFromSessionResponse : RangerResponse<SaveFromSessionResponsePayload>
    {
        public SaveFromSessionResponse()
            : base()
        {
            Logger.Trace("[SaveFromSessionResponse:SaveFromSessionResponse]");
        }
    }
}
