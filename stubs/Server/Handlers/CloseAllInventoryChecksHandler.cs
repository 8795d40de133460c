// Replacement of the lot-service host: lm/lotManagerService.asmx/closeAllInventoryChecks.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID} -> d {Count}: closes every open inventory check; they leave the open list.
    /// </summary>
    public static class CloseAllInventoryChecksHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            int iCount = 0;
            foreach (InventoryCheckData oCheck in oState.InventoryChecks.Where(c => c.IsOpen))
            {
                oCheck.ClosedDate = DateTime.Now;
                iCount++;
            }

            return new JsonObject { ["Count"] = iCount };
        }
    }
}
