/*
 * Typed wrapper pairing login replies with their payload class; its constructor only calls base
 * and logs a trace.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Login
{
    /// <summary>
    /// Typed response for login.
    /// </summary>
    public class LoginResponse : RangerResponse<LoginResponsePayload>
    {
        public LoginResponse()
            : base()
        {
            Logger.Trace("[LoginResponse:LoginResponse]");
        }
    }
}
