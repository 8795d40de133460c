/*
 * Ties saveConditionSummary replies to their own payload type through the generic RangerResponse
 * base. Construction only writes a trace entry.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionSummary
{
    /// <summary>
    /// Typed response for saveConditionSummary.
    /// </summary>
    public class SaveConditionSummaryResponse : RangerResponse<SaveConditionSummaryResponsePayload>
    {
        public SaveConditionSummaryResponse()
            : base()
        {
            Logger.Trace("[SaveConditionSummaryResponse:SaveConditionSummaryResponse]");
        }
    }
}
