/*
 * Builds the set of tow call statuses a user may choose next. The set is keyed by numeric status
 * IDs and filtered by the current status and by whether the call is a booting, unbooting or
 * service call. Only the constructor fills the table. IsEditable then reports whether any choice
 * was added. GetHighestStatus uses the sort orders of this same instance to pick between a local
 * and a host status, so its result depends on which statuses the constructor added.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Extensions;

namespace QuameFen.Shared.Core.CodeTables
{
    /// <summary>
    /// Code table for private property tow call statuses.
    /// </summary>
    public class PPTowStatusCodeTable : CodeTable<string, long>
    {
        // Status code IDs
        public const long STATUS_NONE = 0;
        public const long STATUS_ENROUTE = 1002;
        public const long STATUS_ARRIVED = 1003;
        /// <summary>
        /// HOOKED, BOOTED, UNBOOTED and SERVICED share ID 1005 and differ only by label. A
        /// comparison against any of them matches the same value, and the call-type flags decide
        /// which label is shown.
        /// </summary>
        public const long STATUS_HOOKED = 1005;
        public const long STATUS_BOOTED = 1005;
        public const long STATUS_UNBOOTED = 1005;
        public const long STATUS_SERVICED = 1005;
        public const long STATUS_DROPPED = 1018;
        public const long STATUS_PRICING = 1019;
        public const long STATUS_CLEAR = 1007;
        public const long STATUS_QUICKCLEAR = 1006;

        // Status code labels
        public const string STATUS_NONE_LABEL = "None";
        public const string STATUS_ENROUTE_LABEL = "Enroute";
        public const string STATUS_ARRIVED_LABEL = "Arrived";
        public const string STATUS_HOOKED_LABEL = "Hooked";
        public const string STATUS_BOOTED_LABEL = "Booted";
        public const string STATUS_UNBOOTED_LABEL = "Unbooted";
        public const string STATUS_SERVICED_LABEL = "Serviced";
        public const string STATUS_DROPPED_LABEL = "Dropped";
        public const string STATUS_PRICING_LABEL = "Pricing";
        public const string STATUS_CLEAR_LABEL = "Clear";
        public const string STATUS_QUICKCLEAR_LABEL = "Quick Clear";

        /// <summary>
        /// The flags are checked in the order booting, unbooting, service, so if several are true
        /// the first wins; for example, booting and service both true gives Booted.
        /// </summary>
        public PPTowStatusCodeTable(long? lCurrentStatus = null,
            bool isBootingCall = false,
            bool isUnbootingCall = false,
            bool isServiceCall = false) : base()
        {
            Logger.Trace($"[{nameof(PPTowStatusCodeTable)}:{nameof(PPTowStatusCodeTable)}] lCurrentStatus={ lCurrentStatus }");
            Logger.Trace($"[{nameof(PPTowStatusCodeTable)}:{nameof(PPTowStatusCodeTable)}] isBootingCall={ isBootingCall }, isUnbootingCall={ isUnbootingCall }, isServiceCall={ isServiceCall }");

            // NONE -> { ENROUTE, ARRIVED, X, DROPPED, PRICING, CLEAR, QUICKCLEAR }
            if (lCurrentStatus == null)
            {
                // A null status offers every status with ascending sort orders 10 to 80, including
                // None at 10. That ordering is what GetHighestStatus compares when the table is
                // built this way.
                base.Add(new CodeTableElement<string, long>(STATUS_NONE_LABEL, STATUS_NONE, 10));
                base.Add(new CodeTableElement<string, long>(STATUS_ENROUTE_LABEL, STATUS_ENROUTE, 20));
                base.Add(new CodeTableElement<string, long>(STATUS_ARRIVED_LABEL, STATUS_ARRIVED, 30));
                if (isBootingCall == true)
                {
                    base.Add(new CodeTableElement<string, long>(STATUS_BOOTED_LABEL, STATUS_BOOTED, 40));
                }
                else if (isUnbootingCall == true)
                {
                    base.Add(new CodeTableElement<string, long>(STATUS_UNBOOTED_LABEL, STATUS_UNBOOTED, 40));
                }
                else if (isServiceCall == true)
                {
                    base.Add(new CodeTableElement<string, long>(STATUS_SERVICED_LABEL, STATUS_SERVICED, 40));
                }
                else
                {
                    base.Add(new CodeTableElement<string, long>(STATUS_HOOKED_LABEL, STATUS_HOOKED, 40));
                }
                base.Add(new CodeTableElement<string, long>(STATUS_DROPPED_LABEL, STATUS_DROPPED, 50));
                base.Add(new CodeTableElement<string, long>(STATUS_PRICING_LABEL, STATUS_PRICING, 60));
                base.Add(new CodeTableElement<string, long>(STATUS_CLEAR_LABEL, STATUS_CLEAR, 70));
                base.Add(new CodeTableElement<string, long>(STATUS_QUICKCLEAR_LABEL, STATUS_QUICKCLEAR, 80));
            }
            else if (lCurrentStatus == STATUS_NONE)
            {
                // Status 0 differs from null: the None entry is not listed, and only the next step
                // for the call type is offered. Booting calls may also jump straight to Quick
                // Clear.
                if (isBootingCall == true)
                {
                    base.Add(new CodeTableElement<string, long>(STATUS_BOOTED_LABEL, STATUS_BOOTED, 10));
                    base.Add(new CodeTableElement<string, long>(STATUS_QUICKCLEAR_LABEL, STATUS_QUICKCLEAR, 20));
                }
                else if (isUnbootingCall == true)
                {
                    base.Add(new CodeTableElement<string, long>(STATUS_UNBOOTED_LABEL, STATUS_UNBOOTED, 10));
                }
                else if (isServiceCall == true)
                {
                    base.Add(new CodeTableElement<string, long>(STATUS_SERVICED_LABEL, STATUS_SERVICED, 10));
                }
                else
                {
                    base.Add(new CodeTableElement<string, long>(STATUS_HOOKED_LABEL, STATUS_HOOKED, 10));
                }
            }
            // HOOKED -> { X, DROPPED, QUICKCLEAR }
            else if (lCurrentStatus == STATUS_HOOKED)
            {
                // Because the four statuses share ID 1005, this branch also runs for booted,
                // unbooted and serviced calls. Only plain tow calls get Dropped, while every call
                // here gets Quick Clear at order 20.
                if (isBootingCall == false && isUnbootingCall == false  && isServiceCall == false)
                {
                    base.Add(new CodeTableElement<string, long>(STATUS_DROPPED_LABEL, STATUS_DROPPED, 10));
                }
                base.Add(new CodeTableElement<string, long>(STATUS_QUICKCLEAR_LABEL, STATUS_QUICKCLEAR, 20));
            }
            // DROPPED -> { QUICKCLEAR }
            else if (lCurrentStatus == STATUS_DROPPED)
            {
                base.Add(new CodeTableElement<string, long>(STATUS_QUICKCLEAR_LABEL, STATUS_QUICKCLEAR, 10));
            }

            // Statuses with no branch above, such as 1002, 1003, 1019, 1007 or 1006, reach this
            // point with an empty table.
            Logger.Trace($"[{nameof(PPTowStatusCodeTable)}:{nameof(PPTowStatusCodeTable)}] this={this.ToDebugJson()}");
        }

        /// <summary>
        /// Returns true if the code table is editable. Returns false otherwise.
        /// </summary>
        /// <returns><c>true</c> if this instance is editable; otherwise, <c>false</c>.</returns>
        public bool IsEditable()
        {
            // An empty table means the current status has no allowed next step, which is the case
            // for every status without a branch in the constructor.
            return (base.Count > 0);
        }

        /// <summary>
        /// Retrieves STATUS_ID value having greater SortOrder value.
        /// </summary>
        /// <param name="towStatusLocal">Status value from local (e.g. Tracking)</param>
        /// <param name="towStatusHost">Status value from host source must be provided.</param>
        /// <returns>The status with the greater sort order, or the local status if either is not in the table.</returns>
        public long GetHighestStatus(long towStatusLocal, long towStatusHost)
        {
            // Starts from the local status, which is also what is returned when either status has
            // no element in this table.
            var result = towStatusLocal;
            var cteLocal = MatchCode(towStatusLocal);
            var cteHost = MatchCode(towStatusHost);

            if (cteLocal != null && cteHost != null)
            {
                // Ties favor local. With a table built from null, local 1003 (order 30) and host
                // 1018 (order 50) give 1018, while local 1018 and host 1018 give the local value.
                result = (cteLocal.SortOrder >= cteHost.SortOrder) ? towStatusLocal : towStatusHost;
            }

            Logger.Trace($"[{nameof(PPTowStatusCodeTable)}:{nameof(GetHighestStatus)}] towStatusLocal={towStatusLocal}, cteLocal={cteLocal?.ToDebugJson()}");
            Logger.Trace($"[{nameof(PPTowStatusCodeTable)}:{nameof(GetHighestStatus)}] towStatusHost={towStatusHost}, cteHost={cteHost?.ToDebugJson()}");
            Logger.Trace($"[{nameof(PPTowStatusCodeTable)}:{nameof(GetHighestStatus)}] highestStatus={result}");
            return result;
        }
    }
}
