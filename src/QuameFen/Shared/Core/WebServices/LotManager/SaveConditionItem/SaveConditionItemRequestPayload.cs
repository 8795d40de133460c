/*
 * Carries one condition item to save for a job: its id, section, damage level and notes, together
 * with the session.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionItem
{
    public class SaveConditionItemRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long JobID { get; set; }
        public long ID { get; set; }
        public string Section { get; set; }
        /// <summary>
        /// Section, DamageLevel and Notes are free strings, null when unassigned; nothing here
        /// checks their values.
        /// </summary>
        public string DamageLevel { get; set; }
        public string Notes { get; set; }

        public SaveConditionItemRequestPayload()
            : base()
        {
            Logger.Trace("[SaveConditionItemRequestPayload:SaveConditionItemRequestPayload]");
        }
    }
}
