/*
 * Reply payload of admit, handed to the caller's onSuccess only when ErrorInfo is absent or has
 * Code 0.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Admit
{
    /// <summary>
    /// The job now stored.
    /// </summary>
    public class AdmitResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Keeps its default of 0 if the reply omits it.
        /// </summary>
        public long JobID { get; set; }


        public AdmitResponsePayload()
            : base()
        {
            Logger.Trace("[AdmitResponsePayload:AdmitResponsePayload]");
        }
    }
}
