using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionSummary
{
    /// <summary>
    /// Typed request for saveConditionSummary: sets a job's condition summary (assessment complete, drivable, overall damage level).
    /// </summary>
    public class SaveConditionSummaryRequest : RangerRequest<SaveConditionSummaryRequestPayload>
    {
        // Convenience property
        public SaveConditionSummaryRequestPayload req { get { return Payload; } }


        public SaveConditionSummaryRequest()
            : base()
        {
            Logger.Trace("[SaveConditionSummaryRequest:SaveConditionSummaryRequest]");
        }
    }
}
