/*
 * Reply payload of closeAllInventoryChecks, kept in the invoker's result even when ErrorInfo
 * reports a failure.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloseAllInventoryChecks
{
    /// <summary>
    /// How many checks were closed.
    /// </summary>
    public class CloseAllInventoryChecksResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Holds 0 both when none were closed and when the reply omits the field.
        /// </summary>
        public int Count { get; set; }


        public CloseAllInventoryChecksResponsePayload()
            : base()
        {
            Logger.Trace("[CloseAllInventoryChecksResponsePayload:CloseAllInventoryChecksResponsePayload]");
        }
    }
}
