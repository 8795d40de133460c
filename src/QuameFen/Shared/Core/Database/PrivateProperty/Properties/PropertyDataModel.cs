/*
 * A data model over the Property, Lot and Space SQLite tables, built on the RangerDataModel base.
 * The base class calls the CreateTables and DropTables overrides to manage the schema. Populate
 * bulk-loads converted properties and lots. UpdateSummaryCountForLot writes per-lot waiting and
 * violation counts. The Query methods read rows back sorted by Name, and the list queries return
 * an empty list rather than null when nothing comes back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using SQLite;
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.Database.Common;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Extensions;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
    public class PropertyDataModel : RangerDataModel
    {
        #region Public Constructors

        /// <summary>
        /// The constructor only writes a trace line and does no other setup.
        /// </summary>
        public PropertyDataModel()
        {
            Logger.Trace(
                string.Format("[{0}:{1}]", nameof(PropertyDataModel), nameof(PropertyDataModel))
                );
        }

        #endregion Public Constructors

        
        // Protected Methods

        #region Protected Methods
        
        // Create

        protected async override Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace(
                string.Format("[{0}:{1}]", nameof(PropertyDataModel), nameof(CreateTables))
                );
                        
            // All three tables are created in one call, and the combined result is passed back to
            // the base class.
            return await oConn.CreateTablesAsync<Property, Lot, Space>();
        }

        // Drop

        protected async override Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace(
                string.Format("[{0}:{1}]", nameof(PropertyDataModel), nameof(DropTables))
                );
        
            // The tables are dropped in the order Property, Lot, Space, and each drop result is
            // kept so it can be traced.
            int iResult1 = await oConn.DropTableAsync<Property>();
            int iResult2 = await oConn.DropTableAsync<Lot>();
            int iResult3 = await oConn.DropTableAsync<Space>();
        
            Logger.Trace(
                string.Format("[{0}:{1}] iResult1={2}", nameof(PropertyDataModel), nameof(DropTables), iResult1.ToString())
                );
            Logger.Trace(
                string.Format("[{0}:{1}] iResult2={2}", nameof(PropertyDataModel), nameof(DropTables), iResult2.ToString())
                );
            Logger.Trace(
                string.Format("[{0}:{1}] iResult3={2}", nameof(PropertyDataModel), nameof(DropTables), iResult3.ToString())
                );
            Logger.Trace(
                string.Format("[{0}:{1}] FINAL iResult1={2}", nameof(PropertyDataModel), nameof(DropTables), iResult1.ToString())
                );
        
            // Only the Property drop result is returned; the Lot and Space results appear in the
            // trace and nowhere else.
            return iResult1;
        }

        #endregion Protected Methods

        
        // Public Methods

        #region Public Methods

        // Populate

        public async Task<bool> Populate<T1, T2>(List<T1> oProperties, Func<T1, Property> oPropertyConverter,
            List<T2> oLots, Func<T2, Lot> oLotConverter)
        {
            // iInserted sums what BulkInsert reports, and iExpected sums the input list sizes; the
            // two are compared at the end.
            int iInserted = 0;
            int iExpected = 0;

            Logger.Trace(
                string.Format("[{0}:{1}]", nameof(PropertyDataModel), nameof(Populate))
                );

            // A null list is skipped and adds nothing to iExpected, so passing null for both lists
            // gives 0 == 0, which counts as success.
            if (oProperties != null)
            {
                iExpected += oProperties.Count;

                try
                {
                    // An exception here is caught and traced, so the lot insert below still runs
                    // even if the property insert fails.
                    iInserted += await BulkInsert(oProperties, oPropertyConverter);                    
                }
                catch (Exception ex)
                {
                    Logger.Trace(
                        string.Format("[{0}:{1}] EXCEPTION E1={2}", nameof(PropertyDataModel), nameof(Populate), ex.ToString())
                        );
                }
            }
            
            if (oLots != null)
            {
                iExpected += oLots.Count;
                            
                try
                {
                    // The lots are inserted with extra arguments passed to BulkInsert, unlike the
                    // property insert above.
                    iInserted += await BulkInsert(oLots, oLotConverter, null, false);                    
                }
                catch (Exception ex)
                {
                    Logger.Trace(
                        string.Format("[{0}:{1}] EXCEPTION E2={2}", nameof(PropertyDataModel), nameof(Populate), ex.ToString())
                        );
                }
            }

            // For example, with 3 properties and 2 lots where the lot insert throws, iInserted is
            // 3 and iExpected is 5, so the result is false.
            bool bSuccess = iInserted == iExpected;

            Logger.Trace(
                string.Format("[{0}:{1}] iInserted={2}", nameof(PropertyDataModel), nameof(Populate), iInserted.ToString())
                );
            Logger.Trace(
                string.Format("[{0}:{1}] iExpected={2}", nameof(PropertyDataModel), nameof(Populate), iExpected.ToString())
                );
            Logger.Trace(
                string.Format("[{0}:{1}] bSuccess={2}", nameof(PropertyDataModel), nameof(Populate), bSuccess.ToString())
                );

            
            return bSuccess;
        }
        #endregion Public Methods

        #region Public Methods

        /// <summary>
        /// Applies each count in turn through the single-item overload below and reports true only
        /// if every update succeeded.
        /// </summary>
        public async Task<bool> UpdateSummaryCountForLot(List<ISummaryCount> oCounts)
        {
            int iUpdated = 0;
            int iExpected = 0;

            if (oCounts != null)
            {
                // A null list leaves iExpected at 0, so the method returns true without touching
                // the database.
                iExpected = oCounts.Count;

                foreach (var item in oCounts)
                {
                    bool bResult = await UpdateSummaryCountForLot(item);

                    if (bResult)
                    {
                        iUpdated++;
                    }
                }
            }

            Logger.Trace(
                string.Format("[{0}:{1}] iExpected={2}", nameof(ViolationDataModel), nameof(UpdateSummaryCountForLot), iExpected.ToString())
                );
            Logger.Trace(
                string.Format("[{0}:{1}] iUpdated={2}", nameof(ViolationDataModel), nameof(UpdateSummaryCountForLot), iUpdated.ToString())
                );
            
            // For example, with 4 counts of which one update fails, iUpdated is 3 and iExpected is
            // 4, so the result is false.
            return iUpdated == iExpected;
        }

        /// <summary>
        /// Copies the waiting count, violation count and timestamp onto the Lot row or rows whose
        /// CompanyLotID matches the count's CompanyLotId.
        /// </summary>
        public async Task<bool> UpdateSummaryCountForLot(ISummaryCount oCount)
        {
            bool bSuccess = false;

            // A null count skips the update and returns false.
            if (oCount != null)
            {
                // The success value is whatever the base Update method reports for this match and
                // change.
                bSuccess = await Update<Lot>(m => m.CompanyLotID == oCount.CompanyLotId, oLotRecord =>
                {
                    oLotRecord.SummaryCountWaiting = oCount.SummaryCountWaiting;
                    oLotRecord.SummaryCountViolation = oCount.SummaryCountViolation;
                    oLotRecord.SummaryCountTimestamp = oCount.SummaryCountTimestamp;
                });
            }
                        
            Logger.Trace(
                    string.Format("[{0}:{1}] bSuccess={2}", nameof(ViolationDataModel), nameof(UpdateSummaryCountForLot), bSuccess.ToString())
                );

            return bSuccess;
        }

        #endregion Public Methods

        // Enumerations

        #region -------------------------------- Enumerations ----------------------------------------------------

        // Property!
        #region Property

        // Query

        public async Task<List<Property>> QueryProperties(int? PropertyID = null)
        {
            List<Property> oResult = null;
            Logger.Trace(
                string.Format("[{0}:{1}]", nameof(PropertyDataModel), nameof(QueryProperties))
                );

            List<Property> oQueryResult = null;

            // When an ID is given, only rows with that PropertyID are returned; otherwise all
            // properties are returned. In both cases the rows are ordered by Name.
            if (PropertyID != null)
            {
                oQueryResult = await Query<Property, string>(f => f.PropertyID == PropertyID.Value, s => s.Name, true);
            }
            else
            {
                oQueryResult = await Query<Property, string>(null, s => s.Name, true);
            }

            if (oQueryResult != null)
            {
                Logger.Trace(
                    string.Format("[{0}:{1}] oQueryResult.Count={2}", nameof(PropertyDataModel), nameof(QueryProperties), oQueryResult.Count.ToString())
                    );
                oResult = oQueryResult;
            }
            else
            {
                // A null query result becomes an empty list, so callers never get null back.
                oResult = new List<Property>();
            }

            Logger.Trace(
                string.Format("[{0}:{1}] Complete", nameof(PropertyDataModel), nameof(QueryProperties))
                );

            return oResult;
        }

        #endregion Property

        // Lot!
        #region Lot

        // Querys

        public async Task<List<Lot>> QueryLots()
        {
            List<Lot> oResult = null;
            
            Logger.Trace(
                string.Format("[{0}:{1}]", nameof(PropertyDataModel), nameof(QueryLots))
                );
            
            List<Lot> oQueryResult = null;
            
            // Reads every Lot row, ordered by Name, with no filter.
            oQueryResult = await Query<Lot, string>(null, s => s.Name, true);
            
            if (oQueryResult != null)
            {
                Logger.Trace(
                    string.Format("[{0}:{1}] oQueryResult.Count={2}", nameof(PropertyDataModel), nameof(QueryLots), oQueryResult.Count.ToString())
                    );
                oResult = oQueryResult;
            }
            else
            {
                oResult = new List<Lot>();
            }
            
            Logger.Trace(
                string.Format("[{0}:{1}] Complete", nameof(PropertyDataModel), nameof(QueryLots))
                );
            
            return oResult;
        }

        /// <summary>
        /// Returns the lots whose CompanyLotID is in the list, ordered by Name. A null or empty
        /// list skips the query and yields an empty list.
        /// </summary>
        public async Task<List<Lot>> QueryLots(List<long> companyLotIDs)
        {
            List<Lot> oResult = null;
            
            Logger.Trace(
                string.Format("[{0}:QueryLots:2] companyLotIDs={1}", nameof(PropertyDataModel), companyLotIDs.ToDebugJson())
                );
            
            List<Lot> oQueryResult = null;

            // Query all requested lots at once.
            if (companyLotIDs?.Count > 0)
            {
                // sqlite-net turns Contains on a local list into an SQL IN clause, so all the IDs
                // are matched in a single query.
                oQueryResult = await Query<Lot, string>(f => companyLotIDs.Contains(f.CompanyLotID), s => s.Name, true);
            }

            if (oQueryResult != null)
            {
                Logger.Trace(
                    string.Format($"[{nameof(PropertyDataModel)}:{nameof(QueryLots)}:2] oQueryResult.Count={oQueryResult?.Count}")
                    );
                oResult = oQueryResult;
            }
            else
            {
                oResult = new List<Lot>();
            }
            
            Logger.Trace(
                string.Format("[{0}:QueryLots:2] Complete", nameof(PropertyDataModel))
                );
            
            return oResult;
        }


        /// <summary>
        /// This is the opposite of QueryLots(list): it returns the lots whose CompanyLotID is not
        /// in the list.
        /// </summary>
        public async Task<List<Lot>> QueryUnmatchedLots(List<long> companyLotIDs)
        {
            List<Lot> oResult = null;
            
            Logger.Trace(
                string.Format("[{0}:{1}] companyLotIDs={2}", nameof(PropertyDataModel), nameof(QueryUnmatchedLots), companyLotIDs.ToDebugJson())
                );
            
            List<Lot> oQueryResult = null;

            // Optimized query to run once and query all at the same time.
            if (companyLotIDs?.Count > 0)
            {
                // The negated Contains becomes NOT IN. When the list is null or empty, the else
                // branch returns every lot through QueryLots(), because no lot can be excluded.
                oQueryResult = await Query<Lot, string>(f => !companyLotIDs.Contains(f.CompanyLotID), s => s.Name, true);
            }
            else
            {
                // If there are no patrol records we should return all.
                oQueryResult = await QueryLots();
            }

            // Both branches can produce null here, and that null is turned into an empty list
            // below.
            if (oQueryResult != null)
            {
                Logger.Trace(
                    string.Format("[{0}:{1}] oQueryResult.Count={2}", nameof(PropertyDataModel), nameof(QueryUnmatchedLots), oQueryResult?.Count)
                    );
                oResult = oQueryResult;
            }
            else
            {
                oResult = new List<Lot>();
            }
            
            Logger.Trace(
                string.Format("[{0}:{1}] Complete", nameof(PropertyDataModel), nameof(QueryUnmatchedLots))
                );
            
            return oResult;
        }

        /// <summary>
        /// Returns the first Lot whose CompanyLotID matches, or null when there is none.
        /// </summary>
        public async Task<Lot> QueryLot(long lCompanyLotID)
        {
            Lot oResult = null;

            Logger.Trace(
                string.Format("[{0}:{1}] lCompanyLotID={2}", nameof(PropertyDataModel), nameof(QueryLot), lCompanyLotID.ToString())
                );

            // QueryFirst returns a single row, so if several rows share this CompanyLotID only one
            // of them is returned.
            Lot oQueryResult = await QueryFirst<Lot>(f => f.CompanyLotID == lCompanyLotID);

            if (oQueryResult != null)
            {
                Logger.Trace(
                    string.Format("[{0}:{1}] Found", nameof(PropertyDataModel), nameof(QueryLot))
                    );
                oResult = oQueryResult;
            }

            Logger.Trace(
                string.Format("[{0}:{1}] Complete", nameof(PropertyDataModel), nameof(QueryLot))
                );

            return oResult;
        }

        /// <summary>
        /// WARNING:  The behavior of this function changed
        /// </summary>
        /// <returns>The lot by lot ID.</returns>
        /// <param name="lLotID">Lot ID.</param>
        public async Task<Lot> QueryLotByLotID(long lLotID)
        {
            Lot oResult = null;

            Logger.Trace(
                string.Format("[{0}:{1}] WARNING - This method is rarely used.  Try QueryLot() instead.", nameof(PropertyDataModel), nameof(QueryLotByLotID))
                );
            
            // This method matches on the LotID column instead of CompanyLotID, so the same number
            // can find a different lot than QueryLot would, or none at all.
            Lot oQueryResult = await QueryFirst<Lot>(f => f.LotID == lLotID);

            if (oQueryResult != null)
            {
                Logger.Trace(
                    string.Format("[{0}:{1}] Found", nameof(PropertyDataModel), nameof(QueryLotByLotID))
                    );
                oResult = oQueryResult;
            }

            Logger.Trace(
                string.Format("[{0}:{1}] Complete", nameof(PropertyDataModel), nameof(QueryLotByLotID))
                );

            return oResult;
        }
                
        #endregion Lot

        // Space!
        #region Space

        // Query

        public async Task<List<Space>> QuerySpaces(int? SpaceID = null)
        {
            // Like the other list queries, this one returns an empty list rather than null.
            List<Space> oResult = null;
            Logger.Trace(
                string.Format("[{0}:{1}]", nameof(PropertyDataModel), nameof(QuerySpaces))
                );

            List<Space> oQueryResult = null;

            if (SpaceID != null)
            {
                // The argument is compared against each Space row's LotID column, and the matches
                // are ordered by Name.
                oQueryResult = await Query<Space, string>(f => f.LotID == SpaceID.Value, s => s.Name, true);
            }
            else
            {
                // With no argument, every Space row is returned, ordered by Name.
                oQueryResult = await Query<Space, string>(null, s => s.Name, true);
            }

            if (oQueryResult != null)
            {
                Logger.Trace(
                    string.Format("[{0}:{1}] oQueryResult.Count={2}", nameof(PropertyDataModel), nameof(QuerySpaces), oQueryResult.Count.ToString())
                    );
                oResult = oQueryResult;
            }
            else
            {
                oResult = new List<Space>();
            }

            Logger.Trace(
                string.Format("[{0}:{1}] Complete", nameof(PropertyDataModel), nameof(QuerySpaces))
                );

            return oResult;
        }

        #endregion Space

        #endregion -------------------------------- Enumerations ------------------------------------------------
    }
}
