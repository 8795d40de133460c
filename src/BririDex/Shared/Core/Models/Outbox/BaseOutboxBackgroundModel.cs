/*
 * Wraps a single BaseOutboxTask that queues outgoing messages for background sending. Start
 * creates the task with a new BaseOutboxDataModel and starts it. Add, GetPendingCount and
 * LookupByToken forward to that task, and PleaseStop stops it and drops the reference. The
 * expected order is Start, then any Adds, then PleaseStop. Calls made while no task exists do
 * nothing and return false, 0 or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Newtonsoft.Json;

using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

namespace BririDex.Shared.Core.Models.Outbox
{
    public class BaseOutboxBackgroundModel : BaseBackgroundModel
    {

        /// <summary>
        /// Null until Start and again after PleaseStop; every public method checks for it before
        /// doing anything.
        /// </summary>
        protected BaseOutboxTask m_oBackgroundTask;

        public BaseOutboxBackgroundModel() : base()
        {
            Logger.Trace("[BaseOutboxBackgroundModel:BaseOutboxBackgroundModel]");
        }

        protected virtual bool InitializeBackgroundTask()
        {
            bool bSuccess = false;
            Logger.Trace("[BaseOutboxBackgroundModel:InitializeBackgroundTask]");

            // A second Start while a task exists returns false without creating another, so each
            // model runs at most one task.
            if (m_oBackgroundTask == null)
            {
                m_oBackgroundTask = new BaseOutboxTask(new BaseOutboxDataModel());
                bSuccess = m_oBackgroundTask.Start(false);
            }

            Logger.Trace(String.Format("[BaseOutboxBackgroundModel:InitializeBackgroundTask] bSuccess={0}", bSuccess));
            return bSuccess;
        }

        public virtual bool Add(Object oMessage)
        {
            return Add(oMessage, null, null, null, OutboxMessagePriority.Normal);
        }

        public virtual bool Add(Object oMessage, Object oContext)
        {
            return Add(oMessage, oContext, null, null, OutboxMessagePriority.Normal);
        }

        /// <summary>
        /// The message is only handed to the task here, so true means the task accepted it, not
        /// that it was stored or sent. A null message, or calling before Start, returns false and
        /// the message is dropped.
        /// </summary>
        public virtual bool Add(Object oMessage, Object oContext, String sLookupToken, Object oLookup, OutboxMessagePriority ePriority = OutboxMessagePriority.Normal)
        {
            bool bSuccess = false;
             Logger.Trace("[BaseOutboxBackgroundModel:Add]");

            if ((m_oBackgroundTask != null) && (oMessage != null))
            {
                Logger.Trace(String.Format("[BaseOutboxBackgroundModel:Add] oMessage={0}", oMessage));
                bSuccess = m_oBackgroundTask.Add(oMessage, oContext, sLookupToken, oLookup, ePriority);
            }

            Logger.Trace(String.Format("[BaseOutboxBackgroundModel:Add] bSuccess={0}", bSuccess));
            return bSuccess;
        }

        public bool Start()
        {
            Logger.Trace("[BaseOutboxBackgroundModel:Start]");
            return InitializeBackgroundTask();
        }

        public bool PleaseStop()
        {
            bool bSuccess = false;
            Logger.Trace("[BaseOutboxBackgroundModel:PleaseStop]");

            if (m_oBackgroundTask != null)
            {
                bSuccess = m_oBackgroundTask.PleaseStop();
                // Clearing the field lets a later Start build a fresh task and data model. Adds
                // made in between return false.
                m_oBackgroundTask = null;
            }
            else
            {
                Logger.Trace("[BaseOutboxBackgroundModel:PleaseStop] WARNING - No background task");
            }

            Logger.Trace(String.Format("[BaseOutboxBackgroundModel:PleaseStop] bSuccess={0}", bSuccess));
            return bSuccess;
        }

        public async Task<int> GetPendingCount()
        {
            int iPendingCount = 0;

            if (m_oBackgroundTask != null)
            {
                iPendingCount = await m_oBackgroundTask.GetPendingCount();
            }
            else
            {
                Logger.Trace("[BaseOutboxBackgroundModel:GetPendingCount] WARNING - No background task");
            }

            Logger.Trace(string.Format("[BaseOutboxBackgroundModel:GetPendingCount] iPendingCount={0}", iPendingCount));

            return iPendingCount;
        }

        /// <summary>
        /// Never returns null: with no task, or a null from the task, callers get an empty list.
        /// </summary>
        public async Task<List<T>> LookupByToken<T>(String sLookupToken)
        {
            List<T> oResult = null;

            if (m_oBackgroundTask != null)
            {
                oResult = await m_oBackgroundTask.LookupByToken<T>(sLookupToken);
            }
            else
            {
                Logger.Trace("[BaseOutboxBackgroundModel:LookupByToken] WARNING - No background task");
            }

            if (oResult == null)
            {
                oResult = new List<T>();
            }

            Logger.Trace(string.Format("[BaseOutboxBackgroundModel:LookupByToken] oResult.Count={0}", oResult.Count));

            return oResult;
        }
    }
}
