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
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            JobData oJob = oState.FindJob(Envelope.GetLong(oReq, "JobID"));
            if (oJob == null)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown vehicle " + Envelope.GetLong(oReq, "JobID"));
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
