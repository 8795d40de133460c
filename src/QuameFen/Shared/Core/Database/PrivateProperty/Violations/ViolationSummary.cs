/*
 * Holds count totals for one item that exposes a company lot ID, plus an assigned flag. HasTowNow
 * is derived from TowNowCount, and the copy constructor duplicates the stored values into a new
 * instance.
 */
using QuameFen.Shared.Core.Database.PrivateProperty.Common;
using QuameFen.Shared.Common;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Violations
{
    public class ViolationSummary<T> : ObjectBase where T: ICompanyLotID
    {
        public T Item { get; set; }
        public bool Assigned { get; set; }
        public int WaitingCount { get; set; }
        public int ViolationCount { get; set; }

        public int OpportunityCount { get; set; }
        public int TowNowCount { get; set; }

        /// <summary>
        /// Computed on each read, so it follows TowNowCount with no separate state; any count above
        /// zero gives true.
        /// </summary>
        public bool HasTowNow { get { return TowNowCount > 0; } }


        public ViolationSummary()
        {
        }

        /// <summary>
        /// Copies each settable property; a null argument throws NullReferenceException.
        /// </summary>
        public ViolationSummary(ViolationSummary<T> violationSummary)
        {
            Item = violationSummary.Item;
            Assigned = violationSummary.Assigned;
            WaitingCount = violationSummary.WaitingCount;
            ViolationCount = violationSummary.ViolationCount;
            OpportunityCount = violationSummary.OpportunityCount;
            TowNowCount = violationSummary.TowNowCount;
        }
    }
}
