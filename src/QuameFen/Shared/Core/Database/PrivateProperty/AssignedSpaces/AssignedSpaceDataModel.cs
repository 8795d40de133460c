/*
 * Stores parking-space assignments in a local SQLite table and reads them back one lot at a time.
 * AssignedSpace is the row shape, and its CompanyLotID is indexed because every query and delete
 * here filters on it. AssignedSpaceDataModel creates and drops that table through overrides of its
 * base class, and it sends inserts, deletes and queries through the base helpers. The
 * parameterless Populate builds a fixed sample set and hands it to the generic Populate, which
 * compares the rows inserted with the rows supplied. Both public queries share one private method
 * and differ only in which of the two sort keys comes first.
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
using System.Linq;
using System.Threading.Tasks;
using QuameFen.Shared.Core.Database.Core.Tables;
using BririDex.Shared.Core.Security;
using QuameFen.Shared.Core.WebServices.LotManager.ServiceSession.Parameters;
using QuameFen.Shared.Core.Support.Security;
using QuameFen.Shared.Common.Grouping;

namespace QuameFen.Shared.Core.Database.PrivateProperty.AssignedSpaces
{
    public class AssignedSpace : BaseTable
    {
        /// <summary>
        /// Local row key that SQLite assigns on insert because of AutoIncrement; no method in this
        /// data model sets it or filters on it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int64 AssignedSpaceInternalID { get; set; }

        [Indexed]
        public Int64 CompanyLotID { get; set; }

        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String Address1 { get; set; }
        public String Email { get; set; }
        public String Phone { get; set; }
        public String License { get; set; }
        public String LicenseState { get; set; }
        public String Space { get; set; }
        public Boolean GuestFlag { get; set; }

        /// <summary>
        /// Each date is paired with a string form, but nothing in this file fills any of them, so
        /// the sample rows keep every date null and every string form unset.
        /// </summary>
        public DateTime? SpaceActivationDate { get; set; }
        public String SpaceActivationDateAsString { get; set; }

        public DateTime? SpaceExpirationDate { get; set; }
        public String SpaceExpirationDateAsPermitAsString { get; set; }

        public DateTime? PlateActivationDate { get; set; }
        public String PlateActivationDateAsString { get; set; }

        public DateTime? PlateExpirationDate { get; set; }
        public String PlateExpirationDateAsPermitAsString { get; set; }
    }

    public class AssignedSpaceDataModel : RangerDataModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AssignedSpaceDataModel() : base()
        {
            Logger.Trace("[AssignedSpaceDataModel:AssignedSpaceDataModel]");
        }

        protected async override Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[AssignedSpaceDataModel:CreateTables]");

            // CreateFlags.None adds no implicit key or index, so the primary key and the
            // CompanyLotID index come only from the attributes on AssignedSpace.
            CreateTableResult oCreateResult = await oConn.CreateTableAsync<AssignedSpace>(CreateFlags.None);

            return Convert<AssignedSpace>(oCreateResult);
        }

        protected async override Task<Int32> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[AssignedSpaceDataModel:DropTables]");

            // With only one table, the count that sqlite-net reports for this drop becomes the
            // method's result unchanged.
            Int32 iResult1 = await oConn.DropTableAsync<AssignedSpace>();

            Logger.Trace("[AssignedSpaceDataModel:DropTables] iResult1=" + iResult1.ToString());

            Int32 iResult = (iResult1);

            Logger.Trace("[AssignedSpaceDataModel:DropTables] FINAL iResult1=" + iResult1.ToString());

            return iResult;
        }

        /// <summary>
        /// Inserts six fixed sample rows, all tied to the given lot ID; the second and fourth set
        /// GuestFlag and the rest leave it false. Only the contact, plate and space fields are
        /// filled.
        /// </summary>
        public async Task Populate(Int64 lCompanyLotID)
        {
            List<AssignedSpace> oAssignedSpaces = new List<AssignedSpace>();
            
            AssignedSpace oAssignedSpace1 = new AssignedSpace
            {
                CompanyLotID = lCompanyLotID,
                FirstName = "One",
                LastName = "Oneston",
                Address1 = "1211 Easy St",
                Email = "one@example.com",
                Phone = "111-111-1111",
                License = "ONE111",
                LicenseState = "FL",
                Space = "SPACEONE",
                GuestFlag = false,
            };

            AssignedSpace oAssignedSpace2 = new AssignedSpace
            {
                CompanyLotID = lCompanyLotID,
                FirstName = "Two",
                LastName = "Twoston",
                Address1 = "2222 Easy St",
                Email = "two@example.com",
                Phone = "222-222-2222",
                License = "TWO222",
                LicenseState = "FL",
                Space = "SPACETWO",
                GuestFlag = true,
            };
            
            AssignedSpace oAssignedSpace3 = new AssignedSpace
            {
                CompanyLotID = lCompanyLotID,
                FirstName = "Three",
                LastName = "Threeston",
                Address1 = "3333 Easy St",
                Email = "three@example.com",
                Phone = "333-333-3333",
                License = "THREE3",
                LicenseState = "FL",
                Space = "SPACETHREE",
                GuestFlag = false,
            };

            AssignedSpace oAssignedSpace4 = new AssignedSpace
            {
                CompanyLotID = lCompanyLotID,
                FirstName = "Four",
                LastName = "Fourston",
                Address1 = "4444 Easy St",
                Email = "four@example.com",
                Phone = "444-444-4444",
                License = "FOUR44",
                LicenseState = "FL",
                Space = "SPACEFOUR",
                GuestFlag = true,
            };

            AssignedSpace oAssignedSpace5 = new AssignedSpace
            {
                CompanyLotID = lCompanyLotID,
                FirstName = "Five",
                LastName = "Fiveston",
                Address1 = "5555 Easy St",
                Email = "five@example.com",
                Phone = "555-555-5555",
                License = "FIVE55",
                LicenseState = "FL",
                Space = "SPACEFIVE",
                GuestFlag = false,
            };

            AssignedSpace oAssignedSpace6 = new AssignedSpace
            {
                CompanyLotID = lCompanyLotID,
                FirstName = "Six",
                LastName = "Sixston",
                Address1 = "6666 Easy St",
                Email = "six@example.com",
                Phone = "111-111-1111",
                License = "SIX6666",
                LicenseState = "FL",
                Space = "SPACESIX",
                GuestFlag = false,
            };

            oAssignedSpaces.Add(oAssignedSpace1);
            oAssignedSpaces.Add(oAssignedSpace2);
            oAssignedSpaces.Add(oAssignedSpace3);
            oAssignedSpaces.Add(oAssignedSpace4);
            oAssignedSpaces.Add(oAssignedSpace5);
            oAssignedSpaces.Add(oAssignedSpace6);

            // The rows are already AssignedSpace objects, so the converter that the generic
            // overload needs just returns each one as it is.
            Func<AssignedSpace, AssignedSpace> oDataConversionFunction = (original) => original;

            // The success flag returned by the generic overload is dropped here, so an incomplete
            // insert shows only in the trace log.
            await Populate<AssignedSpace>(oAssignedSpaces, oDataConversionFunction);
        }

        /// <summary>
        /// Maps each item to an AssignedSpace through the converter, bulk-inserts the results, and
        /// returns true only when the count from BulkInsert equals the list's count. A null list
        /// leaves both counts at 0 and returns true. Six items with six inserted return true, while
        /// six items with four inserted return false.
        /// </summary>
        public async Task<Boolean> Populate<T>(List<T> oAssignedSpaces, System.Func<T, AssignedSpace> oAssignedSpaceConverter)
        {
            Int32 iInserted = 0;
            Int32 iExpected = 0;

            Logger.Trace("[AssignedSpaceDataModel:Populate]");

            if (oAssignedSpaces != null)
            {
                // Compute the expected results, so we can know details if only a few were inserted...
                iExpected += oAssignedSpaces.Count;

                // An exception from the insert or from the converter is logged and swallowed, and
                // iInserted stays 0. Any non-empty list then yields false instead of a thrown
                // error, but an empty list still yields true.
                try
                {
                    iInserted += await BulkInsert<T>(oAssignedSpaces, oAssignedSpaceConverter);
                }
                catch (Exception eError)
                {
                    Logger.Trace("[AssignedSpaceDataModel:Populate] EXCEPTION E=" + eError.ToString());
                }
            }
            
            Boolean bSuccess = (iInserted == iExpected);
            
            Logger.Trace("[AssignedSpaceDataModel:Populate] iInserted=" + iInserted + ", iExpected=" + iExpected);
            Logger.Trace("[AssignedSpaceDataModel:Populate] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        public async Task<Boolean> DeleteByLot(Int64 lCompanyLotID)
        {
            Logger.Trace(string.Format("[AssignedSpaceDataModel:DeleteByLot] lCompanyLotID={0}", lCompanyLotID));

            // Removes every row for the lot; the boolean is whatever the base Delete reports for
            // this filter.
            return await Delete<AssignedSpace>(d => d.CompanyLotID == lCompanyLotID);
        }

        public async Task<List<AssignedSpace>> QueryAssignedSpacesByLotSortByLicense(Int64 lCompanyLotID, Boolean bSortAscending = true)
        {
            Logger.Trace("[AssignedSpaceDataModel:QueryAssignedSpacesByLotSortByLicense]");

            Int64 lLocalCompanyLotId = lCompanyLotID;

            List<System.Linq.Expressions.Expression<System.Func<AssignedSpace, String>>> oSortExpressions = new List<System.Linq.Expressions.Expression<System.Func<AssignedSpace, String>>>();

            // License is the main sort key and Space breaks ties. For example, two rows with
            // license ABC in spaces B2 and A1 come back as A1 then B2 when sorting ascending.
            oSortExpressions.Add((s => s.License));
            oSortExpressions.Add((s => s.Space));

            return await QueryAssignedSpacesByLot(lLocalCompanyLotId, oSortExpressions, bSortAscending);
        }

        public async Task<List<AssignedSpace>> QueryAssignedSpacesByLotSortBySpace(Int64 lCompanyLotID, Boolean bSortAscending = true)
        {
            Logger.Trace("[AssignedSpaceDataModel:QueryAssignedSpacesByLotSortBySpace]");

            Int64 lLocalCompanyLotId = lCompanyLotID;

            List<System.Linq.Expressions.Expression<System.Func<AssignedSpace, String>>> oSortExpressions = new List<System.Linq.Expressions.Expression<System.Func<AssignedSpace, String>>>();

            // This mirrors the license query with the keys swapped: rows order by Space, and
            // License decides between rows with equal spaces.
            oSortExpressions.Add((s => s.Space));
            oSortExpressions.Add((s => s.License));

            return await QueryAssignedSpacesByLot(lLocalCompanyLotId, oSortExpressions, bSortAscending);
        }

        /// <summary>
        /// Both public queries use this method: it filters on one lot and passes the caller's sort
        /// expressions to the base Query. It never returns null, because a null result from Query
        /// is replaced with an empty list.
        /// </summary>
        private async Task<List<AssignedSpace>> QueryAssignedSpacesByLot(Int64 lCompanyLotID, List<System.Linq.Expressions.Expression<System.Func<AssignedSpace, String>>> oSortExpressions, Boolean bSortAscending = true)
        {
            List<AssignedSpace> oResult = null;

            Logger.Trace(string.Format("[AssignedSpaceDataModel:QueryAssignedSpacesByLot] lCompanyLotID={0}", lCompanyLotID));

            List<System.Linq.Expressions.Expression<Func<AssignedSpace, Boolean>>> oWhereExpressions = new List<System.Linq.Expressions.Expression<Func<AssignedSpace, Boolean>>>();
            oWhereExpressions.Add((f => f.CompanyLotID == lCompanyLotID));

            // Handle the case of ties by always having two terms for the sort...
            List<bool> oAscendingFlags = new List<bool> { bSortAscending, bSortAscending };

            // The flag list holds one entry per sort expression, both set to bSortAscending, so
            // the two keys always sort the same way. A caller cannot ask for license ascending
            // with space descending.
            oResult = await (Query<AssignedSpace, String>(oWhereExpressions, oSortExpressions, oAscendingFlags)) ;

            if (oResult == null)
            {
                oResult = new List<AssignedSpace>();
            }

            Logger.Trace(string.Format("[AssignedSpaceDataModel:QueryAssignedSpacesByLot] oResult.Count={0}", oResult?.Count));

            return oResult;
        }
   }
}
