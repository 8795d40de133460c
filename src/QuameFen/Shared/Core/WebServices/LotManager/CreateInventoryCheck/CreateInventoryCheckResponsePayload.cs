/*
 * Reply payload of createInventoryCheck, kept as the invoker's result even when the host reports
 * an error.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CreateInventoryCheck
{
    /// <summary>
    /// The inventory check now open.
    /// </summary>
    public class CreateInventoryCheckResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Stays 0 when the reply omits it, so read it only after ErrorInfo shows success.
        /// </summary>
        public long ID { get; set; }


        public CreateInventoryCheckResponsePayload()
            : base()
        {
            Logger.Trace("[CreateInventoryCheckResponsePayload:CreateInventoryCheckResponsePayload]");
        }
    }
}
