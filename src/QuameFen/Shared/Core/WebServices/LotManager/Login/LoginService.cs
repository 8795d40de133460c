using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Login
{
    /// <summary>
    /// Endpoint for login: checks the user's credentials and opens a session, answering the session
    /// id, the company and its lots.
    /// </summary>
    public class LoginService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"login";

        public LoginService()
            : base()
        {
            Logger.Trace("[LoginService:LoginService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
