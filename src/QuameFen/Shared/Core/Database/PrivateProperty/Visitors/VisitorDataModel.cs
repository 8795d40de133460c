/*
 * Keeps visitor vehicle records for a lot in a local SQLite table. Visitor is the row shape, and
 * VisitorDataModel creates and drops its table and wraps the base query, insert, update and delete
 * helpers. Every lookup, change and removal matches on VisitorID, not on the auto-incremented
 * VisitorInternalID. Each overload that takes a Visitor object reads its VisitorID and forwards to
 * the ID-based version; for a null object it returns false without touching the database.
 */
using BririDex.Shared.Core.Common.Interfaces;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Database.Exceptions;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Common.Extensions;
using QuameFen.Shared.Core.Database.Common;
using QuameFen.Shared.Core.Database.PrivateProperty.Payments;
using QuameFen.Shared.Core.Database.PrivateProperty.Tokens;
using QuameFen.Shared.Core.WebServices.LotManager.GetTokenInfo;
using QuameFen.Shared.Core.WebServices.ProxyProcessor.ChargeSelection;
using QuameFen.Shared.Core.WebServices.ProxyProcessor.Initiate;
using QuameFen.Shared.Extensions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using QuameFen.Shared.Core.Database.Core.Tables;
using BririDex.Shared.Core.Security;
using QuameFen.Shared.Core.WebServices.LotManager.ServiceSession.Parameters;
using QuameFen.Shared.Core.Support.Security;
using QuameFen.Shared.Core.Customization;
using QuameFen.Shared.Common.Caching;
using QuameFen.Shared.Common.Grouping;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Visitors
{
    public class Visitor : BaseTable
    {
        /// <summary>
        /// Local row key that SQLite assigns on insert; nothing in the data model reads it, because
        /// all matching uses VisitorID.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int32 VisitorInternalID { get; set; }

        /// <summary>
        /// Every query, insert key, update and delete in VisitorDataModel matches on this
        /// identifier, so it is indexed for those lookups.
        /// </summary>
        [Indexed]
        public Int64 VisitorID { get; set; }

        [Indexed]
        public Guid VisitorGuid { get; set; }

        [Indexed]
        public Int64 CompanyLotID { get; set; }

        public Int64 ViolationTypeID { get; set; }

        [Indexed]
        public String LicencePlate { get; set; }

        public String LicenceState { get; set; }

        /// <summary>
        /// CreatedDate sets the order of lot listings. Status and StatusDate are the pair that the
        /// status update methods always rewrite together.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public DateTime StatusDate { get; set; }
        public String Status { get; set; }
    }

    public class VisitorDataModel : RangerDataModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VisitorDataModel() : base()
        {
            Logger.Trace("[VisitorDataModel:VisitorDataModel]");
        }

        protected async override Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[VisitorDataModel:CreateTables]");

            CreateTableResult oCreateResult = await oConn.CreateTableAsync<Visitor>(CreateFlags.None);

            return Convert<Visitor>(oCreateResult);
        }

        protected async override Task<Int32> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[VisitorDataModel:DropTables]");

            Int32 iResult1 = await oConn.DropTableAsync<Visitor>();

            Logger.Trace("[VisitorDataModel:DropTables] iResult1=" + iResult1.ToString());

            Int32 iResult = (iResult1);

            Logger.Trace("[VisitorDataModel:DropTables] FINAL iResult1=" + iResult1.ToString());

            return iResult;
        }
        
        /// <summary>
        /// Returns the first row whose VisitorID matches, or null when none does. Callers must
        /// check for null here, unlike with the lot listing, which returns an empty list.
        /// </summary>
        public async Task<Visitor> QueryVisitorByVisitorID(Int64 lVisitorID)
        {
            Visitor oResult = null;

            Logger.Trace("[VisitorDataModel:QueryVisitorByVisitorID] lVisitorID=" + lVisitorID.ToString());

            Visitor oQueryResult = await QueryFirst<Visitor>(n => n.VisitorID == lVisitorID);

            if (oQueryResult != null)
            {
                Logger.Trace("[VisitorDataModel:QueryVisitorByVisitorID] Found");

                oResult = oQueryResult;
            }
            else
            {
                Logger.Trace("[VisitorDataModel:QueryVisitorByVisitorID] Not Found");

                oResult = null;
            }

            Logger.Trace("[VisitorDataModel:QueryVisitorByVisitorID] Complete");

            return oResult;
        }

        /// <summary>
        /// Lists a lot's visitors ordered by CreatedDate. A null result from the base Query becomes
        /// an empty list, so reading Count afterwards is safe from null.
        /// </summary>
        public async Task<List<Visitor>> QueryVisitorsByLot(Int64 lCompanyLotID)
        {
            List<Visitor> oResult = null;

            Logger.Trace("[VisitorDataModel:QueryVisitorsByLot] lCompanyLotID=" + lCompanyLotID.ToString());

            List<Visitor> oQueryResult = await Query<Visitor, DateTime>(n => n.CompanyLotID == lCompanyLotID, c => c.CreatedDate, true);

            if (oQueryResult != null)
            {
                Logger.Trace("[VisitorDataModel:QueryVisitorsByLot] Found");

                oResult = oQueryResult;
            }
            else
            {
                oResult = new List<Visitor>();
            }

            Logger.Trace("[VisitorDataModel:QueryVisitorsByLot] oResult.Count=" + oResult.Count.ToString());

            return oResult;
        }

        public async Task<Boolean> InsertVisitor(Visitor oVisitor)
        {
            Boolean bSuccess = false;

            Logger.Trace("[VisitorDataModel:InsertVisitor]");

            if (oVisitor != null)
            {
                // The key expression captures oVisitor, so it matches on that object's VisitorID
                // as it stands when Insert evaluates the expression.
                Expression<Func<Visitor, bool>> oWhereKey = null; 

                oWhereKey = (d => d.VisitorID == oVisitor.VisitorID);

                bSuccess = await Insert<Visitor>(oVisitor, oWhereKey);
            }

            Logger.Trace("[VisitorDataModel:InsertVisitor] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        public async Task<Boolean> UpdateVisitor(Visitor oVisitor)
        {
            Boolean bSuccess = false;
            
            Logger.Trace("[VisitorDataModel:UpdateVisitor]");

            if (oVisitor != null)
            {
                // Copies only the plate, state, status and status date onto the stored record.
                // VisitorGuid, CompanyLotID, ViolationTypeID and CreatedDate are left as stored,
                // so changes to those on oVisitor have no effect here.
                Action<Visitor> oChangeFields = (oVisitorRecord => 
                {
                    oVisitorRecord.LicencePlate = oVisitor.LicencePlate;
                    oVisitorRecord.LicenceState = oVisitor.LicenceState;
                    oVisitorRecord.Status = oVisitor.Status;
                    oVisitorRecord.StatusDate = oVisitor.StatusDate;

                    return;
                });

                // Records are selected by VisitorID, and the boolean comes straight from the base
                // Update.
                bSuccess = await Update<Visitor>(m => m.VisitorID == oVisitor.VisitorID, oChangeFields);
            }

            Logger.Trace("[VisitorDataModel:UpdateVisitor] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        /// <summary>
        /// Convenience overload: a null visitor returns false, and any other visitor forwards its
        /// VisitorID to the ID-based overload below.
        /// </summary>
        public async Task<Boolean> UpdateVisitorStatus(Visitor oVisitor, String sNewStatus, DateTime dNewStatusTime)
        {
            Boolean bSuccess = false;

            Logger.Trace("[VisitorDataModel:UpdateVisitorStatus:2] ");

            if (oVisitor != null)
            {
                bSuccess = await UpdateVisitorStatus(oVisitor.VisitorID, sNewStatus, dNewStatusTime);
            }

            return bSuccess;
        }

        public async Task<Boolean> UpdateVisitorStatus(Int64 lVisitorID, String sNewStatus, DateTime dNewStatusTime)
        {
            Logger.Trace("[VisitorDataModel:UpdateVisitorStatus] lVisitorID=" + lVisitorID.ToString());
            // The trace calls ForceString with a "NULL!!" argument, while the stored value is
            // taken from ForceString with no argument, so the logged text and the saved status are
            // produced differently.
            Logger.Trace("[VisitorDataModel:UpdateVisitorStatus] sStatus=" + sNewStatus.ForceString("NULL!!"));

            // Status and StatusDate change together so that the date records when the current
            // status was set; all other fields stay as stored.
            Action<Visitor> oChangeFields = (oVisitorRecord =>
            {
                oVisitorRecord.Status = sNewStatus.ForceString();
                oVisitorRecord.StatusDate = dNewStatusTime;

                return;
            });

            return await Update<Visitor>(m => m.VisitorID == lVisitorID, oChangeFields);
        }

        public async Task<Boolean> DeleteVisitor(Visitor oVisitor)
        {
            Boolean bSuccess = false;

            if (oVisitor != null)
            {
                bSuccess = await DeleteVisitor(oVisitor.VisitorID);
            }

            return bSuccess;
        }

        /// <summary>
        /// Deletes by VisitorID alone; the object overload above routes here.
        /// </summary>
        public async Task<Boolean> DeleteVisitor(Int64 lVisitorID)
        {
            return await Delete<Visitor>(d => d.VisitorID == lVisitorID);
        }
    }

}
