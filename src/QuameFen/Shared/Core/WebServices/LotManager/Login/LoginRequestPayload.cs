/*
 * Carries the credentials and client type for login; unlike the other request payloads here it
 * sends no session id.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Login
{
    public class LoginRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// UserName and Password start null and are sent exactly as assigned; an unassigned
        /// ClientType holds the enum's zero value.
        /// </summary>
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Sent as its number (LotManager = 1).
        /// </summary>
        public SessionClientType ClientType { get; set; }


        public LoginRequestPayload()
            : base()
        {
            Logger.Trace("[LoginRequestPayload:LoginRequestPayload]");
        }
    }
}
