using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using SQLite;

using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.Database.PrivateProperty.Common;

using TinyIoC;

namespace BririDex.Shared.Core.Database
{
    /// <summary>
    /// Base of the data models: one model owns one or more tables on the connection of the
    /// DatabaseManager registered in TinyIoC. The tables are created on first use (Initialize),
    /// which every query helper here does first. Conditions and orderings are lambdas that
    /// sqlite-net translates to SQL, so values travel as parameters.
    /// </summary>
    public abstract class BaseDataModel
    {
        /// <summary>
        /// Models whose tables were created, per connection; a new connection (DatabaseManager
        /// Reset) starts empty.
        /// </summary>
        private static readonly ConditionalWeakTable<SQLiteAsyncConnection, ConcurrentDictionary<Type, bool>> c_oInitialized = new ConditionalWeakTable<SQLiteAsyncConnection, ConcurrentDictionary<Type, bool>>();

        public BaseDataModel()
        {
        }

        #region Tables

        protected abstract Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn);

        protected abstract Task<int> DropTables(SQLiteAsyncConnection oConn);

        /// <summary>
        /// Wraps the result of a single CreateTableAsync as the CreateTables result.
        /// </summary>
        protected CreateTablesResult Convert<T>(CreateTableResult eResult)
        {
            CreateTablesResult oResult = new CreateTablesResult();
            oResult.Results[typeof(T)] = eResult;
            return oResult;
        }

        protected SQLiteAsyncConnection GetConnection()
        {
            return TinyIoCContainer.Current.Resolve<DatabaseManager>().Connection;
        }

