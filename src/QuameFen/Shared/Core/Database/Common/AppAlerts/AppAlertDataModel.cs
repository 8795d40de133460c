/*
 * Stores the alerts shown to the user in one SQLite table through the shared data model base. It
 * creates and drops the table, inserts new alerts as unviewed, reads them newest first and trims
 * old rows. Newness is judged by the auto-increment ID, so insert order, not CreatedDate, decides
 * which alerts are newest and which ones Truncate removes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using SQLite;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Database.Common.AppAlerts
{
    /// <summary>
    /// The app alert table. Truncate keeps only the newest MAX_ALERTS entries.
    /// </summary>
    public class AppAlertDataModel : RangerDataModel
    {
        public const int MAX_ALERTS = 100;

        public AppAlertDataModel()
            : base()
        {
        }

        protected async override Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[AppAlertDataModel:CreateTables]");

            // CreateFlags.None leaves the key, the auto-increment and the Viewed index to the
            // attributes on AppAlert.
            CreateTableResult oCreateResult = await oConn.CreateTableAsync<AppAlert>(CreateFlags.None);

            return Convert<AppAlert>(oCreateResult);
        }

        protected async override Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[AppAlertDataModel:DropTables]");

            return await oConn.DropTableAsync<AppAlert>();
        }

        public async Task<bool> InsertAppAlert(string sTitle, string sMessage, DateTime oCreatedDate)
        {
            Logger.Trace("[AppAlertDataModel:InsertAppAlert]");

            // Viewed starts false, so a new alert is listed by QueryAll even when only unviewed
            // alerts are asked for.
            AppAlert oAppAlert = new AppAlert()
            {
                Title = sTitle,
                Message = sMessage,
                CreatedDate = oCreatedDate,
                Viewed = false
            };

            return await Insert<AppAlert>(oAppAlert, null);
        }

        /// <summary>
        /// The alerts, newest first; only those not yet viewed when bUnviewedOnly.
        /// </summary>
        public async Task<List<AppAlert>> QueryAll(bool bUnviewedOnly)
        {
            Logger.Trace("[AppAlertDataModel:QueryAll] bUnviewedOnly=" + bUnviewedOnly.ToString());

            if (bUnviewedOnly)
            {
                // The last argument false orders by ID descending; QueryByPriority passes the same
                // flag as !bDescending.
                return await Query<AppAlert, int>(a => a.Viewed == false, a => a.AppAlertInternalID, false);
            }
            return await Query<AppAlert, int>(null, a => a.AppAlertInternalID, false);
        }

        /// <summary>
        /// Deletes all but the newest MAX_ALERTS entries; returns the number deleted.
        /// </summary>
        public async Task<int> Truncate()
        {
            int iDeleted = 0;

            try
            {
                SQLiteAsyncConnection oConn = GetConnection();
                if (await Initialize(oConn))
                {
                    // Skipping MAX_ALERTS - 1 rows of the newest-first order lands on the 100th
                    // newest alert. With fewer than 100 rows there is none and nothing is deleted.
                    // For example, IDs 1 to 150 give 51, so IDs 1 to 50 are deleted and 50 is
                    // returned.
                    AppAlert oOldestKept = await oConn.Table<AppAlert>().OrderByDescending(a => a.AppAlertInternalID).Skip(MAX_ALERTS - 1).FirstOrDefaultAsync();
                    if (oOldestKept != null)
                    {
                        int iOldestKeptID = oOldestKept.AppAlertInternalID;
                        iDeleted = await oConn.Table<AppAlert>().Where(a => a.AppAlertInternalID < iOldestKeptID).DeleteAsync();
                    }
                }
            }
            catch (Exception E)
            {
                // Any error returns 0, because iDeleted is set only when the delete completes.
                Logger.Trace("[AppAlertDataModel:Truncate] EXCEPTION E=" + E.ToString());
            }

            return iDeleted;
        }
    }
}
