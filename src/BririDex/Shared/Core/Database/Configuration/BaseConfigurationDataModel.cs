/*
 * Key-value settings store on one SQLite table of ConfigurationItem rows, with every value kept as
 * JSON. Set upserts by key once Initialize reports the table ready. Get finds the first row with
 * the key and turns its Value back into T. Set writes the Default column, but Get does not read
 * it.
 */
using System;

using System.Linq.Expressions;
using System.Threading.Tasks;

using Newtonsoft.Json;
using SQLite;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database.Configuration
{
    public class BaseConfigurationDataModel : BaseDataModel
    {
        public BaseConfigurationDataModel()
        {
            Logger.Trace("[BaseConfigurationDataModel:BaseConfigurationDataModel]");
        }

        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace($@"[BaseConfigurationDataModel:CreateTables]");

            CreateTableResult oResult = await oConn.CreateTableAsync<ConfigurationItem>();

            return Convert<ConfigurationItem>(oResult);
        }

        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace($@"[BaseConfigurationDataModel:DropTables]");

            return await oConn.DropTableAsync<ConfigurationItem>();
        }

        /// <summary>
        /// Default is stored as the JSON of default(T), for example "0" for int or "null" for a
        /// reference type.
        /// </summary>
        public virtual async Task<bool> Set<T>(string sKey, T oValue)
        {
            return await Set<T>(sKey, oValue, default(T));
        }

        /// <summary>
        /// Updates the first row with sKey if one exists, otherwise inserts a new row. Success
        /// means exactly one row was affected. Returns false without touching the table when
        /// Initialize fails.
        /// </summary>
        public virtual async Task<bool> Set<T>(string sKey, T oValue, T oDefault)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace($@"[BaseConfigurationDataModel:Set]");

            SQLiteAsyncConnection oConn = GetConnection();

            if (await Initialize(oConn) == true)
            {
                Logger.Trace($@"[BaseConfigurationDataModel:Set] Initialized");

                ConfigurationItem oQueryResult = await QueryFirst<ConfigurationItem>(p => p.Key.Equals(sKey), oConn);

                if (oQueryResult != null)
                {
                    Logger.Trace($@"[BaseConfigurationDataModel:Set] UPDATE");
                    oQueryResult.Value = JsonConvert.SerializeObject(oValue);
                    oQueryResult.Default = JsonConvert.SerializeObject(oDefault);
                    iResult = await oConn.UpdateAsync(oQueryResult);
                }
                else
                {
                    Logger.Trace($@"[BaseConfigurationDataModel:Set] INSERT");

                    ConfigurationItem oConfigurationItem = new ConfigurationItem();
                    oConfigurationItem.Key = sKey;
                    oConfigurationItem.Value = JsonConvert.SerializeObject(oValue);
                    oConfigurationItem.Default = JsonConvert.SerializeObject(oDefault);

                    iResult = await oConn.InsertAsync(oConfigurationItem);
                }
                // UpdateAsync and InsertAsync both return the number of affected rows, so 1 is the
                // expected value.
                bSuccess = (iResult == 1) ? true : false;
            }
            Logger.Trace($@"[BaseConfigurationDataModel:Set] bSuccess={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// Returns default(T) when the key is missing, so a stored default and an absent key look
        /// the same to the caller. Example: Set("Retries", 3) stores "3", Get&lt;int&gt;("Retries")
        /// gives 3, and Get&lt;int&gt;("Missing") gives 0. A stored value that does not fit T makes
        /// JsonConvert throw out of this method.
        /// </summary>
        public virtual async Task<T> Get<T>(string sKey)
        {
            T oResult = default(T);

            bool bSuccess = false;

            Logger.Trace($@"[BaseConfigurationDataModel:Get]");

            ConfigurationItem oQueryResult = await QueryFirst<ConfigurationItem>(p => p.Key.Equals(sKey));

            if (oQueryResult != null)
            {
                Logger.Trace($@"[BaseConfigurationDataModel:Get] FOUND");
                oResult = JsonConvert.DeserializeObject<T>(oQueryResult.Value);
                bSuccess = true;
            }
            Logger.Trace($@"[BaseConfigurationDataModel:Get] oResult={StringUtilities.ForceString(oResult)}");
            Logger.Trace($@"[BaseConfigurationDataModel:Get] bSuccess={bSuccess}");

            return oResult;
        }
    }
}
