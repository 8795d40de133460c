/*
 * Keeps a SignalR connection to the private property hub and turns text pushed by the server into
 * SignalRMessage objects. Each message goes to an app-supplied callback and is then acknowledged
 * back to the server. The base SignalRManager owns the client; this class supplies the host
 * settings, the hub methods it listens to and the connection state handler. When the connection
 * reaches Connected, the client joins a session group built from the stored SessionID. Each
 * incoming message then passes, in order, through a duplicate filter, the callback and the
 * acknowledgement rule.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client.Hubs;
using Microsoft.AspNet.SignalR.Client;
using QuameFen.Shared.Core.Communication.SignalR.Messages;
using QuameFen.Shared.Core.Database;
using BririDex.Shared.Core.Exceptions;
using BririDex.Shared.Core.Data;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Communication.SignalR;
using BririDex.Shared.Core.Communication;
using TinyIoC;

namespace QuameFen.Shared.Core.Communication.SignalR
{
    /// <summary>
    /// Ranger SignalR manager
    /// </summary>
    public class ObreRenignalRManager : BririDex.Shared.Core.Communication.SignalR.SignalRManager
    {
        protected const string SIGNALR_HOST_URL = "https://test.hub-server.example/signalr/";
        protected const string SIGNALR_SPECIAL_MESSAGE_ID = "0";

        /// <summary>
        /// Set by the app to handle each parsed, non-duplicate message, and its return value
        /// decides whether the message is acknowledged. If it is left null, new messages are never
        /// acknowledged.
        /// </summary>
        public Func<SignalRMessage, Task<bool>> MessageReceivedCallback { get; set; }

        public ObreRenignalRManager() : base()
        {
            Logger.Trace("[ObreRenignalRManager:ObreRenignalRManager]");

            HostUrl = SIGNALR_HOST_URL;
            HostHubName = "privatePropertyHub";

            TraceWriter = Console.Out;

            // Start is called only after the host URL, hub name and trace writer above have been
            // assigned.
            Start(true);
            return;
        }

        /// <summary>
        /// A null message is ignored entirely. Any other text is parsed even if malformed, which
        /// leaves MessageType as Unknown for codes not in the message code table.
        /// </summary>
        protected async Task ProcessIncomingMessage(String sMessage)
        {
            bool bMessageProcessed = false;

            Logger.Trace("[ObreRenignalRManager:ProcessIncomingMessage]");
            if (sMessage != null)
            {
                Logger.Trace("[ObreRenignalRManager:ProcessIncomingMessage] sMessage=" + ( StringUtilities.ForceString(sMessage) ));

                SignalRMessage oMessage = new SignalRMessage(sMessage);
                // Designate IDs of special messages which shouldn't be acknowledged
                List<string> oWhitelist = new List<string>() { SIGNALR_SPECIAL_MESSAGE_ID };
                // The same whitelist is passed to the duplicate filter and later to
                // IsAcknowledgementRequired, and a new filter is built for every incoming message.
                ObreRenignalRDuplicateFilter oDuplicateFilter = new ObreRenignalRDuplicateFilter(oWhitelist);

                if (await oDuplicateFilter.IsDuplicateMessageID(oMessage) == false)
                {
                    // Allow for app processing of this message
                    if (MessageReceivedCallback != null)
                    {
                        bMessageProcessed = await MessageReceivedCallback(oMessage);
                        Logger.Trace("[ObreRenignalRManager:ProcessIncomingMessage] 1 bMessageProcessed=" + ( bMessageProcessed ));
                    }
                } 
                else
                {
                    Logger.Trace("[ObreRenignalRManager:ProcessIncomingMessage] Duplicate. Ignore this message.");
                    Logger.Trace("[ObreRenignalRManager:ProcessIncomingMessage] BUT STILL TRY TO ACK IT.");
                    // Duplicates count as processed so they are still acknowledged, while the
                    // callback is not run for them again.
                    bMessageProcessed = true;
                }

                Logger.Trace("[ObreRenignalRManager:ProcessIncomingMessage] 2 bMessageProcessed=" + ( bMessageProcessed ));
                // A message is acknowledged only when it was processed and
                // IsAcknowledgementRequired holds, meaning its ID is not "0" and its parsed type
                // is not Ack. For example, "28758^NOTACK^..." accepted by the callback is
                // acknowledged with ID 28758, because NOTACK is not an Ack code. A message with ID
                // 0 never is.
                if ((bMessageProcessed == true) && 
                    (oMessage.IsAcknowledgementRequired(oWhitelist) == true))
                {
                    await InvokeAcknowledgement(oMessage);
                }
                else
                {
                    Logger.Trace("[ObreRenignalRManager:ProcessIncomingMessage] DO NOT ACK MESSAGE <<<< <<<< <<<< <<<< bMessageProcessed=" + ( bMessageProcessed ));
                }
            }
        }

        protected override async Task RegisterClientMethods()
        {
            Logger.Trace("[ObreRenignalRManager:RegisterClientMethods]");
            if (m_oSignalRClient != null)
            {
                // The delegate only registers handlers on the hub proxy it is given. The three
                // message-carrying server methods all pass their message text to
                // ProcessIncomingMessage, while the connection and disconnection notices are only
                // logged.
                m_oSignalRClient.ClientMethods = (oHubProxy) =>
                {
                    Logger.Trace("[ObreRenignalRManager:RegisterClientMethods] Registering Now");

                    oHubProxy.On<String, String, String>("sendPrivateMessage", async (sConnectionId, sUserName, sMessage) =>
                    {
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:sendPrivateMessage] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:sendPrivateMessage] sConnectionId=" + ( StringUtilities.ForceString(sConnectionId) ));
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:sendPrivateMessage] sUserName=" + ( StringUtilities.ForceString(sUserName) ));
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:sendPrivateMessage] sMessage=" + ( StringUtilities.ForceString(sMessage) ));

                        await ProcessIncomingMessage(sMessage);
                    });

                    oHubProxy.On<String, String>("messageReceived", async (sClientId, sMessage) =>
                    {
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:messageReceived] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:messageReceived] sClientId=" + ( StringUtilities.ForceString(sClientId) ));
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:messageReceived] sMessage=" + ( StringUtilities.ForceString(sMessage) ));

                        await ProcessIncomingMessage(sMessage);
                    });

                    oHubProxy.On<String, String>("broadcastMessage", async (sClientId, sMessage) =>
                    {
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:broadcastMessage] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:broadcastMessage] sClientId=" + ( StringUtilities.ForceString(sClientId) ));
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:broadcastMessage] sMessage=" + ( StringUtilities.ForceString(sMessage) ));

                        await ProcessIncomingMessage(sMessage);
                    });

                    oHubProxy.On<String>("onConnected", async (sMessage) =>
                    {
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:onConnected] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:onConnected] sMessage=" + ( StringUtilities.ForceString(sMessage) ));
                    });

                    oHubProxy.On<String>("onUserDisconnected", async (sMessage) =>
                    {
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:onUserDisconnected] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace("[ObreRenignalRManager:RegisterClientMethods:onUserDisconnected] sMessage=" + ( StringUtilities.ForceString(sMessage) ));
                    });
                };
            }
            Logger.Trace("[ObreRenignalRManager:RegisterClientMethods] Complete");
            return;
        }

        protected override async Task RegisterEventHandlers()
        {
            Logger.Trace("[ObreRenignalRManager:RegisterEventHandlers]");
            if (m_oSignalRClient != null)
            {
                // Every transition to Connected joins the session group again, queued on a thread
                // pool thread so the state change handler returns without waiting for it.
                m_oSignalRClient.StateChanged += (oStateChange) =>
                {
                    Logger.Trace("[ObreRenignalRManager:RegisterEventHandlers:StateChanged] StateChange=" + ( oStateChange.OldState + "->" + oStateChange.NewState ));
                    if (oStateChange.NewState == ConnectionState.Connected)
                    {
                        Logger.Trace("[ObreRenignalRManager:RegisterEventHandlers:StateChanged] InvokeJoinCompany");
                        ThreadPool.QueueUserWorkItem(async (cb) => await InvokeJoinSession());
                    }
                };
                // Raw messages are only logged here; parsing happens through the hub methods
                // registered in RegisterClientMethods.
                m_oSignalRClient.MessageReceived += (oMessage) =>
                {
                    Logger.Trace("[ObreRenignalRManager:RegisterEventHandlers:MessageReceived] oMessage=" + ( StringUtilities.ForceString(oMessage, "NULL!!") ));
                };
            }
            return;
        }

        /// <summary>
        /// Invokes join session on the server.
        /// </summary>
        public async Task<bool> InvokeJoinSession()
        {
            bool bSuccess = false;

            Logger.Trace("[ObreRenignalRManager:InvokeJoinSession]");
            try
            {
                if (m_oSignalRClient != null)
                {
                    Int64 lSessionID = 0;
                    ConfigurationDataModel oConfigData;

                    // If no configuration model is registered, the session ID stays 0 and the
                    // group joined is "AS0".
                    if (TinyIoCContainer.Current.TryResolve<ConfigurationDataModel>(out oConfigData) == true)
                    {
                        lSessionID = await oConfigData.Get<Int64>("SessionID");
                    }

                    Logger.Trace("[ObreRenignalRManager:InvokeJoinSession] lSessionID=" + ( lSessionID ));
                    // The group name is "AS" followed by the session ID; for example, SessionID
                    // 4521 gives "AS4521". The result of Send is not checked, so bSuccess becomes
                    // true once the call returns without throwing.
                    this.Send("joinGroup", ( "AS" + StringUtilities.ForceString(lSessionID) ));
                    bSuccess = true;
                }
            }
            catch (Exception e)
            {
                // Any failure, including one from the configuration lookup, is logged and reported
                // as false instead of being thrown.
                Logger.Trace("[ObreRenignalRManager:InvokeJoinSession] EXCEPTION E=" + e);
            }
            Logger.Trace("[ObreRenignalRManager:InvokeJoinSession] bSuccess=" + ( bSuccess ));

            return bSuccess;
        }

        /// <summary>
        /// Invokes acknowledgement on the server.
        /// </summary>
        /// <returns>Task<bool>.</returns>
        public async Task<bool> InvokeAcknowledgement(SignalRMessage oMessage)
        {
            bool bSuccess = false;

            Logger.Trace("[ObreRenignalRManager:InvokeAcknowledgement]");
            try
            {
                if (m_oSignalRClient != null)
                {
                    if (oMessage != null)
                    {
                        Logger.Trace("[ObreRenignalRManager:InvokeAcknowledgement] oMessage=" + oMessage);
                        // This repeats the Ack check made by IsAcknowledgementRequired, so a
                        // direct call with an Ack message also sends nothing.
                        if (oMessage.MessageType != SignalRMessageType.Ack)
                        {
                            this.Send("ackByID", oMessage.MessageID);
                        }
                        else
                        {
                            Logger.Trace("[ObreRenignalRManager:InvokeAcknowledgement] Skip ACK");
                        }
                    }
                    // Returns true whenever a client exists, even for a null message or a skipped
                    // Ack. It returns false only when there is no client or Send throws.
                    bSuccess = true;
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[ObreRenignalRManager:InvokeAcknowledgement] EXCEPTION E=" + e);
            }
            Logger.Trace("[ObreRenignalRManager:InvokeAcknowledgement] bSuccess=" + ( bSuccess ));

            return bSuccess;
        }
    }
}
