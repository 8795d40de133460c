using System;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Hold
{
    /// <summary>
    /// One hold placed on a job.
    /// </summary>
    public class HoldResult
    {
        public string AccountCode { get; set; }
        public long JobID { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string CreateName { get; set; }
        public string CreateComments { get; set; }
        public string ReleaseComments { get; set; }
        public DateTime CreateTimestamp { get; set; }

        /// <summary>
        /// CreateTimestamp in local time, for display.
        /// </summary>
        public string CreateTimestampTzAdjusted
        {
            get { return CreateTimestamp.ToLocalTime().ToString("g"); }
        }
    }
}
