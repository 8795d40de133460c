/*
 * Keeps the app event log in one SQLite table through the shared data model base. Events are
 * inserted with the current local time, read back filtered by minimum priority, and trimmed so
 * that the newest MAX_EVENTS rows remain. Newest means the highest auto-increment ID, so insert
 * order decides what Truncate keeps.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using SQLite;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Database.Common.AppEvents
{
    /// <summary>
    /// The app event log table. Truncate keeps only the newest MAX_EVENTS entries.
    /// </summary>
    public class AppEventDataModel : RangerDataModel
    {
        public const int MAX_EVENTS = 1000;

        public AppEventDataModel()
            : base()
        {
        }

        protected async override Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[AppEventDataModel:CreateTables]");

            // The key, the auto-increment and the Priority index come from AppEvent's attributes,
            // not from CreateFlags.
            CreateTableResult oCreateResult = await oConn.CreateTableAsync<AppEvent>(CreateFlags.None);

            return Convert<AppEvent>(oCreateResult);
        }

        protected async override Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[AppEventDataModel:DropTables]");

            return await oConn.DropTableAsync<AppEvent>();
        }

        public async Task<bool> InsertAppEvent(string sSubject, string sDescription, AppEventCategoryType eCategory, AppEventPriorityType ePriority)
        {
            Logger.Trace("[AppEventDataModel:InsertAppEvent]");

            // CreatedDate is taken from the local clock here, unlike alerts, whose caller supplies
            // the date.
            AppEvent oAppEvent = new AppEvent()
            {
                Subject = sSubject,
                Description = sDescription,
                Category = eCategory,
                Priority = ePriority,
                CreatedDate = DateTime.Now
            };

            return await Insert<AppEvent>(oAppEvent, null);
        }

        /// <summary>
        /// The events of priority ePriority or higher (Verbose gives all), newest first when
        /// bDescending.
        /// </summary>
        public async Task<List<AppEvent>> QueryByPriority(AppEventPriorityType ePriority, bool bDescending)
        {
            Logger.Trace("[AppEventDataModel:QueryByPriority] ePriority=" + ePriority.ToString());

            // The comparison uses the enum's underlying values, so the declaration order of
            // AppEventPriorityType decides which priorities pass. The third argument is an
            // ascending flag, hence !bDescending.
            return await Query<AppEvent, int>(e => e.Priority >= ePriority, e => e.AppEventInternalID, !bDescending);
        }

        /// <summary>
        /// Deletes all but the newest MAX_EVENTS entries; returns the number deleted.
        /// </summary>
        public async Task<int> Truncate()
        {
            int iDeleted = 0;

            try
            {
                SQLiteAsyncConnection oConn = GetConnection();
                if (await Initialize(oConn))
                {
                    // The row left after skipping 999 rows of the newest-first order is the 1000th
                    // newest. For example, IDs 1 to 1200 give 201, so IDs 1 to 200 are deleted and
                    // 200 is returned. Fewer than 1000 rows give null and no deletion.
                    AppEvent oOldestKept = await oConn.Table<AppEvent>().OrderByDescending(e => e.AppEventInternalID).Skip(MAX_EVENTS - 1).FirstOrDefaultAsync();
                    if (oOldestKept != null)
                    {
                        int iOldestKeptID = oOldestKept.AppEventInternalID;
                        iDeleted = await oConn.Table<AppEvent>().Where(e => e.AppEventInternalID < iOldestKeptID).DeleteAsync();
                    }
                }
            }
            catch (Exception E)
            {
                // Any error returns 0, because iDeleted is set only when the delete completes.
                Logger.Trace("[AppEventDataModel:Truncate] EXCEPTION E=" + E.ToString());
            }

            return iDeleted;
        }
    }
}
