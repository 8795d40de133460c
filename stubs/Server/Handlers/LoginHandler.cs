// Replacement of the lot-service host: lm/lotManagerService.asmx/login.
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {UserName, Password, ClientType} -> d {SessionID, CompanyID, CompanyName, Lots [{ID, Description}]}.
    /// A new session is opened for each successful login.
    /// </summary>
    public static class LoginHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            string sUserName = Envelope.GetString(oReq, "UserName");
            string sPassword = Envelope.GetString(oReq, "Password");

            if (string.IsNullOrWhiteSpace(sUserName) || string.IsNullOrEmpty(sPassword))
            {
                return Envelope.Error(Envelope.CODE_INVALID_LOGIN, "User name and password are required");
            }

            UserData oUser = oState.FindUser(sUserName.Trim(), sPassword);
            if (oUser == null)
            {
                return Envelope.Error(Envelope.CODE_INVALID_LOGIN, "Invalid user name or password");
            }

            Session oSession = oState.OpenSession(oUser, (int)Envelope.GetLong(oReq, "ClientType"));

            JsonArray oLots = new JsonArray(oState.Lots
                .Select(l => (JsonNode)new JsonObject { ["ID"] = l.ID, ["Description"] = l.Description })
                .ToArray());

            return new JsonObject
            {
                ["SessionID"] = oSession.SessionID,
                ["CompanyID"] = oState.Company.ID,
                ["CompanyName"] = oState.Company.Name,
                ["Lots"] = oLots
            };
        }
    }
}
