/*
 * Holds the vehicle make and model list in a local SQLite table and serves it in two steps: first
 * the distinct makes, then the models of a chosen make. Populate fills the table from web-service
 * data objects and trims both fields on the way in. QueryMakes and QueryModels read the table
 * back, and each returns an empty list rather than null when nothing is found.
 */
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Common.Grouping;
using QuameFen.Shared.Core.Database.Common;
using QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuameFen.Shared.Core.Database.VehicleMakesModels
{
    /// <summary>
    /// This class wraps all of the SQL Lite database calls for
    /// dealing with vehicle make and model data
    /// </summary>
    public class VehicleMakeModelDataModel : RangerDataModel
    {
       public VehicleMakeModelDataModel() : base()
       {
       }

       protected async override Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
       {
            Logger.Trace("[VehicleMakeModelDataModel:CreateTables]");

            // CreateFlags.None leaves keys and indexes to the attributes on VehicleMakeModel.
            CreateTableResult oCreateResult = await oConn.CreateTableAsync<VehicleMakeModel>(CreateFlags.None);

            return Convert<VehicleMakeModel>(oCreateResult);
        }

        protected async override Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[VehicleMakeModelDataModel:DropTables]");

            return await oConn.DropTableAsync<VehicleMakeModel>();
        }

        public async Task<bool> Populate(List<MakeAndModelDataObject> oMakesModels)
        {
            Int32 iInserted = 0;
            Int32 iExpected = 0;

            Logger.Trace("[VehicleMakeModelDataModel:Populate]");

            if (oMakesModels != null)
            {
                // Compute the expected results, so we can know details if only a few were inserted...
                iExpected = oMakesModels.Count;

                try
                {
                    // Both fields are trimmed, so padded service values are stored bare and can
                    // match the exact comparison in QueryModels. A null Make or Model throws here,
                    // and the catch below turns that into a false result.
                    Func<MakeAndModelDataObject, VehicleMakeModel> oDataConversionFunction = (oMakeAndModelDataObject) =>
                    {
                        VehicleMakeModel oNewMake = new VehicleMakeModel
                        {
                            Make = oMakeAndModelDataObject.Make.Trim(),
                            Model = oMakeAndModelDataObject.Model.Trim(),
                        };

                        return oNewMake;
                    };

                    // Insert the data into the database, and get the number inserted
                    iInserted = await BulkInsert<MakeAndModelDataObject>(oMakesModels, oDataConversionFunction);
                }
                catch (Exception eError)
                {
                    Logger.Trace("[VehicleMakeModelDataModel:Populate] EXCEPTION E=" + eError.ToString());
                }
            }
            
            // A null list gives 0 == 0 and returns true. A caught exception leaves iInserted at 0,
            // so a non-empty list returns false.
            Boolean bSuccess = (iInserted == iExpected);
            
            Logger.Trace("[VehicleMakeModelDataModel:Populate] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        public async Task<List<VehicleMakeModel>> QueryMakes()
        {
            List<VehicleMakeModel> oResult = null;

            Logger.Trace("[VehicleMakeModelDataModel:QueryMakes]");

            // This query runs raw SQL on the connection directly instead of using the base Query,
            // so it calls Initialize first. When Initialize returns false, the query is skipped
            // and an empty list comes back.
            SQLiteAsyncConnection oConn = GetConnection();

            bool bInitialized = await Initialize(oConn);

            if (bInitialized)
            {
                Logger.Trace("[VehicleMakeModelDataModel:QueryMakes] Initialized");

                // Only the Make column is selected, so each returned object carries a make and
                // leaves Model at its default. DISTINCT gives one object per make, in order by
                // make.
                string sQuery = @"SELECT DISTINCT Make FROM VehicleMakeModel ORDER BY Make";


                List<VehicleMakeModel> oQueryResult = await oConn.QueryAsync<VehicleMakeModel>(sQuery);

                if (oQueryResult != null)
                {
                    Logger.Trace("[VehicleMakeModelDataModel:QueryMakes] oQueryResult.Count=" + oQueryResult.Count.ToString());

                    oResult = oQueryResult;
                }
            }

            if (oResult == null)
            {
                oResult = new List<VehicleMakeModel>();
            }

            Logger.Trace("[VehicleMakeModelDataModel:QueryMakes] Complete");

            return oResult;
        }

        public async Task<List<VehicleMakeModel>> QueryModels(string sMake)
        {
            List<VehicleMakeModel> oResult = null;

            Logger.Trace("[VehicleMakeModelDataModel:QueryModels]");

            // Matches the stored make exactly through Equals and returns the models sorted by
            // Model. A null or empty result becomes a new empty list.
            List<VehicleMakeModel> oQueryResult = await Query<VehicleMakeModel, string>((f => (f.Make.Equals(sMake))), (s => (s.Model)), true);

            if (oQueryResult != null && oQueryResult.Count > 0)
            {
                Logger.Trace("[VehicleMakeModelDataModel:QueryModels] oQueryResult.Count=" + oQueryResult.Count.ToString());

                oResult = oQueryResult;
            }
            else
            {
                oResult = new List<VehicleMakeModel>();
            }

            Logger.Trace("[VehicleMakeModelDataModel:QueryModels] Complete");

            return oResult;
        }


    }
}
