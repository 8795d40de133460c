/*
 * Moves outbox messages from callers into storage and on to senders, on a background loop whose
 * delay interval is set to ninety seconds. Add wraps its arguments in a NewOutboxMessage and hands
 * it to the loop through Tickle. PerformTask stores that message with Enqueue and, when no other
 * new messages are waiting, drains the stored queue through SendMessages. Each stored message goes
 * to the IOutboxSender registered in TinyIoC under the message's type name, and is removed from
 * storage only after a successful send. Sending stops at the first failure, leaving that message
 * and the rest for a later pass.
 */
using System;
using System.Threading.Tasks;

using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Threading;
using BririDex.Shared.Core.Utilities;

using Newtonsoft.Json;

namespace BririDex.Shared.Core.Models.Outbox
{
    public class BaseOutboxTask : BaseBackgroundTask<BaseOutboxTask.NewOutboxMessage>
    {
        /// <summary>
        /// Carries one Add call's arguments to PerformTask, which passes each field to Enqueue
        /// unchanged.
        /// </summary>
        public class NewOutboxMessage
        {
            public Object Message
            {
                get;
                set;
            }

            public Object Context
            {
                get;
                set;
            }

            public string LookupToken
            {
                get;
                set;
            }

            public Object Lookup
            {
                get;
                set;
            }

            public OutboxMessagePriority Priority
            {
                get;
                set;
            }

            public override string ToString()
            {
                return StringUtilities.GetProperties(this);
            }
        }

        protected const int OUTBOX_DELAY = 90000; // Ninety seconds
 
        protected BaseOutboxDataModel m_oOutboxDataModel;

        public BaseOutboxTask(BaseOutboxDataModel oDataModel) : base("Outbox")
        {
            Logger.Trace("[BaseOutboxTask:BaseOutboxTask]");
            m_oOutboxDataModel = oDataModel;
        }

        public bool Start(bool bImmediateDelayExpiration = true)
        {
            Logger.Trace("[BaseOutboxTask:Start]");
            // DelayInterval is assigned before base.Start so the loop begins with the
            // ninety-second interval.
            DelayInterval = OUTBOX_DELAY;
            return base.Start(bImmediateDelayExpiration);
        }

        public bool PleaseStop()
        {
            Logger.Trace("[BaseOutboxTask:PleaseStop]");
            return base.PleaseStop();
        }

        public bool Add(Object oMessage, OutboxMessagePriority ePriority = OutboxMessagePriority.Normal)
        {
            return Add(oMessage, null, ePriority);
        }

        public bool Add(Object oMessage, Object oContext, OutboxMessagePriority ePriority = OutboxMessagePriority.Normal)
        {
            return Add(oMessage, oContext, null, null, ePriority);
        }

        /// <summary>
        /// Nothing is stored yet; the message is written only when PerformTask runs Enqueue. The
        /// return value is Tickle's result.
        /// </summary>
        public bool Add(Object oMessage, Object oContext, String sLookupToken, Object oLookup, OutboxMessagePriority ePriority = OutboxMessagePriority.Normal)
        {
            Logger.Trace("[BaseOutboxTask:Add]");

            NewOutboxMessage oParameter = new NewOutboxMessage() { Message = oMessage, Context = oContext, LookupToken = sLookupToken, Lookup = oLookup, Priority = ePriority };
            return Tickle(oParameter);
        }

        /// <summary>
        /// Returns true only when a sender is registered under MessageTypeName and its SendMessage
        /// returns true. A missing registration or any exception counts as a failed send.
        /// </summary>
        protected virtual async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
        {
            bool bSuccess = false;
            Logger.Trace("[BaseOutboxTask:SendMessage]");

            if (oOutboxMessage != null)
            {
                Logger.Trace(String.Format("[BaseOutboxTask:SendMessage] oOutboxMessage={0}", oOutboxMessage));
                Logger.Trace(String.Format("[BaseOutboxTask:SendMessage] oOutboxMessage.MessageType={0}", oOutboxMessage.MessageTypeName));

                IOutboxSender oSender = null;

                try
                {
                    // The type name doubles as the registration name, so each message type needs
                    // its own named IOutboxSender in the current container. A resolve that throws
                    // leaves oSender null.
                    oSender = TinyIoC.TinyIoCContainer.Current.Resolve<IOutboxSender>(oOutboxMessage.MessageTypeName);
                }
                catch (Exception E)
                {
                    Logger.Trace(String.Format("[BaseOutboxTask:SendMessage] EXCEPTION E={0}", E));
                }

                if (oSender != null)
                {
                    try
                    {
                        Logger.Trace("[BaseOutboxTask:SendMessage] Send message...");
                        // The sender receives a new OutboxMessage built from the stored one. The
                        // instance passed in is kept for the later Dequeue or SendFailed call.
                        bSuccess = await oSender.SendMessage(new OutboxMessage(oOutboxMessage));
                        Logger.Trace("[BaseOutboxTask:SendMessage] Message sent...");
                    }
                    catch (Exception E)
                    {
                        Logger.Trace(String.Format("[BaseOutboxTask:SendMessage] EXCEPTION E={0}", E));
                    }
                }
                else
                {
                    Logger.Trace(String.Format("[BaseOutboxTask:SendMessage] WARNING - NO HANDLER FOR MESSAGE TYPE {0}", oOutboxMessage.MessageTypeName));
                }
            }

            Logger.Trace(String.Format("[BaseOutboxTask:SendMessage] bSuccess={0}", bSuccess));
            return bSuccess;
        }

