using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Login
{
    /// <summary>
    /// Typed request for login; req returns the same Payload object.
    /// </summary>
    public class LoginRequest : RangerRequest<LoginRequestPayload>
    {
        // Convenience property
        public LoginRequestPayload req { get { return Payload; } }


        public LoginRequest()
            : base()
        {
            Logger.Trace("[LoginRequest:LoginRequest]");
        }
    }
}
