// Replacement of the lot-service host: lm/lotManagerService.asmx/listInventoryChecks.
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID} -> d {Checks [{ID, Description, CreatedDate, Lots [{ID, Description}]}]}: the
    /// open inventory checks, oldest first.
    /// </summary>
    public static class ListInventoryChecksHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            JsonArray oChecks = new JsonArray(oState.InventoryChecks
                .Where(c => c.IsOpen)
                .OrderBy(c => c.CreatedDate)
                .Select(c => (JsonNode)new JsonObject
                {
                    ["ID"] = c.ID,
                    ["Description"] = c.Description,
                    ["CreatedDate"] = ServerState.WireDate(c.CreatedDate),
                    ["Lots"] = new JsonArray(c.LotIDs
                        .Select(l => oState.FindLot(l))
                        .Where(l => l != null)
                        .Select(l => (JsonNode)new JsonObject { ["ID"] = l.ID, ["Description"] = l.Description })
                        .ToArray())
                })
                .ToArray());

            return new JsonObject { ["Checks"] = oChecks };
        }
    }
}
