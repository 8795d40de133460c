/*
 * Sends only the session id that logout should close.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Logout
{
    public class LogoutRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// Stays 0 unless the caller assigns the open session's id.
        /// </summary>
        public long SessionID { get; set; }


        public LogoutRequestPayload()
            : base()
        {
            Logger.Trace("[LogoutRequestPayload:LogoutRequestPayload]");
        }
    }
}
