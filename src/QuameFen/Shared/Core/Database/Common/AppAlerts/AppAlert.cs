using System;

using SQLite;

using BririDex.Shared.Core.Database;

namespace QuameFen.Shared.Core.Database.Common.AppAlerts
{
    /// <summary>
    /// One alert shown to the user, kept for the alerts screen.
    /// </summary>
    public class AppAlert : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int AppAlertInternalID { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// False until the alert is marked viewed; nothing in this app marks it yet.
        /// </summary>
        [Indexed]
        public bool Viewed { get; set; }
    }
}
