/*
 * Reply payload of getTowStatus, kept as the invoker's result even when ErrorInfo reports an
 * error.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetTowStatus
{
    /// <summary>
    /// The job's times; DateTime.MinValue where the job has none.
    /// </summary>
    public class GetTowStatusResponsePayload : RangerResponsePayload
    {
        public long JobID { get; set; }
        /// <summary>
        /// A field missing from the reply also stays DateTime.MinValue, so test for MinValue before
        /// using either time.
        /// </summary>
        public DateTime DroppedTime { get; set; }
        public DateTime ClearedTime { get; set; }


        public GetTowStatusResponsePayload()
            : base()
        {
            Logger.Trace("[GetTowStatusResponsePayload:GetTowStatusResponsePayload]");
        }
    }
}
