/*
 * Builds the list of statuses a lot patrol may move to next, chosen by the current status passed
 * to the constructor. Each branch adds a label, a code and a sort order that restarts at 10, so
 * the table holds only the allowed next steps for that status.
 */
using System;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.CodeTables;

namespace QuameFen.Shared.Core.CodeTables
{
    /// <summary>
    /// Code table for lot patrol statuses.
    /// </summary>
    public class LotPatrolStatusCodeTable : CodeTable<string, string>
    {
        public const string STATUS_ASSIGNED = "ASSIGNED";
        public const string STATUS_UNASSIGNED = "UNASSIGNED";
        public const string STATUS_ENROUTE = "ENROUTE";
        public const string STATUS_ARRIVED_VIRTUAL = "@ARRIVED";
        public const string STATUS_ARRIVED = "ARRIVED";
        public const string STATUS_DEPARTED_VIRTUAL = "@DEPARTED";
        public const string STATUS_CLEAR = "CLEAR";
        public const string STATUS_CANCEL = "CANCEL";

        public LotPatrolStatusCodeTable(string sCurrentStatus = null) : base()
        {
            // Upper-cases the input so that, for example, "enroute" still selects the ENROUTE
            // branch below, since every branch compares exact strings against the upper-case
            // constants.
            sCurrentStatus = StringUtilities.ForceString(sCurrentStatus).ToUpper();
            Logger.Trace("[LotPatrolStatusCodeTable:LotPatrolStatusCodeTable] sCurrentStatus=" + ( sCurrentStatus ));

            // ASSIGNED -> { ARRIVED, CLEAR, ENROUTE }
            if (sCurrentStatus.ToUpper().Equals(STATUS_ASSIGNED))
            {
                base.Add(new CodeTableElement<string, string>("Enroute", STATUS_ENROUTE, 10));
                base.Add(new CodeTableElement<string, string>("Arrived", STATUS_ARRIVED, 20));
                base.Add(new CodeTableElement<string, string>("Clear", STATUS_CLEAR, 30));
            }
            // ENROUTE|@ARRIVED -> { ARRIVED, CLEAR }
            else if (sCurrentStatus.ToUpper().Equals(STATUS_ENROUTE) || 
                sCurrentStatus.ToUpper().Equals(STATUS_ARRIVED_VIRTUAL))
            {
                // The virtual arrived status is handled like ENROUTE, so both offer ARRIVED at
                // order 10 and CLEAR at order 20.
                base.Add(new CodeTableElement<string, string>("Arrived", STATUS_ARRIVED, 10));
                base.Add(new CodeTableElement<string, string>("Clear", STATUS_CLEAR, 20));
            }
            // ARRIVED|@DEPARTED -> {CLEAR}
            else if (sCurrentStatus.ToUpper().Equals(STATUS_ARRIVED) || 
                sCurrentStatus.ToUpper().Equals(STATUS_DEPARTED_VIRTUAL))
            {
                base.Add(new CodeTableElement<string, string>("Clear", STATUS_CLEAR, 10));
            }
            else if (!sCurrentStatus.ToUpper().Equals(STATUS_UNASSIGNED) &&
                !sCurrentStatus.ToUpper().Equals(STATUS_CANCEL))
            {
                // UNASSIGNED and CANCEL skip every branch and leave the table empty. Any other
                // value reaches this branch and gets the full list of seven statuses, ordered 10
                // to 70. That includes CLEAR, an unknown code, or whatever ForceString yields for
                // null.
                base.Add(new CodeTableElement<string, string>("Assigned", STATUS_ASSIGNED, 10));
                base.Add(new CodeTableElement<string, string>("Unassigned", STATUS_UNASSIGNED, 20));
                base.Add(new CodeTableElement<string, string>("Enroute", STATUS_ENROUTE, 30));
                base.Add(new CodeTableElement<string, string>("Arrived", STATUS_ARRIVED, 40));
                base.Add(new CodeTableElement<string, string>("Arrived (Virtual)", STATUS_ARRIVED_VIRTUAL, 50));
                base.Add(new CodeTableElement<string, string>("Departed (Virtual)", STATUS_DEPARTED_VIRTUAL, 60));
                base.Add(new CodeTableElement<string, string>("Clear", STATUS_CLEAR, 70));
            }
        }
    }
}