        /// <summary>
        /// Creates this model's tables once per connection. False when creating them failed.
        /// </summary>
        protected async Task<bool> Initialize(SQLiteAsyncConnection oConn)
        {
            if (oConn == null)
            {
                Logger.Trace("[BaseDataModel:Initialize] WARNING - NO CONNECTION");
                return false;
            }

            ConcurrentDictionary<Type, bool> oModels = c_oInitialized.GetValue(oConn, c => new ConcurrentDictionary<Type, bool>());

            if (oModels.ContainsKey(GetType()))
            {
                return true;
            }

            try
            {
                CreateTablesResult oResult = await CreateTables(oConn);
                oModels[GetType()] = true;
                Logger.Trace(String.Format("[BaseDataModel:Initialize] {0} tables={1}", GetType().Name, (oResult != null) ? oResult.Results.Count : 0));
                return true;
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseDataModel:Initialize] {0} EXCEPTION E={1}", GetType().Name, E));
                return false;
            }
        }

        /// <summary>
        /// Drops this model's tables; the next use creates them again empty.
        /// </summary>
        public async Task<bool> Destroy()
        {
            bool bSuccess = false;
            SQLiteAsyncConnection oConn = GetConnection();

            Logger.Trace(String.Format("[BaseDataModel:Destroy] {0}", GetType().Name));

            try
            {
                await DropTables(oConn);
                bSuccess = true;
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseDataModel:Destroy] EXCEPTION E={0}", E));
            }

            ConcurrentDictionary<Type, bool> oModels;
            if (c_oInitialized.TryGetValue(oConn, out oModels))
            {
                oModels.TryRemove(GetType(), out _);
            }

            Logger.Trace(String.Format("[BaseDataModel:Destroy] bSuccess={0}", bSuccess));
            return bSuccess;
        }

        #endregion

        #region Queries

        private async Task<AsyncTableQuery<T>> Table<T>(SQLiteAsyncConnection oConn, IEnumerable<Expression<Func<T, bool>>> oWheres) where T : new()
        {
            oConn = oConn ?? GetConnection();

            if (!await Initialize(oConn))
            {
                throw new InvalidOperationException("Tables of " + GetType().Name + " could not be created");
            }

            AsyncTableQuery<T> oQuery = oConn.Table<T>();

            if (oWheres != null)
            {
                foreach (Expression<Func<T, bool>> oWhere in oWheres)
                {
                    if (oWhere != null)
                    {
                        oQuery = oQuery.Where(oWhere);
                    }
                }
            }
            return oQuery;
        }

        private static AsyncTableQuery<T> Order<T, U>(AsyncTableQuery<T> oQuery, List<Expression<Func<T, U>>> oOrderBys, List<bool> oAscendings) where T : new()
        {
            if (oOrderBys != null)
            {
                for (int i = 0; i < oOrderBys.Count; i++)
                {
                    bool bAscending = (oAscendings == null) || (i >= oAscendings.Count) || oAscendings[i];

                    if (i == 0)
                    {
                        oQuery = bAscending ? oQuery.OrderBy(oOrderBys[i]) : oQuery.OrderByDescending(oOrderBys[i]);
                    }
                    else
                    {
                        oQuery = bAscending ? oQuery.ThenBy(oOrderBys[i]) : oQuery.ThenByDescending(oOrderBys[i]);
                    }
                }
            }
            return oQuery;
        }

        /// <summary>
        /// The first matching row, or null.
        /// </summary>
        protected async Task<T> QueryFirst<T>(Expression<Func<T, bool>> oWhere, SQLiteAsyncConnection oConn = null) where T : new()
        {
            return await (await Table(oConn, new[] { oWhere })).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The first row in the given order; a null condition matches every row.
        /// </summary>
        protected async Task<T> QueryFirst<T, U>(Expression<Func<T, bool>> oWhere, List<Expression<Func<T, U>>> oOrderBys, List<bool> oAscendings) where T : new()
        {
            return await Order(await Table(null, new[] { oWhere }), oOrderBys, oAscendings).FirstOrDefaultAsync();
        }

        protected async Task<List<T>> Query<T>(Expression<Func<T, bool>> oWhere) where T : new()
        {
            return await (await Table(null, new[] { oWhere })).ToListAsync();
        }

        /// <summary>
        /// A null condition matches every row.
        /// </summary>
        protected async Task<List<T>> Query<T, U>(Expression<Func<T, bool>> oWhere, Expression<Func<T, U>> oOrderBy, bool bAscending = true) where T : new()
        {
            return await Order(await Table(null, new[] { oWhere }), new List<Expression<Func<T, U>>> { oOrderBy }, new List<bool> { bAscending }).ToListAsync();
        }

        /// <summary>
        /// Rows matching all the conditions, ordered by the keys in turn.
        /// </summary>
        protected async Task<List<T>> Query<T, U>(List<Expression<Func<T, bool>>> oWheres, List<Expression<Func<T, U>>> oOrderBys, List<bool> oAscendings) where T : new()
        {
            return await Order(await Table(null, oWheres), oOrderBys, oAscendings).ToListAsync();
        }

        protected async Task<int> QueryCount<T>(Expression<Func<T, bool>> oWhere) where T : new()
        {
            return await (await Table(null, new[] { oWhere })).CountAsync();
        }

        /// <summary>
        /// Rows matching all the conditions.
        /// </summary>
        protected async Task<int> QueryCount<T>(List<Expression<Func<T, bool>>> oWheres) where T : new()
        {
            return await (await Table(null, oWheres)).CountAsync();
        }

        #endregion

        #region Changes

        /// <summary>
        /// In one transaction: deletes the rows matching oReplaceWhere (when given), then inserts
        /// oRow. True when the row was inserted.
        /// </summary>
        protected async Task<bool> Insert<T>(T oRow, Expression<Func<T, bool>> oReplaceWhere) where T : new()
        {
            return await Insert(new List<T> { oRow }, oReplaceWhere);
        }

        /// <summary>
        /// In one transaction: deletes the rows matching oReplaceWhere (when given), then inserts
        /// the rows. True when all were inserted.
        /// </summary>
        protected async Task<bool> Insert<T>(List<T> oRows, Expression<Func<T, bool>> oReplaceWhere) where T : new()
        {
            bool bSuccess = false;
            int iDeleted = 0;
            int iInserted = 0;

            try
            {
                SQLiteAsyncConnection oConn = GetConnection();

                if ((oRows != null) && await Initialize(oConn))
                {
                    await oConn.RunInTransactionAsync(c =>
                    {
                        if (oReplaceWhere != null)
                        {
                            iDeleted = c.Table<T>().Delete(oReplaceWhere);
                        }
                        iInserted = c.InsertAll(oRows, false);
                    });
                    bSuccess = (iInserted == oRows.Count);
                }
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseDataModel:Insert] EXCEPTION E={0}", E));
            }

            Logger.Trace(String.Format("[BaseDataModel:Insert] {0} iDeleted={1} iInserted={2} bSuccess={3}", typeof(T).Name, iDeleted, iInserted, bSuccess));
            return bSuccess;
        }

        /// <summary>
        /// Converts and inserts every item; returns the number inserted. Exceptions reach the
        /// caller.
        /// </summary>
        protected async Task<int> BulkInsert<TSource>(List<TSource> oItems, Func<TSource, BaseTable> oConverter, SQLiteAsyncConnection oConn = null, bool bRunInTransaction = true)
        {
            int iInserted = 0;

            oConn = oConn ?? GetConnection();

            if ((oItems != null) && await Initialize(oConn))
            {
                List<BaseTable> oRows = new List<BaseTable>();

                foreach (TSource oItem in oItems)
                {
                    oRows.Add(oConverter(oItem));
                }
                iInserted = await oConn.InsertAllAsync(oRows, bRunInTransaction);
            }

            Logger.Trace(String.Format("[BaseDataModel:BulkInsert] {0} iInserted={1}", GetType().Name, iInserted));
            return iInserted;
        }

        /// <summary>
        /// Applies oChange to every matching row and saves them. True when at least one row
        /// matched and all were saved.
        /// </summary>
        protected async Task<bool> Update<T>(Expression<Func<T, bool>> oWhere, Action<T> oChange) where T : new()
        {
            bool bSuccess = false;

            try
            {
                SQLiteAsyncConnection oConn = GetConnection();
                List<T> oRows = await (await Table(oConn, new[] { oWhere })).ToListAsync();

                foreach (T oRow in oRows)
                {
                    oChange(oRow);
                }

                if (oRows.Count > 0)
                {
                    bSuccess = (await oConn.UpdateAllAsync(oRows) == oRows.Count);
                }
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseDataModel:Update] EXCEPTION E={0}", E));
            }

            Logger.Trace(String.Format("[BaseDataModel:Update] {0} bSuccess={1}", typeof(T).Name, bSuccess));
            return bSuccess;
        }

        protected async Task<bool> UpdateLastAlertDateTime<T>(Expression<Func<T, bool>> oWhere) where T : ILastAlertDateTime, new()
        {
            return await Update<T>(oWhere, r => r.LastAlertDateTime = DateTime.Now);
        }

        /// <summary>
        /// True when the delete ran, even if no row matched.
        /// </summary>
        protected async Task<bool> Delete<T>(Expression<Func<T, bool>> oWhere) where T : new()
        {
            return await Delete(new List<Expression<Func<T, bool>>> { oWhere });
        }

        /// <summary>
        /// Deletes the rows matching all the conditions (at least one is needed).
        /// </summary>
        protected async Task<bool> Delete<T>(List<Expression<Func<T, bool>>> oWheres) where T : new()
        {
            bool bSuccess = false;
            int iDeleted = 0;

            try
            {
                iDeleted = await (await Table(null, oWheres)).DeleteAsync();
                bSuccess = true;
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseDataModel:Delete] EXCEPTION E={0}", E));
            }

            Logger.Trace(String.Format("[BaseDataModel:Delete] {0} iDeleted={1} bSuccess={2}", typeof(T).Name, iDeleted, bSuccess));
            return bSuccess;
        }

        #endregion
    }
}
