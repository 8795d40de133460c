/*
 * Carries what is sent with saveConditionSummary: the session and job it applies to, whether the
 * detailed assessment is complete, a drivable type as free text and an overall damage level.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionSummary
{
    public class SaveConditionSummaryRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long JobID { get; set; }
        public bool DetailedAssessmentComplete { get; set; }
        public string DrivableType { get; set; }
        public long OverallDamageLevel { get; set; }

        public SaveConditionSummaryRequestPayload()
            : base()
        {
            Logger.Trace("[SaveConditionSummaryRequestPayload:SaveConditionSummaryRequestPayload]");
        }
    }
}
