using System;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Note
{
    /// <summary>
    /// One note of a job.
    /// </summary>
    public class NoteResult
    {
        public long ID { get; set; }
        public string Excerpt { get; set; }
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Timestamp in local time, for display.
        /// </summary>
        public string TimestampTzAdjusted
        {
            get { return Timestamp.ToLocalTime().ToString("g"); }
        }
    }
}
