using System;

namespace QuameFen.Shared.Core.Models.Types
{
    /// <summary>
    /// The times of a tow job that can start its storage; DateTime.MinValue when there is none.
    /// </summary>
    public class TowStatus
    {
        public long JobID { get; set; }

        /// <summary>
        /// When the vehicle was dropped at the lot.
        /// </summary>
        public DateTime DroppedTime { get; set; } = DateTime.MinValue;

        /// <summary>
        /// When the tow was cleared.
        /// </summary>
        public DateTime ClearedTime { get; set; } = DateTime.MinValue;

        public override string ToString()
        {
            return "JobID=" + JobID + " DroppedTime=" + DroppedTime.ToString("g") + " ClearedTime=" + ClearedTime.ToString("g");
        }
    }
}
