/*
 * Declares no fields, so an updateDescription reply is read only through the inherited
 * RangerResponsePayload members.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateDescription
{
    public class UpdateDescriptionResponsePayload : RangerResponsePayload
    {
        public UpdateDescriptionResponsePayload()
            : base()
        {
            Logger.Trace("[UpdateDescriptionResponsePayload:UpdateDescriptionResponsePayload]");
        }
    }
}
