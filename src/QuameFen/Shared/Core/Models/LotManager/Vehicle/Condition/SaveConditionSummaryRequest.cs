using System;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition
{
    /// <summary>
    /// A stored vehicle's condition summary: detailed assessment complete, drivable (YES / NO / DK)
    /// and overall damage level (0, 25, 50, 75, 100). Validate refuses what the host cannot take.
    /// </summary>
    public class SaveConditionSummaryRequest
    {
        #region Members
        public long JobID { get; set; }
        public bool DetailedAssessmentComplete { get; set; }
        public string DrivableType { get; set; }
        public long OverallDamageLevel { get; set; }
        #endregion

        /// <summary>
        /// Throws ArgumentException, with a message for the user, when drivable is not chosen or the
        /// damage level is out of range.
        /// </summary>
        public void Validate()
        {
            Logger.Trace("[SaveConditionSummaryRequest:Validate]");

            if (string.IsNullOrEmpty(DrivableType))
            {
                throw new ArgumentException("Please select whether the vehicle is drivable.");
            }
            if (OverallDamageLevel < 0 || OverallDamageLevel > 100)
            {
                throw new ArgumentException("Please select the overall damage level.");
            }
        }

        public override string ToString()
        {
            return "JobID=" + JobID + " DetailedAssessmentComplete=" + DetailedAssessmentComplete + " DrivableType=" + DrivableType + " OverallDamageLevel=" + OverallDamageLevel;
        }
    }
}
