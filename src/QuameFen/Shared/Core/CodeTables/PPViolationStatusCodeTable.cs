/*
 * Builds the choice list of violation statuses offered for a record, based on its current status.
 * A null status yields eleven options. Infraction, Opportunity, Waiting and Validated each yield a
 * short list of follow-on statuses. Any other status leaves the table empty, and IsEditable
 * reports that emptiness as not editable.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using System;

namespace QuameFen.Shared.Core.CodeTables
{
    public class PPViolationStatusCodeTable : CodeTable<string, string>
    {
        /// <summary>
        /// These are the stored codes; the code for Opportunity is OPPORTUN, shorter than its
        /// label.
        /// </summary>
        public const string STATUS_DISALLOWED = "DISALLOWED";
        public const string STATUS_INFRACTION = "INFRACTION";
        public const string STATUS_TAGGED = "TAGGED";
        public const string STATUS_OPPORTUNITY = "OPPORTUN";
        public const string STATUS_VALIDATED = "VALIDATED";
        public const string STATUS_WAITING = "WAITING";
        public const string STATUS_DISPATCH = "DISPATCH";
        public const string STATUS_FIXED = "FIXED";
        public const string STATUS_MISSING = "MISSING";
        public const string STATUS_CANCELLED = "CANCELLED";
        /// <summary>
        /// TICKETED and WARNING never appear in any list this constructor builds.
        /// </summary>
        public const string STATUS_TICKETED = "TICKETED";
        public const string STATUS_WARNING = "WARNING";
        public const string STATUS_NEW = "NEW";

        public PPViolationStatusCodeTable(string sCurrentStatus = null)
            : base()
        {
            Logger.Trace("[PPViolationStatusCodeTable:PPViolationStatusCodeTable] sCurrentStatus=" + StringUtilities.ForceString(sCurrentStatus, "NULL!!"));

            // Check if there is no current status...
            if (sCurrentStatus == null)
            {
                // There is no current status, prepopulate all possible options...
                Add(new CodeTableElement<string, string>("Disallowed", STATUS_DISALLOWED, 10));
                // Null means no status yet, so the full list is offered, with Ticketed and Warning
                // left out.
                Add(new CodeTableElement<string, string>("Infraction", STATUS_INFRACTION, 20));
                Add(new CodeTableElement<string, string>("Tagged", STATUS_TAGGED, 30));
                Add(new CodeTableElement<string, string>("Opportunity", STATUS_OPPORTUNITY, 40));
                Add(new CodeTableElement<string, string>("Validated", STATUS_VALIDATED, 50));
                Add(new CodeTableElement<string, string>("Waiting", STATUS_WAITING, 60));
                Add(new CodeTableElement<string, string>("Dispatch", STATUS_DISPATCH, 70));
                Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 80));
                Add(new CodeTableElement<string, string>("Missing", STATUS_MISSING, 90));
                Add(new CodeTableElement<string, string>("Cancelled", STATUS_CANCELLED, 100));
                Add(new CodeTableElement<string, string>("New", STATUS_NEW, 110));
            }
            else
            if (sCurrentStatus.ToUpper().Equals(STATUS_INFRACTION))
            {
                // Reached when the upper-cased status equals INFRACTION, so "Infraction" and
                // "infraction" both land here; the third arguments restart at 10 in each branch.
                Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 10));
                Add(new CodeTableElement<string, string>("Missing", STATUS_MISSING, 20));
            }
            else
            if (sCurrentStatus.ToUpper().Equals(STATUS_OPPORTUNITY))
            {
                Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 10));
                Add(new CodeTableElement<string, string>("Missing", STATUS_MISSING, 20));
                // Only Opportunity offers Validated as a next step.
                Add(new CodeTableElement<string, string>("Validated", STATUS_VALIDATED, 30));
            }
            else
            if (sCurrentStatus.ToUpper().Equals(STATUS_WAITING))
            {
                Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 10));
                Add(new CodeTableElement<string, string>("Missing", STATUS_MISSING, 20));
            }
            else
            if (sCurrentStatus.ToUpper().Equals(STATUS_VALIDATED))
            {
                // Validated can only move to Fixed; a status matching none of these branches, such
                // as FIXED or TICKETED, leaves the table empty.
                Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 10));
            }
        }

        public bool IsEditable()
        {
            // True when the constructor added at least one option. For example, new
            // PPViolationStatusCodeTable("FIXED") has Count 0, so this returns false, while a null
            // status gives 11 and returns true.
            bool
                bResult = (this.Count > 0);

            return bResult;
        }
    }
}
