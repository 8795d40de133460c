// Replacement of the lot-service host: lm/lotManagerService.asmx/listConditionItems.
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID} -> d {Items [{ID, Section, DamageLevel, Notes, CreatedTime,
    /// LastModifiedBy}]}: the job's condition items, by id.
    /// </summary>
    public static class ListConditionItemsHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JobData oJob;
            JsonObject oError = Envelope.CheckJob(oState, oReq, out oSession, out oJob);
            if (oError != null)
            {
                return oError;
            }

            return new JsonObject
            {
                ["Items"] = new JsonArray(oJob.ConditionItems.OrderBy(c => c.ID).Select(c => (JsonNode)new JsonObject
                {
                    ["ID"] = c.ID,
                    ["Section"] = c.Section,
                    ["DamageLevel"] = c.DamageLevel,
                    ["Notes"] = c.Notes,
                    ["CreatedTime"] = ServerState.WireDate(c.CreatedTime),
                    ["LastModifiedBy"] = c.LastModifiedBy
                }).ToArray())
            };
        }
    }
}
