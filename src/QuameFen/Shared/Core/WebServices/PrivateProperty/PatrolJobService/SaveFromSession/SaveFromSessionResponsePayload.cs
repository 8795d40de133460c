/*
 * A save-from-session reply adds no members of its own, so all it carries comes from
 * RangerResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession
{
    public class SaveFromSessionResponsePayload : RangerResponsePayload
    {
        public SaveFromSessionResponsePayload()
            : base()
        {
            Logger.Trace("[SaveFromSessionResponsePayload:SaveFromSessionResponsePayload]");
        }
    }
}