        /// <summary>
        /// Returns how many messages were sent in this pass. Example: with stored messages A, B and
        /// C where B's send fails, A is sent and dequeued, SendFailed is called for B, and the loop
        /// ends with a return of 1. B and C are left for a later pass.
        /// </summary>
        protected virtual async Task<int> SendMessages()
        {
            int iNumSent = 0;

            if (m_oOutboxDataModel != null)
            {
                OutboxMessage oOutboxMessage;
                bool bSent = true;

                // Peek is called again after each success, so the loop runs until the store
                // reports no message or a send fails.
                while ((bSent) && ((oOutboxMessage = await m_oOutboxDataModel.Peek()) != null))
                {
                    Logger.Trace("[BaseOutboxTask:SendMessages] Send");
                    bSent = await SendMessage(oOutboxMessage);
                    Logger.Trace(String.Format("[BaseOutboxTask:SendMessages] bSent={0}", bSent));

                    if (bSent)
                    {
                        // A message is dequeued only after its send succeeded. If the pass is
                        // interrupted between the two steps, the message stays stored and will be
                        // peeked again.
                        Boolean bDequeue = await m_oOutboxDataModel.Dequeue(oOutboxMessage);
                        Logger.Trace(string.Format("[BaseOutboxTask:SendMessages] bDequeue={0}", bDequeue));
                        iNumSent += 1;
                    }
                    else
                    {
                        // SendFailed is called once per failed attempt, and bSent stays false,
                        // which ends the loop.
                        Boolean bSendFailed = await m_oOutboxDataModel.SendFailed(oOutboxMessage);
                        Logger.Trace(String.Format("[BaseOutboxTask:SendMessages] bSendFailed={0}", bSendFailed));
                    }
                }
            }

            Logger.Trace(String.Format("[BaseOutboxTask:SendMessages] iNumSent={0}", iNumSent));
            return iNumSent;
        }

        /// <summary>
        /// Runs once per loop pass with at most one new message. A null message means only the
        /// drain step runs.
        /// </summary>
        protected override async Task<bool> PerformTask(NewOutboxMessage oNewMessage, bool bQueueEmpty)
        {
            bool bSuccess = false;

            Logger.Trace(String.Format("[BaseOutboxTask:PerformTask] bQueueEmpty={0}", bQueueEmpty));
            Logger.Trace("[BaseOutboxTask:PerformTask] Begin = = = = = = = = = = = = = = = = = = = = = = = = = =");

            try
            {
                Logger.Trace(String.Format("[BaseOutboxTask:PerformTask] oParameter={0}", StringUtilities.ForceString(oNewMessage)));

                if (m_oOutboxDataModel != null)
                {
                    if (oNewMessage != null)
                    {
                        Logger.Trace("[BaseOutboxTask:PerformTask] Inserting...");
                        // Inserting before the drain lets the new message go out in this same pass
                        // once Peek reaches it.
                        Boolean bInserted = await m_oOutboxDataModel.Enqueue(oNewMessage.Message, oNewMessage.Context, oNewMessage.Priority, oNewMessage.LookupToken, oNewMessage.Lookup);
                        Logger.Trace(String.Format("[BaseOutboxTask:PerformTask] ...Inserted.  bInserted={0}", bInserted));
                    }

                    // While more new messages are waiting, sending is postponed so all of them are
                    // stored first; a later pass with an empty queue then drains them together.
                    if (bQueueEmpty)
                    {
                        int iNumSent = await SendMessages();
                        Logger.Trace(String.Format("[BaseOutboxTask:PerformTask] iNumSent={0}", iNumSent));
                    }
                    else
                    {
                        Logger.Trace("[BaseOutboxTask:PerformTask] SKIP SendMessages");
                    }
                }
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseOutboxTask:PerformTask] EXCEPTION E={0}", E));
            }

            Logger.Trace("[BaseOutboxTask:PerformTask] End = = = = = = = = = = = = = = = = = = = = = = = = = = =");
            Logger.Trace(String.Format("[BaseOutboxTask:PerformTask] bSuccess={0}", bSuccess));

            return bSuccess;
        }

        /// <summary>
        /// Any exception from the count query is swallowed, so 0 can mean either an empty outbox or
        /// a failed query.
        /// </summary>
        public async Task<int> GetPendingCount()
        {
            int iPendingCount = 0;

            if (m_oOutboxDataModel != null)
            {
                try
                {
                    iPendingCount = await m_oOutboxDataModel.QueryPendingCount();
                }
                catch (Exception)
                {
                    
                }
            }

            Logger.Trace(string.Format("[BaseOutboxTask:GetPendingCount] iPendingCount={0}", iPendingCount));

            return iPendingCount;
        }

        /// <summary>
        /// Each stored message with the given lookup token contributes its LookupJson, deserialized
        /// as T. An exception stops the loop but keeps the items already added, so a partial list
        /// can come back. A missing data model or a failed query gives an empty list.
        /// </summary>
        public async Task<System.Collections.Generic.List<T>> LookupByToken<T>(String sLookupToken)
        {
            System.Collections.Generic.List<T> oResult = new System.Collections.Generic.List<T>();

            if (m_oOutboxDataModel != null)
            {
                try
                {
                    System.Collections.Generic.List<OutboxMessage> oList = await m_oOutboxDataModel.QueryByLookupToken(sLookupToken);

                    if (oList != null)
                    {
                        foreach (OutboxMessage oItem in oList)
                        {
                            if (oItem != null)
                            {
                                oResult.Add(JsonConvert.DeserializeObject<T>(oItem.LookupJson));
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            Logger.Trace(string.Format("[BaseOutboxTask:LookupByToken] oResult.Count={0}", oResult.Count));

            return oResult;
        }
    }
}
