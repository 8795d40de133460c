/*
 * Declares no members of its own, so a saveConditionSummary reply is read entirely through the
 * inherited RangerResponsePayload fields.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionSummary
{
    public class SaveConditionSummaryResponsePayload : RangerResponsePayload
    {
        public SaveConditionSummaryResponsePayload()
            : base()
        {
            Logger.Trace("[SaveConditionSummaryResponsePayload:SaveConditionSummaryResponsePayload]");
        }
    }
}
