using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Logout
{
    /// <summary>
    /// Typed request for logout; req returns the same Payload object.
    /// </summary>
    public class LogoutRequest : RangerRequest<LogoutRequestPayload>
    {
        // Convenience property
        public LogoutRequestPayload req { get { return Payload; } }


        public LogoutRequest()
            : base()
        {
            Logger.Trace("[LogoutRequest:LogoutRequest]");
        }
    }
}
