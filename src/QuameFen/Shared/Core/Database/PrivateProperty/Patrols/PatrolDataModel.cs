/*
 * Stores the patrols of this device in one SQLite table through the query, insert, update and
 * delete helpers of BaseDataModel, each row selected by a predicate on PatrolJobID or
 * CompanyLotID. List queries are ordered by PatrolJobID and never return null, and the single-row
 * lookup returns null when nothing matches. The "assigned" checks count rows instead of loading
 * them. UpdatePatrol rewrites a whole row: it first looks the row up by PatrolJobID and then
 * updates it by its stored internal ID. The other update methods change only the listed columns of
 * the matching row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using SQLite;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Database.Common;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Patrols
{
    /// <summary>
    /// The patrols assigned to this device. A patrol is "assigned" while its row is stored; rows
    /// are found by PatrolJobID (one row per job).
    /// </summary>
    public class PatrolDataModel : RangerDataModel
    {
        //----------------------------------------------------------------------------
        public PatrolDataModel() : base()
        {
            Logger.Trace("[PatrolDataModel:PatrolDataModel]");
        }

        //----------------------------------------------------------------------------
        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[PatrolDataModel:CreateTables]");

            // With CreateFlags.None the columns, keys and indexes come only from the attributes on
            // Patrol. Convert turns the sqlite-net result into the CreateTablesResult the base
            // class expects.
            CreateTableResult oCreateResult = await oConn.CreateTableAsync<Patrol>(CreateFlags.None);

            return Convert<Patrol>(oCreateResult);
        }

        //----------------------------------------------------------------------------
        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[PatrolDataModel:DropTables]");

            // Returns the count that sqlite-net's DropTableAsync reports.
            return await oConn.DropTableAsync<Patrol>();
        }

        #region Queries

        //----------------------------------------------------------------------------
        public async Task<List<Patrol>> QueryAllPatrols()
        {
            Logger.Trace("[PatrolDataModel:QueryAllPatrols]");

            // A null filter selects every row. The ?? gives callers an empty list, so they can
            // read Count without a null check.
            List<Patrol> oResult = await this.Query<Patrol, long>(null, s => s.PatrolJobID, true) ?? new List<Patrol>();

            Logger.Trace("[PatrolDataModel:QueryAllPatrols] oResult.Count=" + oResult.Count.ToString());
            return (oResult);
        }

        //----------------------------------------------------------------------------
        public async Task<List<Patrol>> QueryByCompanyLotID(long lCompanyLotID)
        {
            Logger.Trace("[PatrolDataModel:QueryByCompanyLotID] lCompanyLotID=" + lCompanyLotID.ToString());

            // A company lot can hold several patrols, so this returns every row of the lot,
            // ordered by PatrolJobID.
            List<Patrol> oResult = await this.Query<Patrol, long>(f => (f.CompanyLotID == lCompanyLotID), s => s.PatrolJobID, true) ?? new List<Patrol>();

            Logger.Trace("[PatrolDataModel:QueryByCompanyLotID] oResult.Count=" + oResult.Count.ToString());
            return (oResult);
        }

        /// <summary>
        /// The stored patrol, or null.
        /// </summary>
        public async Task<Patrol> QueryByPatrolID(long lPatrolJobID)
        {
            Logger.Trace("[PatrolDataModel:QueryByPatrolID] lPatrolJobID=" + lPatrolJobID.ToString());

            // Since there is one row per job, the first match is the job's row.
            Patrol oResult = await this.QueryFirst<Patrol>(f => (f.PatrolJobID == lPatrolJobID));

            Logger.Trace("[PatrolDataModel:QueryByPatrolID] " + ((oResult != null) ? "Found" : "Not Found"));
            return (oResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> QueryIsPatrolAssigned(long lPatrolJobID)
        {
            int iCount = await this.QueryCount<Patrol>(f => (f.PatrolJobID == lPatrolJobID));

            Logger.Trace("[PatrolDataModel:QueryIsPatrolAssigned] lPatrolJobID=" + lPatrolJobID.ToString() + " iCount=" + iCount.ToString());
            // Uses > 0 rather than == 1, so a job that somehow has two rows still counts as
            // assigned.
            return (iCount > 0);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> QueryIsPatrolAssignedByCompanyLotID(long lCompanyLotID)
        {
            // True when at least one patrol of the lot is stored.
            int iCount = await this.QueryCount<Patrol>(f => (f.CompanyLotID == lCompanyLotID));

            Logger.Trace("[PatrolDataModel:QueryIsPatrolAssignedByCompanyLotID] lCompanyLotID=" + lCompanyLotID.ToString() + " iCount=" + iCount.ToString());
            return (iCount > 0);
        }

        #endregion

        #region Changes

        /// <summary>
        /// Stores the patrol, replacing any row of the same PatrolJobID.
        /// </summary>
        public async Task<bool> InsertPatrol(Patrol oPatrol)
        {
            bool bResult = false;

            Logger.Trace("[PatrolDataModel:InsertPatrol]");

            // A null patrol returns false without touching the database.
            if (oPatrol != null)
            {
                // Copied into a local so the replace predicate captures a plain value rather than
                // a member of oPatrol.
                long lPatrolJobID = oPatrol.PatrolJobID;
                bResult = await this.Insert<Patrol>(oPatrol, d => (d.PatrolJobID == lPatrolJobID));
            }

            Logger.Trace("[PatrolDataModel:InsertPatrol] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        /// <summary>
        /// Replaces every column of the stored row of the same PatrolJobID with oPatrol's values.
        /// False when no such row is stored.
        /// </summary>
        public async Task<bool> UpdatePatrol(Patrol oPatrol)
        {
            bool bResult = false;

            Logger.Trace("[PatrolDataModel:UpdatePatrol]");

            if (oPatrol != null)
            {
                try
                {
                    // Looks the stored row up first. When there is none, bResult stays false and
                    // nothing is written.
                    Patrol oPatrolRecord = await QueryByPatrolID(oPatrol.PatrolJobID);
                    if (oPatrolRecord != null)
                    {
                        // UpdateAsync finds the row by primary key, so the stored row's
                        // PatrolInternalID is copied onto oPatrol. For example, a stored row with
                        // internal ID 7 for job 500 is overwritten by a new object for job 500,
                        // whatever internal ID that object carried.
                        oPatrol.PatrolInternalID = oPatrolRecord.PatrolInternalID;
                        // UpdateAsync returns the number of rows changed. Only exactly 1 counts as
                        // success.
                        bResult = (await GetConnection().UpdateAsync(oPatrol) == 1);
                    }
                }
                catch (Exception E)
                {
                    // A failed lookup or update is logged, and the method returns false instead of
                    // throwing.
                    Logger.Trace("[PatrolDataModel:UpdatePatrol] EXCEPTION E=" + E.ToString());
                }
            }

            Logger.Trace("[PatrolDataModel:UpdatePatrol] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> UpdatePatrolStatus(Patrol oPatrol, string sNewStatus, DateTime dNewStatusTime)
        {
            bool bResult = false;

            if (oPatrol != null)
            {
                long lPatrolJobID = oPatrol.PatrolJobID;
                // The "NULL!!" fallback makes a null status visible in the trace only.
                Logger.Trace("[PatrolDataModel:UpdatePatrolStatus] lPatrolJobID=" + lPatrolJobID.ToString() + " sNewStatus=" + StringUtilities.ForceString(sNewStatus, "NULL!!"));

                Action<Patrol> oUpdate = oPatrolRecord =>
                {
                    // The stored value goes through ForceString without the trace's fallback, so
                    // "NULL!!" never reaches the table.
                    oPatrolRecord.Status = StringUtilities.ForceString(sNewStatus);
                    oPatrolRecord.StatusTime = dNewStatusTime;
                };
                // The base Update applies oUpdate to the row of this job. Only Status and
                // StatusTime change, and the other columns keep their stored values.
                bResult = await this.Update<Patrol>(m => (m.PatrolJobID == lPatrolJobID), oUpdate);
            }

            Logger.Trace("[PatrolDataModel:UpdatePatrolStatus] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> UpdateUnassignmentRequested(long lPatrolJobID, bool bIsUnassignmentRequested)
        {
            Logger.Trace("[PatrolDataModel:UpdateUnassignmentRequested] lPatrolJobID=" + lPatrolJobID.ToString() + " bIsUnassignmentRequested=" + bIsUnassignmentRequested.ToString());

            // Changes only IsUnassignmentRequested. The row stays stored, so QueryIsPatrolAssigned
            // is still true until DeletePatrol runs.
            return (await this.Update<Patrol>(m => (m.PatrolJobID == lPatrolJobID), r => r.IsUnassignmentRequested = bIsUnassignmentRequested));
        }

        //----------------------------------------------------------------------------
        public async Task<bool> UpdateLastAlertDateTime(long lPatrolJobID)
        {
            Logger.Trace("[PatrolDataModel:UpdateLastAlertDateTime] lPatrolJobID=" + lPatrolJobID.ToString());

            // The base helper sets the alert time on the rows that match this PatrolJobID.
            return (await this.UpdateLastAlertDateTime<Patrol>(m => (m.PatrolJobID == lPatrolJobID)));
        }

        //----------------------------------------------------------------------------
        public async Task<bool> DeletePatrol(long lPatrolJobID)
        {
            Logger.Trace("[PatrolDataModel:DeletePatrol] lPatrolJobID=" + lPatrolJobID.ToString());

            // Once the row is gone, QueryIsPatrolAssigned returns false for this job.
            return (await this.Delete<Patrol>(d => (d.PatrolJobID == lPatrolJobID)));
        }

        #endregion
    }
}
