// Replacement of the lot-service host: lm/lotManagerService.asmx/createInventoryCheck.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, Description, Lots [lot id]} -> d {ID}: opens an inventory check of those lots.
    /// </summary>
    public static class CreateInventoryCheckHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            string sDescription = (Envelope.GetString(oReq, "Description") ?? "").Trim();
            if (sDescription.Length == 0)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "An inventory check needs a description");
            }

            List<long> oLotIDs = new List<long>();
            foreach (JsonNode oNode in (oReq["Lots"] as JsonArray) ?? new JsonArray())
            {
                long lLotID = (oNode is JsonValue oValue && oValue.TryGetValue<long>(out long lValue)) ? lValue : 0;
                if (oState.FindLot(lLotID) == null)
                {
                    return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown lot " + oNode?.ToJsonString());
                }
                if (!oLotIDs.Contains(lLotID))
                {
                    oLotIDs.Add(lLotID);
                }
            }
            if (oLotIDs.Count == 0)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "An inventory check needs at least one lot");
            }

            InventoryCheckData oCheck = new InventoryCheckData
            {
                ID = oState.InventoryChecks.Select(c => c.ID).DefaultIfEmpty(0).Max() + 1,
                Description = sDescription,
                LotIDs = oLotIDs,
                CreatedBy = oSession.UserName,
                CreatedDate = DateTime.Now
            };
            oState.InventoryChecks.Add(oCheck);

            return new JsonObject { ["ID"] = oCheck.ID };
        }
    }
}
