/*
 * Persistent outbox on the OutboxMessage table. Enqueue serializes a message, an optional context
 * and a lookup object to JSON and inserts a row. Peek returns the next row without removing it,
 * Dequeue deletes a given row, and SendFailed records an attempt on it. Rows are picked by
 * priority, then by insertion order, so a caller can retry the same row until it is dequeued. Each
 * write first needs Initialize to report true on the connection from GetConnection, and returns
 * false otherwise.
 */
using System;
using System.Collections.Generic;

using System.Linq.Expressions;
using System.Threading.Tasks;

using Newtonsoft.Json;
using SQLite;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database.Outbox
{
    public class BaseOutboxDataModel : BaseDataModel
    {
        public BaseOutboxDataModel()
        {
            Logger.Trace("[BaseOutboxDataModel:BaseOutboxDataModel]");
        }

        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace($@"[BaseOutboxDataModel:CreateTables]");

            CreateTableResult oResult = await oConn.CreateTableAsync<OutboxMessage>();

            return Convert<OutboxMessage>(oResult);
        }

        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace($@"[BaseOutboxDataModel:DropTables]");

            return await oConn.DropTableAsync<OutboxMessage>();
        }

        /// <summary>
        /// Normal priority, with no context or lookup token.
        /// </summary>
        public virtual async Task<bool> Enqueue(object oMessage)
        {
            return await Enqueue(oMessage, null, OutboxMessagePriority.Normal, null, null);
        }

        public virtual async Task<bool> Enqueue(object oMessage, object oContext)
        {
            return await Enqueue(oMessage, oContext, OutboxMessagePriority.Normal, null, null);
        }

        /// <summary>
        /// Returns false for a null message without touching the database. A null context or lookup
        /// is stored as the JSON text "null", not as a database null.
        /// </summary>
        public virtual async Task<bool> Enqueue(object oMessage, object oContext, OutboxMessagePriority ePriority, string sLookupToken, object oLookup)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace($@"[BaseOutboxDataModel:Enqueue] ePriority={ePriority}");

            if (oMessage != null)
            {
                SQLiteAsyncConnection oConn = GetConnection();

                if (await Initialize(oConn) == true)
                {
                    Logger.Trace($@"[BaseOutboxDataModel:Enqueue] Initialized");
                    Logger.Trace($@"[BaseOutboxDataModel:Enqueue] oMessage.GetType().FullName={oMessage.GetType().FullName}");

                    OutboxMessage oOutboxMessage = new OutboxMessage();
                    oOutboxMessage.Priority = ePriority;
                    oOutboxMessage.CreatedDate = DateTime.Now;
                    // MinValue marks a row that has never been attempted; SendFailed replaces it.
                    oOutboxMessage.LastAttemptedDate = DateTime.MinValue;
                    oOutboxMessage.TotalAttempts = 0;
                    // MessageJson carries no type information on its own, so the full type name is
                    // stored beside it.
                    oOutboxMessage.MessageTypeName = oMessage.GetType().FullName;
                    oOutboxMessage.MessageJson = JsonConvert.SerializeObject(oMessage);
                    oOutboxMessage.ContextJson = JsonConvert.SerializeObject(oContext);
                    oOutboxMessage.LookupToken = sLookupToken;
                    oOutboxMessage.LookupJson = JsonConvert.SerializeObject(oLookup);

                    iResult = await oConn.InsertAsync(oOutboxMessage);
                    bSuccess = (iResult == 1) ? true : false;
                }
            }
            Logger.Trace($@"[BaseOutboxDataModel:Enqueue] bSuccess={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// Deletes by the row's primary key, so oOutboxMessage must carry the OutboxMessageId of a
        /// stored row. Returns false when no row matched.
        /// </summary>
        public virtual async Task<bool> Dequeue(OutboxMessage oOutboxMessage)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace($@"[BaseOutboxDataModel:Dequeue]");

            SQLiteAsyncConnection oConn = GetConnection();

            if (await Initialize(oConn) == true)
            {
                Logger.Trace($@"[BaseOutboxDataModel:Dequeue] Initialized");

                iResult = await oConn.DeleteAsync(oOutboxMessage);
                bSuccess = (iResult == 1) ? true : false;
            }
            Logger.Trace($@"[BaseOutboxDataModel:Dequeue] bSuccess={bSuccess}");

            return bSuccess;
        }

        /// <summary>
        /// Reloads the row by id instead of saving the passed object, so only LastAttemptedDate and
        /// TotalAttempts change from the stored values; for example, a row with TotalAttempts 2 is
        /// saved with 3. Returns false if the row is already gone.
        /// </summary>
        public virtual async Task<bool> SendFailed(OutboxMessage oOutboxMessage)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace($@"[BaseOutboxDataModel:SendFailed]");

            SQLiteAsyncConnection oConn = GetConnection();

            if (await Initialize(oConn) == true)
            {
                Logger.Trace($@"[BaseOutboxDataModel:SendFailed] Initialized");

                OutboxMessage oQueryResult = await QueryFirst<OutboxMessage>(p => p.OutboxMessageId == oOutboxMessage.OutboxMessageId, oConn);

                if (oQueryResult != null)
                {
                    oQueryResult.LastAttemptedDate = DateTime.Now;
                    ++oQueryResult.TotalAttempts;

                    Logger.Trace($@"[BaseOutboxDataModel:SendFailed] Updating oQueryResult={oQueryResult}");
                    iResult = await oConn.UpdateAsync(oQueryResult);

                    Logger.Trace($@"[BaseOutboxDataModel:SendFailed] iResult={iResult}");
                    bSuccess = (iResult == 1) ? true : false;
                }
            }
            Logger.Trace($@"[BaseOutboxDataModel:SendFailed] bSuccess={bSuccess}");

            return bSuccess;
        }

        /// <summary>
        /// Returns null when the outbox is empty.
        /// </summary>
        public virtual async Task<OutboxMessage> Peek()
        {
            OutboxMessage oResult = null;

            Logger.Trace($@"[BaseOutboxDataModel:Peek]");

            Expression<Func<OutboxMessage, int>> oOrderByPriority = p => (int)p.Priority;
            Expression<Func<OutboxMessage, int>> oOrderByOutboxMessageId = p => p.OutboxMessageId;

            List<Expression<Func<OutboxMessage, int>>> oPropertyExpressions = new List<Expression<Func<OutboxMessage, int>>>() { oOrderByPriority, oOrderByOutboxMessageId };
            // Both sorts are ascending, so the smallest Priority value wins. Among equal
            // priorities the smallest OutboxMessageId wins, which is the earliest insert because
            // the id auto-increments. For example, rows (id 7, priority 1) and (id 3, priority 2)
            // give id 7.
            List<bool> oSortAscendings = new List<bool> { true, true };

            OutboxMessage oQueryResult = await QueryFirst<OutboxMessage, int>(null, oPropertyExpressions, oSortAscendings);

            if (oQueryResult != null)
            {
                Logger.Trace($@"[BaseOutboxDataModel:Peek] Found");
                oResult = oQueryResult;
            }
            Logger.Trace($@"[BaseOutboxDataModel:Peek] oResult={StringUtilities.ForceString(oResult)}");

            Logger.Trace($@"[BaseOutboxDataModel:Peek] Complete");

            return oResult;
        }

        /// <summary>
        /// Counts every row, including rows that have failed before. A result of -1 means
        /// Initialize failed, which is different from an empty outbox at 0.
        /// </summary>
        public async Task<int> QueryPendingCount()
        {
            int iResult = -1;

            Logger.Trace($@"[BaseOutboxDataModel:QueryPendingCount]");

            SQLiteAsyncConnection oConn = GetConnection();

            if (await Initialize(oConn) == true)
            {
                iResult = await oConn.ExecuteScalarAsync<int>("select count(*) from OutboxMessage");
            }
            Logger.Trace($@"[BaseOutboxDataModel:QueryPendingCount] iResult={iResult}");

            return iResult;
        }

        /// <summary>
        /// Returns the rows whose LookupToken equals sLookupToken, sorted by CreatedDate. The
        /// result is never null: an empty list when nothing matches.
        /// </summary>
        public async Task<List<OutboxMessage>> QueryByLookupToken(string sLookupToken)
        {
            List<OutboxMessage> oResult = null;

            Logger.Trace($@"[BaseOutboxDataModel:QueryByLookupToken]");

            List<OutboxMessage> oQueryResult = await Query<OutboxMessage, DateTime>(p => p.LookupToken.Equals(sLookupToken), s => s.CreatedDate);
            if ((oQueryResult != null) && (oQueryResult.Count > 0))
            {
                Logger.Trace($@"[BaseOutboxDataModel:QueryByLookupToken] oQueryResult.Count={oQueryResult.Count}");

                oResult = oQueryResult;
            }
            else
            {
                oResult = new List<OutboxMessage>();
            }

            Logger.Trace($@"[BaseOutboxDataModel:QueryByLookupToken] Complete");

            return oResult;
        }
    }
}
