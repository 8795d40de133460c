/*
 * A SQLite row of the app event log, keyed by an auto-increment ID, with Priority indexed for
 * filtering by level.
 */
using System;

using SQLite;

using BririDex.Shared.Core.Database;

namespace QuameFen.Shared.Core.Database.Common.AppEvents
{
    /// <summary>
    /// One entry of the app event log.
    /// </summary>
    public class AppEvent : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int AppEventInternalID { get; set; }

        public string Subject { get; set; }

        public string Description { get; set; }

        public AppEventCategoryType Category { get; set; }

        [Indexed]
        public AppEventPriorityType Priority { get; set; }

        public DateTime CreatedDate { get; set; }

        public string GetFormattedIdAndDateTime()
        {
            // Current-culture text: "ID #42 created", then the abbreviated weekday, month and day,
            // and the 12-hour time with seconds and AM/PM.
            return "ID #" + AppEventInternalID + " created " + CreatedDate.ToString("ddd, MMM d @ h:mm:ss tt");
        }
    }
}
