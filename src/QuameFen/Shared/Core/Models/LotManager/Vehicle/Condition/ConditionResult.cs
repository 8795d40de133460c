using System;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition
{
    /// <summary>
    /// One condition item of a job: a damaged section, its damage level code ("10".."50") and notes.
    /// </summary>
    public class ConditionResult
    {
        public long ID { get; set; }
        public string Section { get; set; }
        public string DamageLevel { get; set; }
        public string Notes { get; set; }
        public DateTime CreatedTime { get; set; }
        public string LastModifiedBy { get; set; }

        /// <summary>
        /// CreatedTime in local time, for display.
        /// </summary>
        public string CreatedTimeFormatted
        {
            get { return CreatedTime.ToLocalTime().ToString("g"); }
        }
    }
}
