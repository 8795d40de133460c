// Replacement of the lot-service host: lm/lotManagerService.asmx/logout.
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID} -> d {}: closes the session; an unknown or closed one answers -100.
    /// </summary>
    public static class LogoutHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            oState.CloseSession(oSession);

            return new JsonObject();
        }
    }
}
