using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Logout
{
    /// <summary>
    /// Adds no fields; the outcome is the ErrorInfo of the shared payload base.
    /// </summary>
    public class LogoutResponsePayload : RangerResponsePayload
    {
        public LogoutResponsePayload()
            : base()
        {
            Logger.Trace("[LogoutResponsePayload:LogoutResponsePayload]");
        }
    }
}
