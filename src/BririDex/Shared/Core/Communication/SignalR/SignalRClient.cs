/*
 * Wraps one SignalR hub connection. Connect builds a HubConnection from HostUrl, HostHubName and
 * HostQueryParameters, creates the hub proxy, attaches event handlers, lets ClientMethods register
 * handlers on the proxy, and then starts it. The connection and proxy fields are shared state:
 * Disconnect nulls them out, and Send and StartConnection check them before use. The
 * m_bAutoReconnect flag links the parts: a Closed event waits 15 seconds and then calls Connect
 * again, unless the public Disconnect has cleared the flag. Reset and the internal teardown keep
 * the flag set. Incoming raw messages and state changes are passed on to the MessageReceived and
 * StateChanged events.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;

using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Http;
using Microsoft.AspNet.SignalR.Client.Transports;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Communication.SignalR
{
    public class SignalRClient
    {
        /* Attributes */

        protected HubConnection m_oConnection;
        /// <summary>
        /// Proxy for the hub named by HostHubName. It is null whenever no connection is set up, and
        /// then Send returns false.
        /// </summary>
        protected IHubProxy m_oHubProxy;

        /* Properties */

        public string HostUrl { get; set; }
        public string HostHubName { get; set; }
        /// <summary>
        /// Passed to the HubConnection constructor, so these pairs go into the connection's query
        /// string; may be null.
        /// </summary>
        public IDictionary<string, string> HostQueryParameters { get; set; }

        /// <summary>
        /// When this is set before Connect, the HubConnection's own tracing is turned on at all
        /// levels and written here. The class's own Trace output still goes to the console.
        /// </summary>
        public TextWriter TraceWriter { get; set; }
        /// <summary>
        /// Called once per new connection with the fresh proxy, before Start runs, so it is where
        /// server-to-client handlers get registered.
        /// </summary>
        public Action<IHubProxy> ClientMethods { get; set; }
        /// <summary>
        /// Set each time the connection enters the Connected state; null until the first successful
        /// connection.
        /// </summary>
        public DateTime? LastConnected { get; private set; }

        public event Action<StateChange> StateChanged;
        public event Action<string> MessageReceived;

        /// <summary>
        /// Only the public Disconnect clears this, and Connect sets it back to true. The Closed
        /// handler reads it to decide whether to reconnect.
        /// </summary>
        protected bool m_bAutoReconnect = true;

        /* Constructors */

        public SignalRClient()
        {
            Trace("[SignalRClient:SignalRClient]");
        }

        /* Methods */

        protected void OnStateChanged(StateChange oStateChange)
        {
            // Raised only when a subscriber exists; the trace line is skipped otherwise.
            if (StateChanged != null)
            {
                Trace("[SignalRClient:OnStateChanged]");
                StateChanged(oStateChange);
            }
        }

        protected void OnMessageReceived(string sMessage)
        {
            if (MessageReceived != null)
            {
                Trace("[SignalRClient:OnMessageReceived]");
                MessageReceived(sMessage);
            }
        }

        /// <summary>
        /// Permanent disconnect: clears m_bAutoReconnect so a later Closed event does not start a
        /// new connection.
        /// </summary>
        public async Task Disconnect()
        {
            await Disconnect(true);
        }

        /// <summary>
        /// Tears the connection down but leaves auto-reconnect as it is, so a Closed event can
        /// still lead to a reconnect.
        /// </summary>
        public async Task Reset()
        {
            await Disconnect(false);
        }

        /// <summary>
        /// Stops and disposes the current connection and drops the proxy. With no connection it
        /// does nothing beyond tracing. Exceptions from Stop or Dispose are swallowed, so the
        /// closing trace is always written.
        /// </summary>
        protected async Task Disconnect(bool bDisableAutoReconnect)
        {
            Trace("[SignalRClient:Disconnect] SignalR Disconnecting. bDisableAutoReconnect=" + bDisableAutoReconnect);

            if (bDisableAutoReconnect)
            {
                m_bAutoReconnect = false;
            }

            try
            {
                if (m_oConnection != null)
                {
                    m_oConnection.Stop();
                    m_oConnection.Dispose();
                    m_oConnection = null;
                }

                if (m_oHubProxy != null)
                {
                    m_oHubProxy = null;
                }
            }
            catch (Exception)
            {
            }
            Trace("[SignalRClient:Disconnect] SignalR Disconnected");
        }

        /// <summary>
        /// The handlers are bound to the given connection object, so each new connection built by
        /// InitializeConnection gets its own set.
        /// </summary>
        protected async Task AddConnectionEventHandlers(HubConnection oConnection)
        {
            string sConnectionEventPrefix = ">>Con>> ";

            // On close, waits a fixed 15 seconds before AutoReconnect. If the flag is cleared
            // during that wait, no reconnect happens.
            oConnection.Closed += (async () =>
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "CLOSED");

                int iSleepInterval = 15000;
                Trace("[SignalRClient:AddConnectionEventHandlers] iSleepInterval=" + iSleepInterval + "   Sleeping...");
                await Task.Delay(iSleepInterval);
                Trace("[SignalRClient:AddConnectionEventHandlers] ...Awake!");

                await AutoReconnect();
            });

            // A slow connection is torn down with auto-reconnect left on.
            oConnection.ConnectionSlow += (async () =>
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "ConnectionSlow");
                await Disconnect(false);
            });

            oConnection.Error += (async (Exception obj) =>
            {
                // Only the first 250 characters of the exception text are traced; for example, a
                // 900-character stack trace is cut to 250.
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "EXEPTION!!  E=" + obj.ToString().Substring(0, Math.Min(obj.ToString().Length, 250)));
            });

            // Raw payloads received on the connection are passed unchanged to MessageReceived.
            oConnection.Received += (async (string obj) =>
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "RECEIVED  obj=" + obj.ToString());
                OnMessageReceived(obj);
            });

            oConnection.Reconnected += (async () =>
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "Reconnected");
            });

            oConnection.Reconnecting += (async () =>
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "Reconnecting");
            });

            // LastConnected is stamped before subscribers are told, so a StateChanged handler that
            // sees Connected can already read the new time.
            oConnection.StateChanged += (async (StateChange obj) =>
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + $"STATE CHANGED  ({obj.OldState}) -> ({obj.NewState})  Now={DateTime.Now}");

                if (obj.NewState == ConnectionState.Connected)
                {
                    LastConnected = DateTime.Now;
                }

                OnStateChanged(obj);
            });
        }

        /// <summary>
        /// Builds the connection and proxy into the fields and wires up the handlers and
        /// ClientMethods. It does not start the connection. Returns true only if every step
        /// completed without throwing.
        /// </summary>
        protected async Task<bool> InitializeConnection(string sUrl, string sHub, IDictionary<string, string> queryParameters)
        {
            bool bSuccess = false;
            string sErrorMessage = "";

            try
            {
                m_oConnection = new HubConnection(sUrl, queryParameters);

                if (TraceWriter != null)
                {
                    m_oConnection.TraceLevel = TraceLevels.All;
                    m_oConnection.TraceWriter = TraceWriter;
                    Trace("[SignalRTest:InitializeConnection] ADVANCED TRACE ON!!!");
                }

                // The proxy is created before the connection starts, because the .NET SignalR
                // client requires hub proxies to exist before Start.
                m_oHubProxy = m_oConnection.CreateHubProxy(sHub);

                await AddConnectionEventHandlers(m_oConnection);

                if (ClientMethods != null)
                {
                    ClientMethods(m_oHubProxy);
                }

                bSuccess = true;
            }
            catch (Exception e)
            {
                // Exceptions, including any thrown by ClientMethods, become a truncated message
                // and a false result instead of propagating.
                sErrorMessage = e.ToString().Substring(0, Math.Min(e.ToString().Length, 250));
            }

            if (sErrorMessage.Length > 0)
            {
                Trace("[SignalRTest:InitializeConnection] SignalR Initialization Error (1) :" + sErrorMessage);
            }
            else
            {
                Trace("[SignalRTest:InitializeConnection] " + (bSuccess == true ? "Connection Initialized" : "Connection NOT Initialized"));
            }

            return bSuccess;
        }

        /// <summary>
        /// Optionally waits for delay, then starts the connection only if both fields still exist,
        /// and returns false when there is nothing to start. Exceptions from Start propagate to the
        /// caller.
        /// </summary>
        protected async Task<bool> StartConnection(TimeSpan? delay = null)
        {
            bool bSuccess = false;

            if ((m_oConnection != null) && (m_oHubProxy != null))
            {
                if (delay.HasValue)
                {
                    var token = CancellationToken.None;
                    await Task.Delay((TimeSpan)delay, token);
                }
            }

            // Checked again after the delay because Disconnect may have cleared the fields while
            // waiting.
            if ((m_oConnection != null) && (m_oHubProxy != null))
            {
                await m_oConnection.Start();
                bSuccess = true;
            }
            Trace("[SignalRClient:AutoReconnect] " + (bSuccess == true ? "Connection Started" : "Connection NOT Started"));

            return bSuccess;
        }

        /// <summary>
        /// Called from the Closed handler; reconnects only while m_bAutoReconnect is still true.
        /// </summary>
        protected async Task AutoReconnect()
        {
            if (m_bAutoReconnect)
            {
                Trace("[SignalRClient:AutoReconnect] Automatic Reconnect");
                await Connect();
            }
            else
            {
                Trace("[SignalRClient:AutoReconnect] Skip Automatic Reconnect");
            }
        }

        /// <summary>
        /// Stores the target before connecting, so later automatic reconnects reuse the same URL
        /// and hub.
        /// </summary>
        public async Task Connect(string sUrl, string sHubName)
        {
            HostUrl = sUrl;
            HostHubName = sHubName;

            await Connect();
        }

        /// <summary>
        /// When a connection exists in any state other than Disconnected, this only traces, so
        /// repeated calls do not create parallel connections. Otherwise it turns auto-reconnect
        /// back on, tears down any leftover connection, then initializes and starts a new one.
        /// Errors are traced, not thrown.
        /// </summary>
        public async Task Connect()
        {
            bool bSuccess = false;
            string sErrorMessage = "";

            if ((m_oConnection != null) && (m_oConnection.State != ConnectionState.Disconnected))
            {
                Trace("[SignalRClient:Connect]");
                Trace("[SignalRClient:Connect] SignalR Already Connecting/Connected");
                Trace("[SignalRClient:Connect] Try Disconnect");
            }
            else
            {
                m_bAutoReconnect = true;

                Trace("[SignalRClient:Connect]");
                Trace("[SignalRClient:Connect] Connecting to '" + HostUrl + "' on hub '" + HostHubName);
                // A leftover connection in the Disconnected state is stopped and disposed here
                // before the fields are replaced.
                await Disconnect(false);
                Trace("[SignalRClient:Connect] SignalR Connecting");

                try
                {
                    if (await InitializeConnection(HostUrl, HostHubName, HostQueryParameters))
                    {
                        bSuccess = await StartConnection();
                    }
                }
                catch (Exception e)
                {
                    sErrorMessage = e.ToString().Substring(0, Math.Min(e.ToString().Length, 250));
                }

                if (sErrorMessage.Length > 0)
                {
                    Trace("[SignalRClient:Send] SignalR Connect Error (1) :" + sErrorMessage);
                }
                else
                {
                    Trace("[SignalRClient:Send] " + (bSuccess == true ? "SignalR Connected" : "SignalR failed to connect: " + sErrorMessage));
                }
            }
        }

        /// <summary>
        /// Invokes a hub method through the proxy with args. Returns false when there is no proxy,
        /// when the name is null, or when Invoke throws, and true once the awaited call completes.
        /// </summary>
        public async Task<bool> Send(string sHostMethodName, params object[] args)
        {
            bool bSuccess = false;
            string sErrorMessage = null;

            Trace("[SignalRClient:Send]");
            Trace("[SignalRClient:Send] sHostMethodName=" + ((sHostMethodName != null) ? sHostMethodName : "NULL"));

            try
            {
                if ((m_oHubProxy != null) && (sHostMethodName != null))
                {
                    await m_oHubProxy.Invoke(sHostMethodName, args);
                    bSuccess = true;
                }
            }
            catch (Exception e)
            {
                sErrorMessage = e.ToString().Substring(0, Math.Min(e.ToString().Length, 250));
            }

            if ((sErrorMessage != null) && (sErrorMessage.Length > 0))
            {
                Trace("[SignalRClient:Send] SignalR Send Error: " + sErrorMessage);
            }
            else if (bSuccess == false)
            {
                Trace("[SignalRClient:Send] SignalR Send Unknown Error");
            }
            else
            {
                Trace("[SignalRClient:Send] Sent!");
            }

            return bSuccess;
        }

        /// <summary>
        /// All of the client's own tracing goes to the console, whether or not TraceWriter is set.
        /// </summary>
        public void Trace(string sMessage)
        {
            System.Console.WriteLine(sMessage);
        }
    }
}
