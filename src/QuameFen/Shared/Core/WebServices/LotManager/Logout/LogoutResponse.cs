/*
 * Binds the generic response wrapper to the logout payload, which adds no fields; the constructor
 * only logs a trace.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Logout
{
    /// <summary>
    /// Typed response for logout.
    /// </summary>
    public class LogoutResponse : RangerResponse<LogoutResponsePayload>
    {
        public LogoutResponse()
            : base()
        {
            Logger.Trace("[LogoutResponse:LogoutResponse]");
        }
    }
}
