// Replacement of the lot-service host: lm/lotManagerService.asmx/saveConditionItem.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID, ID, Section, DamageLevel, Notes} -> d {ID}: ID 0 adds a condition item
    /// to the job, another ID changes that item; records a history event.
    /// </summary>
    public static class SaveConditionItemHandler
    {
        private static readonly string[] s_aDamageLevels = { "10", "20", "30", "40", "50" };

        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JobData oJob;
            JsonObject oError = Envelope.CheckJob(oState, oReq, out oSession, out oJob);
            if (oError != null)
            {
                return oError;
            }
            string sSection = (Envelope.GetString(oReq, "Section") ?? "").Trim();
            if (sSection.Length == 0)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "No section given");
            }
            string sDamageLevel = (Envelope.GetString(oReq, "DamageLevel") ?? "").Trim();
            if (!s_aDamageLevels.Contains(sDamageLevel))
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown damage level " + sDamageLevel);
            }

            long lID = Envelope.GetLong(oReq, "ID");
            ConditionItemData oItem;
            if (lID == 0)
            {
                oItem = new ConditionItemData { ID = oState.Jobs.SelectMany(j => j.ConditionItems).Select(c => c.ID).DefaultIfEmpty(0).Max() + 1 };
                oJob.ConditionItems.Add(oItem);
            }
            else
            {
                oItem = oJob.ConditionItems.FirstOrDefault(c => c.ID == lID);
                if (oItem == null)
                {
                    return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown condition item " + lID);
                }
            }
            oItem.Section = sSection;
            oItem.DamageLevel = sDamageLevel;
            oItem.Notes = Envelope.GetString(oReq, "Notes") ?? "";
            oItem.CreatedTime = DateTime.Now;
            oItem.LastModifiedBy = oSession.UserName;
            oState.AddHistory(oJob, "Condition item " + sSection + " set to level " + sDamageLevel + " by " + oSession.UserName);

            return new JsonObject { ["ID"] = oItem.ID };
        }
    }
}
