using System;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.History
{
    /// <summary>
    /// One recorded event of a job.
    /// </summary>
    public class HistoryResult
    {
        public long MessageID { get; set; }
        public string TransactionDescription { get; set; }
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Timestamp in local time, for display.
        /// </summary>
        public string TimestampFormattedTzAdjusted
        {
            get { return Timestamp.ToLocalTime().ToString("g"); }
        }
    }
}
