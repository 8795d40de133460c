/*
 * Stores and retrieves violation records and their violation types in SQLite, building on the
 * RangerDataModel base class, whose generic QueryFirst, Query, QueryCount, Insert, Update and
 * Delete helpers every method here calls with LINQ expression predicates. CreateTables and
 * DropTables override base hooks to set up or remove the Violation and ViolationType tables. Reads
 * find rows by ViolationID, by OfflineID or by company lot, and QueryViolationSummary builds
 * per-lot counts for a list of caller items. Writes insert rows with a predicate naming the stored
 * rows they relate to, or run an Action on each row matched by ViolationID to overwrite chosen
 * columns. A ViolationID of 0 marks a record known only by its OfflineID, and the delete methods
 * branch on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database.Common;
using QuameFen.Shared.Core.Database.PrivateProperty.Common;
using QuameFen.Shared.Core.Utilities;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Violations
{
    //----------------------------------------------------------------------------
    public class ViolationDataModel : QuameFen.Shared.Core.Database.Common.RangerDataModel
    {
        //----------------------------------------------------------------------------
        public ViolationDataModel() : base()
        {
            Logger.Trace("[ViolationDataModel:ViolationDataModel]");
        }

        //----------------------------------------------------------------------------
        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[ViolationDataModel:CreateTables]");

            // Both tables are created in one sqlite-net call with default flags, and the
            // CreateTablesResult is passed back to the base class unchanged.
            return (await oConn.CreateTablesAsync<Violation, ViolationType>(CreateFlags.None));
        }

        //----------------------------------------------------------------------------
        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[ViolationDataModel:DropTables]");
            // Violation is dropped before ViolationType; each call returns its own int result and
            // both are logged.
            int lResult1 = await oConn.DropTableAsync<Violation>();
            int lResult2 = await oConn.DropTableAsync<ViolationType>();

            Logger.Trace("[ViolationDataModel:DropTables] iResult1=" + lResult1.ToString());
            Logger.Trace("[ViolationDataModel:DropTables] iResult2=" + lResult2.ToString());

            Logger.Trace("[ViolationDataModel:DropTables] FINAL iResult1=" + lResult1.ToString());
            // Only the Violation drop result reaches the caller; the ViolationType result is used
            // for logging alone.
            return (lResult1);
        }

        //----------------------------------------------------------------------------
        public async Task<Violation> QueryViolationByViolationID(long lViolationID)
        {
            Violation oResult = null;

            Logger.Trace("[ViolationDataModel:QueryViolationByViolationID] lViolationID=" + lViolationID.ToString());
            // QueryFirst returns a single match or null, so the branches below only log and pass
            // that value through; a missing row yields null and not an exception.
            var oResults = await this.QueryFirst<Violation>(f => f.ViolationID == lViolationID);
            if (oResults != null)
            {
                Logger.Trace("[ViolationDataModel:QueryViolationByViolationID] Found");
                oResult = oResults;
            }
            else
            {
                Logger.Trace("[ViolationDataModel:QueryViolationByViolationID] Not Found");
                oResult = null;
            }
            Logger.Trace("[ViolationDataModel:QueryViolationByViolationID] Complete");

            return (oResult);
        }

        public async Task<Violation> QueryViolationByOfflineID(string sOfflineID)
        {
            Violation oResult = null;

            // The argument goes through ForceString before the lambda captures it, so the
            // predicate compares OfflineID against the normalized value and not the raw argument,
            // which may be null.
            string sValidatedOfflineID = StringUtilities.ForceString(sOfflineID);
            Logger.Trace("[ViolationDataModel:QueryViolationByOfflineID] sValidatedOfflineID=" + sValidatedOfflineID);
            var oResults = await this.QueryFirst<Violation>(f => ( f.OfflineID == sValidatedOfflineID ) );
            if (oResults != null)
            {
                Logger.Trace("[ViolationDataModel:QueryViolationByOfflineID] Found");
                oResult = oResults;
            }
            else
            {
                Logger.Trace("[ViolationDataModel:QueryViolationByOfflineID] Not Found");
                oResult = null;
            }
            Logger.Trace("[ViolationDataModel:QueryViolationByOfflineID] Complete");

            return (oResult);
        }


        //----------------------------------------------------------------------------
        public async Task<List<Violation>> QueryViolationsByLot(long lCompanyLotID, bool bSortAscending = true)
        {
            List<Violation> oResult = null;

            Logger.Trace("[ViolationDataModel:QueryViolationsByLot] lCompanyLotID=" + lCompanyLotID.ToString());
            // Rows for the lot are ordered by CreatedDate, oldest first by default; passing false
            // for bSortAscending puts the newest first.
            var oFilterResult = await this.Query<Violation, DateTime>(f => ( f.CompanyLotID == lCompanyLotID ), s => s.CreatedDate, bSortAscending);
            if (oFilterResult != null)
            {
                Logger.Trace("[ViolationDataModel:QueryViolationsByLot] Found");
                oResult = oFilterResult;
            }
            else
            {
                // A null result from the base query becomes an empty list, so callers can always
                // read Count or iterate without a null check.
                oResult = new List<Violation>();
            }
            Logger.Trace("[ViolationDataModel:QueryViolationsByLot] oResult.Count=" + oResult.Count.ToString());

            return (oResult);
        }


        //----------------------------------------------------------------------------
        public async Task<List<ViolationType>> QueryViolationTypesByLot(long lCompanyLotID)
        {
            List<ViolationType> oResult = null;

            Logger.Trace("[ViolationDataModel:QueryViolationTypesByLot] lCompanyLotID=" + lCompanyLotID.ToString());
            // Types are always sorted ascending by Description, so lists built from this result
            // come out in alphabetical order.
            var oFilterResult = await this.Query<ViolationType, string>(f => ( f.CompanyLotID == lCompanyLotID ), s => s.Description, true);
            if (oFilterResult != null)
            {
                Logger.Trace("[ViolationDataModel:QueryViolationTypesByLot] Found");
                oResult = oFilterResult;
            }
            else
            {
                // As in QueryViolationsByLot, a null query result becomes an empty list.
                oResult = new List<ViolationType>();
            }
            Logger.Trace("[ViolationDataModel:QueryViolationTypesByLot] oResult.Count=" + oResult.Count.ToString());

            return (oResult);
        }

        protected class ConcreteCompanyLotId : ICompanyLotID { public long CompanyLotID { get; set; } }   // Used in QueryViolationSummary, convert interface to concrete class

        /// <summary>
        /// Runs four count queries per item and returns one summary for each entry in oItems, in
        /// the same order, null entries included; a null list gives an empty result. For example, a
        /// lot with 5 violations, 2 with Status OPPORTUN, 1 WAITING and 1 flagged IsTowNow yields
        /// ViolationCount 5, OpportunityCount 2, WaitingCount 1, TowNowCount 1 and Assigned true.
        /// </summary>
        public async Task<List<ViolationSummary<T>>> QueryViolationSummary<T>(List<T> oItems)  where T : class, ICompanyLotID
        {            
            List<ViolationSummary<T>> oResults = new List<ViolationSummary<T>>();

            if (oItems != null)
            {
                foreach (T oItem in oItems)
                {
                    // The counters start at zero and are only filled when the item is non-null, so
                    // a null item still produces a summary with every count 0 and Assigned false.
                    int iNumViolations = 0;
                    int iNumOpportunities = 0;
                    int iNumWaiting = 0;
                    int iNumTownow = 0;
                    bool bAssigned = false;

                    if (oItem != null)
                    {
                        // The predicates below capture this local copy and not the generic item,
                        // so the expression trees only read CompanyLotID from a known concrete
                        // class.
                        var oConcreteItem = new ConcreteCompanyLotId() { CompanyLotID = oItem.CompanyLotID };  // Used in QueryViolationSummary, convert interface to concrete class

                        System.Linq.Expressions.Expression<Func<Violation, bool>> oMatchCompany = f => f.CompanyLotID == oConcreteItem.CompanyLotID;
                        // Status matching compares exact strings, so a stored status that differs
                        // in case or spacing is not counted.
                        System.Linq.Expressions.Expression<Func<Violation, bool>> oMatchOpportunityStatus = f => f.Status == "OPPORTUN";
                        System.Linq.Expressions.Expression<Func<Violation, bool>> oMatchWaitingStatus = f => f.Status == "WAITING";
                        System.Linq.Expressions.Expression<Func<Violation, bool>> oMatchTowNow = f => f.IsTowNow == true;

                        Logger.Trace("[ViolationDataModel:QueryNumberOfViolationsForPatrols] oItem.CompanyLotID=" + oItem.CompanyLotID.ToString());
                        // The single-predicate count covers every violation of the lot whatever
                        // its status or IsDeleted flag, and Assigned is simply whether that count
                        // is above zero.
                        iNumViolations = await QueryCount(oMatchCompany);
                        bAssigned = ( iNumViolations > 0 );

                        // Each list pairs the lot predicate with one extra condition and goes to
                        // the list overload of QueryCount, so each count is a subset of the lot's
                        // rows.
                        iNumOpportunities = await QueryCount(new List<System.Linq.Expressions.Expression<Func<Violation, bool>>>() { oMatchCompany, oMatchOpportunityStatus });
                        iNumWaiting = await QueryCount(new List<System.Linq.Expressions.Expression<Func<Violation, bool>>>() { oMatchCompany, oMatchWaitingStatus });

                        iNumTownow = await QueryCount(new List<System.Linq.Expressions.Expression<Func<Violation, bool>>>() { oMatchCompany, oMatchTowNow } );
                    }

                    Logger.Trace("[ViolationDataModel:QueryNumberOfViolationsForPatrols] iNumViolations=" + iNumViolations.ToString());
                    // Item holds the caller's original object, not the concrete copy, so callers
                    // get back the same instances they passed in.
                    oResults.Add(new ViolationSummary<T>() { Item=oItem,  ViolationCount=iNumViolations, OpportunityCount=iNumOpportunities, WaitingCount=iNumWaiting, Assigned=bAssigned, TowNowCount=iNumTownow });
                }
            }

            Logger.Trace("[ViolationDataModel:QueryNumberOfViolationsForPatrols] oResults.Count=" + oResults.Count.ToString());

            return (oResults);
        }


        //----------------------------------------------------------------------------
        public async Task<bool> InsertViolationTypes(long lCompanyLotID, List<ViolationType> oViolationTypes)
        {
            bool bResult = false;

            Logger.Trace("[ViolationDataModel:InsertViolationTypes]");

            if (oViolationTypes != null)
            {
                // Every row passed in is inserted with a predicate matching all stored types of
                // the same lot, the lot being given separately from the CompanyLotID set on each
                // row.
                bResult = await this.Insert<ViolationType>(oViolationTypes, d => ( d.CompanyLotID == lCompanyLotID ));
            }

            Logger.Trace("[ViolationDataModel:InsertViolationTypes] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> InsertViolations(long lCompanyLotID, List<Violation> oViolations)
        {
            bool bResult = false;

            Logger.Trace("[ViolationDataModel:InsertViolations]");

            // A null list skips the database entirely and reports false; an empty list is still
            // handed to the base Insert.
            if (oViolations != null)
            {
                // Same pattern as InsertViolationTypes: the lot predicate matches every stored
                // violation of lCompanyLotID, including rows with ViolationID 0.
                bResult = await this.Insert<Violation>(oViolations, d => ( d.CompanyLotID == lCompanyLotID ));
            }

            Logger.Trace("[ViolationDataModel:InsertViolations] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> InsertViolation(Violation oViolation)
        {
            bool bResult = false;

            Logger.Trace("[ViolationDataModel:InsertViolation]");
            if (oViolation != null)
            {
                System.Linq.Expressions.Expression<Func<Violation, bool>> oManageViolationPredicate = null;
                // The OR branch is chosen only when HistoricalOfflineID is non-null and non-empty.
                // For example, a violation with ViolationID 42 and HistoricalOfflineID X yields a
                // predicate matching the stored row with ViolationID 42 and also the row whose
                // OfflineID is X.
                if (oViolation.HistoricalOfflineID != null && oViolation.HistoricalOfflineID.Length > 0)
                {
                    // Delete by unique offline table or by historical offline ID using OR
                    oManageViolationPredicate = d => (d.ViolationID == oViolation.ViolationID || d.OfflineID == oViolation.HistoricalOfflineID);
                    Logger.Trace("[ViolationDataModel:InsertViolation] Delete HistoricalOfflineID, if found");
                } else { 
                    // Do not delete by offline table id
                    oManageViolationPredicate = d => (d.ViolationID == oViolation.ViolationID);
                    Logger.Trace("[ViolationDataModel:InsertViolation] Do not delete HistoricalOfflineID");
                }

                // The predicate is built from the incoming object's own values, which the lambda
                // captures, so it reads them as they stand when the base Insert evaluates it.
                bResult = await this.Insert<Violation>(oViolation, oManageViolationPredicate);
            }

            Logger.Trace("[ViolationDataModel:InsertViolation] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        public async Task<bool> InsertOfflineViolation(Violation oViolation)
        {
            bool bResult = false;

            Logger.Trace("[ViolationDataModel:InsertViolation]");
            if (oViolation != null)
            {
                // Here rows are matched only by OfflineID, which suits records whose ViolationID
                // is still 0; ViolationID plays no part in the predicate.
                bResult = await Insert(oViolation, d => d.OfflineID == oViolation.OfflineID);
            }

            Logger.Trace("[ViolationDataModel:InsertViolation] bSuccess=" + bResult.ToString());
            return (bResult);
        }



        //----------------------------------------------------------------------------
        public async Task<bool> UpdateViolation(Violation oViolation)
        {
            bool bResult = false;

            Logger.Trace("[ViolationDataModel:UpdateViolation]");
            if (oViolation != null)
            {
                // Copies the listed columns from the incoming object onto each stored row whose
                // ViolationID matches. Columns left out of the list, such as TowJobStatusID,
                // TowJobStatusTime, the TowJobSecond status columns, IsPinned and the alert and
                // signature timestamps, keep their stored values, so a new column must be added
                // here to be carried by a full update.
                Action<Violation> oUpdate = oViolationRecord =>
                {
                    oViolationRecord.OfflineID = oViolation.OfflineID;
                    oViolationRecord.HistoricalOfflineID = oViolation.HistoricalOfflineID;
                    oViolationRecord.ViolationTypeID = oViolation.ViolationTypeID;
                    oViolationRecord.PatrolJobID = oViolation.PatrolJobID;
                    oViolationRecord.CompanyID = oViolation.CompanyID;
                    oViolationRecord.CompanyLotID = oViolation.CompanyLotID;
                    oViolationRecord.VehicleID = oViolation.VehicleID;
                    oViolationRecord.SessionID = oViolation.SessionID;
                    oViolationRecord.Username = oViolation.Username;
                    oViolationRecord.Space = oViolation.Space;
                    oViolationRecord.StatusTime = oViolation.StatusTime;
                    oViolationRecord.Category = oViolation.Category;
                    oViolationRecord.DriverNotes = oViolation.DriverNotes;
                    oViolationRecord.Latitude = oViolation.Latitude;
                    oViolationRecord.Longitude = oViolation.Longitude;
                    oViolationRecord.GpsTime = oViolation.GpsTime;
                    oViolationRecord.VehicleYear = oViolation.VehicleYear;
                    oViolationRecord.VehicleColor = oViolation.VehicleColor;
                    oViolationRecord.VehicleMake = oViolation.VehicleMake;
                    oViolationRecord.VehicleModel = oViolation.VehicleModel;
                    oViolationRecord.Vin = oViolation.Vin;
                    oViolationRecord.License = oViolation.License;
                    oViolationRecord.LicenseState = oViolation.LicenseState;
                    oViolationRecord.DisallowmentRuleID = oViolation.DisallowmentRuleID;
                    oViolationRecord.Status = oViolation.Status;
                    oViolationRecord.WarningTagRequiredFlag = oViolation.WarningTagRequiredFlag;
                    oViolationRecord.UserEntryFlag = oViolation.UserEntryFlag;
                    oViolationRecord.PreapprovalRequiredFlag = oViolation.PreapprovalRequiredFlag;
                    oViolationRecord.AttendanceRequiredFlag = oViolation.AttendanceRequiredFlag;
                    oViolationRecord.GracePeriod = oViolation.GracePeriod;
                    oViolationRecord.DocumentsAvailableFlag = oViolation.DocumentsAvailableFlag;
                    oViolationRecord.WarningTagTime = oViolation.WarningTagTime;
                    oViolationRecord.PreapprovalUsername = oViolation.PreapprovalUsername;
                    oViolationRecord.PreapprovalTime = oViolation.PreapprovalTime;
                    oViolationRecord.LastApprovalNoticeTime = oViolation.LastApprovalNoticeTime;
                    // HistoricalOfflineID was already copied above; assigning it again writes the
                    // same value.
                    oViolationRecord.HistoricalOfflineID = oViolation.HistoricalOfflineID;
                    oViolationRecord.CreatedDate = oViolation.CreatedDate;
                    oViolationRecord.OpportunityTime = oViolation.OpportunityTime;
                    oViolationRecord.OpportunityTimeCalculated = oViolation.OpportunityTimeCalculated;
                    oViolationRecord.CancelledTime = oViolation.CancelledTime;
                    oViolationRecord.TowJobID = oViolation.TowJobID;
                    oViolationRecord.TowJobHostStatusID = oViolation.TowJobHostStatusID;
                    oViolationRecord.TowJobHostStatusDescription = oViolation.TowJobHostStatusDescription;
                    oViolationRecord.TowJobAssignedDriverNumber = oViolation.TowJobAssignedDriverNumber;
                    oViolationRecord.TowJobAssignedDriverName = oViolation.TowJobAssignedDriverName;
                    oViolationRecord.TowJobAssignedTruckNumber = oViolation.TowJobAssignedTruckNumber;
                    oViolationRecord.IsDeleted = oViolation.IsDeleted;
                    oViolationRecord.LotName = oViolation.LotName;
                    oViolationRecord.ViolationDescription = oViolation.ViolationDescription;
                    oViolationRecord.JobStatus = oViolation.JobStatus;
                    oViolationRecord.DriverUsername = oViolation.DriverUsername;
                    oViolationRecord.VehicleDescription = oViolation.VehicleDescription;
                    oViolationRecord.CaseNumber = oViolation.CaseNumber;
                    oViolationRecord.CaseNumberTime = oViolation.CaseNumberTime;
                    oViolationRecord.IsTowNow = oViolation.IsTowNow;
                    oViolationRecord.OutcomeBootingFlag = oViolation.OutcomeBootingFlag;
                    oViolationRecord.TowJobBootID = oViolation.TowJobBootID;
                    oViolationRecord.TowJobIsDeleted = oViolation.TowJobIsDeleted;
                    oViolationRecord.TowJobSecondJobID = oViolation.TowJobSecondJobID;
                    oViolationRecord.TowJobSecondHostStatusID = oViolation.TowJobSecondHostStatusID;
                    oViolationRecord.TowJobSecondHostStatusDescription = oViolation.TowJobSecondHostStatusDescription;
                    oViolationRecord.TowJobSecondIsDeleted = oViolation.TowJobSecondIsDeleted;
                    oViolationRecord.WarningTaggedFlag = oViolation.WarningTaggedFlag;

                };
                // Only ViolationID selects the row and it is never overwritten, so this cannot
                // move data to another record; if no row has that ID, no row is changed.
                bResult = await this.Update<Violation>(m => ( m.ViolationID == oViolation.ViolationID ), oUpdate);
            }

            Logger.Trace("[ViolationDataModel:UpdateViolation] bSuccess=" + bResult.ToString());
            return (bResult);
        }


        //----------------------------------------------------------------------------
        public async Task<bool> UpdateViolationStatus(Violation oViolation, string sNewStatus, DateTime dNewStatusTime, string sDriverNotes)
        {
            bool bResult = false;

            Logger.Trace("[ViolationDataModel:UpdateViolationStatus:2] ");
            if (oViolation != null)
            {
                // A null violation returns false without reaching the database; otherwise only its
                // ViolationID is used, so the rest of the passed object is ignored.
                bResult = await this.UpdateViolationStatus(oViolation.ViolationID, sNewStatus, dNewStatusTime, sDriverNotes);
            }

            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> UpdateViolationStatus(long lViolationID, string sNewStatus, DateTime dNewStatusTime, string sDriverNotes)
        {
            Logger.Trace("[ViolationDataModel:UpdateViolationStatus] lViolationID=" + lViolationID.ToString());
            // The NULL!! fallback only affects this log line; the stored status below uses
            // ForceString without that fallback text.
            Logger.Trace("[ViolationDataModel:UpdateViolationStatus] sStatus=" + StringUtilities.ForceString(sNewStatus, "NULL!!"));

            Action<Violation> oUpdate = oViolationRecord =>
            {
                // Status and StatusTime are always overwritten, while DriverNotes changes only
                // when a non-null string is passed, so null keeps existing notes and an empty
                // string clears them.
                oViolationRecord.Status = StringUtilities.ForceString(sNewStatus);
                oViolationRecord.StatusTime = dNewStatusTime;
                if ( sDriverNotes != null )
                {
                    oViolationRecord.DriverNotes = sDriverNotes;
                }
            };
            return (await this.Update<Violation>(m => ( m.ViolationID == lViolationID ), oUpdate));
        }


        //----------------------------------------------------------------------------
        public async Task<bool> UpdateViolationTowJobStatus(Violation oViolation, long lNewTowJobStatus, DateTime dNewStatusTime, string sBootID, string sDroppedFee, long? lLotID, string sTicketNumber, string sDriverNotes) 
        {
            bool bResult = false;

            Logger.Trace("[ViolationDataModel:UpdateViolationTowJobStatus:2] ");
            if (oViolation != null)
            {
                // Like the status wrapper, a null violation returns false and only ViolationID is
                // forwarded.
                bResult = await this.UpdateViolationTowJobStatus(oViolation.ViolationID, lNewTowJobStatus, dNewStatusTime, sBootID, sDroppedFee, lLotID, sTicketNumber, sDriverNotes);
            }

            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> UpdateViolationTowJobStatus(long lViolationID, long lNewTowJobStatus, DateTime dNewStatusTime, string sBootID, string sDroppedFee, long? lLotID, string sTicketNumber, string sDriverNotes) 
        {
            Logger.Trace("[ViolationDataModel:UpdateViolationTowJobStatus] lViolationID=" + lViolationID.ToString());
            Logger.Trace("[ViolationDataModel:UpdateViolationTowJobStatus] lNewTowJobStatus=" + lNewTowJobStatus.ToString());

            Action<Violation> oUpdate = oViolationRecord =>
            {
                // Status ID and time are always written; each optional argument below is written
                // only when non-null, letting callers send only what changed. For example, passing
                // null for sBootID and sTicketNumber but 7 for lLotID changes TowJobLotID to 7 and
                // leaves the boot ID and ticket number as stored.
                oViolationRecord.TowJobStatusID = lNewTowJobStatus;
                oViolationRecord.TowJobStatusTime = dNewStatusTime;
                if (sBootID != null)
                {
                    oViolationRecord.TowJobBootID = sBootID;
                }
                if (sDroppedFee != null)
                {
                    oViolationRecord.TowJobDroppedFee = sDroppedFee;
                }
                // The lot ID is a nullable long, so HasValue rather than a null check decides
                // whether TowJobLotID is written.
                if (lLotID.HasValue)
                {
                    oViolationRecord.TowJobLotID = lLotID.Value;
                }
                if (sTicketNumber != null)
                {
                    oViolationRecord.TowJobTicketNumber = sTicketNumber;
                }
                if (sDriverNotes != null)
                {
                    oViolationRecord.TowJobDriverNotes = sDriverNotes;
                }
            };
            return (await this.Update<Violation>(m => ( m.ViolationID == lViolationID ), oUpdate));
        }

        public async Task<bool> UpdateViolationTowJobSecondStatus(Violation violation, long towJobStatus, DateTime towJobStatusTime, string bootID, string unbootingFee, string ticketNumber, string driverNotes)
        {
            var ok = false;

            Logger.Trace("[ViolationDataModel:UpdateViolationTowJobSecondStatus:2] ");
            if (violation != null)
            {
                // Same unwrap as the other wrappers: null gives false, otherwise only ViolationID
                // is passed on.
                ok = await UpdateViolationTowJobSecondStatus(violation.ViolationID, towJobStatus, towJobStatusTime, bootID, unbootingFee, ticketNumber, driverNotes);
            }

            return ok;
        }

        //Tow Job Second status
        public async Task<bool> UpdateViolationTowJobSecondStatus(long violationID, long towJobStatus, DateTime towJobStatusTime, string bootID, string unbootingFee, string ticketNumber, string driverNotes)
        {
            Logger.Trace($"[ViolationDataModel:UpdateViolationTowJobSecondStatus] violationID={violationID}");
            Logger.Trace($"[ViolationDataModel:UpdateViolationTowJobSecondStatus] towJobStatus={towJobStatus}");

            Action<Violation> update = oViolationRecord =>
            {
                // Writes the second status and time unconditionally and the optional strings only
                // when non-null, as in UpdateViolationTowJobStatus.
                oViolationRecord.TowJobSecondStatusID = towJobStatus;
                oViolationRecord.TowJobSecondStatusTime = towJobStatusTime;
                if (bootID != null)
                {
                    // The boot ID goes to TowJobBootID, the same column
                    // UpdateViolationTowJobStatus and UpdateViolation write, so whichever update
                    // runs last wins.
                    oViolationRecord.TowJobBootID = bootID;
                }
                if (unbootingFee != null)
                {
                    oViolationRecord.TowJobSecondUnbootingFee = unbootingFee;
                }
                if (ticketNumber != null)
                {
                    oViolationRecord.TowJobSecondTicketNumber = ticketNumber;
                }
                if (driverNotes != null)
                {
                    oViolationRecord.TowJobSecondDriverNotes = driverNotes;
                }
            };
            return await Update<Violation>(m => m.ViolationID == violationID, update);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> UpdateViolationDetail(Violation oViolation, string sVehicleYear, string sVehicleColor, string sVehicleMake, string sVehicleModel, string sVIN, string sLicensePlate, string sLicenseState, string sCaseNumber, string sSpace, bool isTagged)
        {
            bool bResult = false;

            Logger.Trace("[ViolationDataModel:UpdateViolationDetail:2] ");
            if (oViolation != null)
            {
                // Only ViolationID is taken from the passed object; every detail value comes from
                // the separate arguments.
                bResult = await this.UpdateViolationDetail(oViolation.ViolationID, sVehicleYear, sVehicleColor, sVehicleMake, sVehicleModel, sVIN, sLicensePlate, sLicenseState, sCaseNumber, sSpace, isTagged);
            }

            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> UpdateViolationDetail(long lViolationID, string sVehicleYear, string sVehicleColor, string sVehicleMake, string sVehicleModel, string sVIN, string sLicensePlate, string sLicenseState, string sCaseNumber, string sSpace, bool isTagged)
        {   
            Logger.Trace("[ViolationDataModel:UpdateViolationTowJobStatus] lViolationID=" + lViolationID.ToString());

            // Unlike the status updates, every argument is written even when null, so a null
            // passes straight into that column.
            Action<Violation> oUpdate = oViolationRecord =>
            {
                oViolationRecord.VehicleYear = sVehicleYear;
                oViolationRecord.VehicleColor = sVehicleColor;
                oViolationRecord.VehicleMake = sVehicleMake;
                oViolationRecord.VehicleModel = sVehicleModel;
                // This runs after year, color, make and model are assigned, so the description is
                // built from the new values; moving it above those four lines would build it from
                // the old ones. Vin and the plate fields are assigned after it.
                oViolationRecord.VehicleDescription = oViolationRecord.GenerateVehicleDescription();
                oViolationRecord.Vin = sVIN;
                oViolationRecord.License = sLicensePlate;
                oViolationRecord.LicenseState = sLicenseState;
                oViolationRecord.CaseNumber = sCaseNumber;
                oViolationRecord.Space = sSpace;
                oViolationRecord.WarningTaggedFlag = isTagged;
            };
            return (await this.Update<Violation>(m => ( m.ViolationID == lViolationID ), oUpdate));
        }


        //----------------------------------------------------------------------------
        public async Task<bool> UpdateLastAlertDateTime(long lViolationID)
        {
            Logger.Trace("[ViolationDataModel:UpdateLastAlertDateTime] lViolationID=" + lViolationID.ToString());

            // The timestamp update is done by the generic base helper; this method only supplies
            // the ViolationID predicate.
            return (await this.UpdateLastAlertDateTime<Violation>(m => ( m.ViolationID == lViolationID )));
        }

        public async Task<bool> UpdateLastApprovedSignatureDateTime(long lViolationID)
        {
            bool bResult = false;

            Logger.Trace("[RangerDataModel:UpdateLastApprovedSignatureDateTime]");
            Action<Violation> oUpdate = oRecord =>
            {
                // DateTime.Now is read inside the action, so the stored time is local time at the
                // moment the base Update applies it, not when this method was called.
                oRecord.LastApprovedSignatureDateTime = DateTime.Now;
            };
            bResult = await this.Update<Violation>(m => ( m.ViolationID == lViolationID ), oUpdate);

            Logger.Trace("[RangerDataModel:UpdateLastApprovedSignatureDateTime] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        public async Task<bool> UpdatePinned(long lViolationID, bool isPinned)
        {
            bool bResult = false;

            Logger.Trace("[RangerDataModel:UpdatePinned]");
            Action<Violation> oUpdate = oRecord =>
            {
                // Sets only IsPinned; UpdateViolation leaves this column alone, so a later full
                // update keeps the pin state.
                oRecord.IsPinned = isPinned;
            };
            bResult = await this.Update<Violation>(m => ( m.ViolationID == lViolationID ), oUpdate);

            Logger.Trace("[RangerDataModel:UpdatePinned] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        public async Task<bool> UpdateLastTowNowAlertDateTime(long lViolationID)
        {
            bool bResult = false;

            Logger.Trace("[RangerDataModel:UpdateLastTowNowAlertDateTime]");
            Action<Violation> oUpdate = oRecord =>
            {
                // Same pattern as the signature timestamp: local time taken when the action runs
                // on the matched row.
                oRecord.LastTowNowAlertDateTime = DateTime.Now;
            };
            bResult = await this.Update<Violation>(m => ( m.ViolationID == lViolationID ), oUpdate);

            Logger.Trace("[RangerDataModel:UpdateLastTowNowAlertDateTime] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> DeleteViolationTypes(long lCompanyLotID)
        {
            bool bResult = false;

            Logger.Trace("[ViolationDataModel:DeleteViolationTypes]");

            // Removes every type of the lot in one predicate; it returns the base Delete result,
            // which this method does not interpret.
            bResult = await this.Delete<ViolationType>(d => ( d.CompanyLotID == lCompanyLotID ));

            Logger.Trace("[ViolationDataModel:DeleteViolationTypes] bSuccess=" + bResult.ToString());
            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> DeleteViolations(long lCompanyLotID, bool deleteOffLineViolations = false)
        {
            bool bResult = false;

            Logger.Trace($"[ViolationDataModel:DeleteViolations] deleteOffLineViolations={deleteOffLineViolations}");
            // With the flag set, every violation of the lot is removed, including rows with
            // ViolationID 0 that exist only by OfflineID.
            if (deleteOffLineViolations == true )
            {
                bResult = await this.Delete<Violation>(d => ( d.CompanyLotID == lCompanyLotID ));
            } else  { 
                // Both predicates go as a list to the base Delete, so the delete targets the lot's
                // rows with a nonzero ViolationID and skips rows known only by OfflineID.
                var queryPredicates = new List<System.Linq.Expressions.Expression<Func<Violation, bool>>>();
                queryPredicates.Add(d => ( d.CompanyLotID == lCompanyLotID ));
                queryPredicates.Add(d => ( d.ViolationID != 0 ));
                bResult = await this.Delete<Violation>(queryPredicates);
            }
            Logger.Trace($"[ViolationDataModel:DeleteViolations] bSuccess={bResult}");
            return (bResult);
        }

        //----------------------------------------------------------------------------
        public async Task<bool> DeleteViolation(Violation oViolation)
        {
            bool bResult = false;

            if (oViolation != null)
            {
                // A null violation returns false with no database call; otherwise deletion is by
                // ViolationID only.
                bResult = await this.DeleteViolation(oViolation.ViolationID);
            }

            return (bResult);
        }

        public async Task<bool> DeleteViolation(long lViolationID)
        {
            // When lViolationID is 0 this predicate matches every row without a server ID, which
            // is why DeleteOldIsDeletedViolations routes such rows to DeleteOfflineViolation.
            return (await this.Delete<Violation>(d => ( d.ViolationID == lViolationID )));
        }

        public async Task<bool> DeleteOfflineViolation(string sOfflineID)
        {
            // Matches by exact OfflineID, so it removes every stored row sharing that ID.
            return (await this.Delete<Violation>(d => ( d.OfflineID == sOfflineID )));
        }

        /// <summary>
        /// Delete IsDeleted violations with one of the given statuses after a timespan
        /// </summary>
        /// <returns>Num of IsDeleted violation records deleted.</returns>
        public async Task<int> DeleteOldIsDeletedViolations(List<string> status, TimeSpan expiration)
        {
            // numMatched counts every non-null IsDeleted row read, whatever its status or age;
            // numDeleted counts only the rows passed to a delete call.
            var numMatched = 0;
            var numDeleted = 0;
            Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations]");
            // A null status list becomes empty, so no row passes the Contains check and nothing is
            // deleted, though rows are still read and counted.
            status = status ?? new List<string>();
            // All IsDeleted rows across every lot are loaded and filtered in memory, because the
            // status and age tests below run on the returned objects.
            var violations = await this.Query<Violation>(f => f.IsDeleted == true);
            Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] oQueryResult.Count={violations?.Count}");
            if (violations != null)
            {
                // One now value is taken before the loop, so every row is measured against the
                // same instant.
                var now = DateTime.Now;
                foreach (Violation violation in violations)
                {
                    if (violation != null)
                    {
                        numMatched++;
                        Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] violation.Status={violation?.Status}");
                        if (!string.IsNullOrEmpty(violation.Status) && status.Contains(violation.Status))
                        {
                            // Rows with no StatusTime have no age and are never deleted here,
                            // however old they are.
                            if (violation.StatusTime.HasValue)
                            {
                                var age = now - violation.StatusTime.Value;
                                Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] age={age} expiration={expiration}");
                                // The limit is inclusive. For example, with expiration of 2 days
                                // and StatusTime 3 days before now, age is 3 days, 3 >= 2, so the
                                // row is deleted; at exactly 2 days it is also deleted.
                                if (age >= expiration)
                                {
                                    Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] DELETE THIS VIOLATION.  violation.ViolationID={violation.ViolationID}");
                                    // A ViolationID of 0 would make DeleteViolation match every
                                    // row without a server ID, so such rows are removed by their
                                    // own OfflineID instead.
                                    if (violation.ViolationID == 0)
                                    {
                                        await DeleteOfflineViolation(violation.OfflineID);
                                    }
                                    else
                                    {
                                        await DeleteViolation(violation);
                                    }
                                    // The count rises after the delete call whatever that call
                                    // returned, so the result counts attempted deletions.
                                    numDeleted++;
                                }
                            }
                        }
                    }
                }
            }
            Logger.Trace($"[ViolationDataModel:DeleteOldIsDeletedViolations] numMatched={numMatched}, numDeleted={numDeleted}");
            return (numDeleted);
        }
    }
}
