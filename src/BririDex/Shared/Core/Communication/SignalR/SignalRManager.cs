/*
 * Keeps one SignalR client alive by turning public calls into queued requests that the background
 * task handles one at a time in PerformTask. Connect, Disconnect, Reset and Send only enqueue
 * through Tickle and return at once, so their results say nothing about the connection. A failed
 * connect sets a retry flag that each CheckAutoReconnect request reads to queue another Connect,
 * and the same check resets a client whose last connection is older than ten minutes.
 */
using System;

namespace BririDex.Shared.Core.Communication.SignalR
{
    /// <summary>
    /// Signal r manager.
    /// </summary>
    public class SignalRManager : BririDex.Shared.Core.Threading.BaseBackgroundTask<Requests.SignalRManagerRequest>, IDisposable
    { 
        /// <summary>
        /// The check interval. The maximum amount of time since the last background task
        /// tickle
        /// </summary>
        private readonly TimeSpan CheckInterval = TimeSpan.FromMinutes(2);

        /// <summary>
        /// CheckAutoReconnect compares this with the client's LastConnected time and resets the
        /// client once it is exceeded.
        /// </summary>
        private readonly TimeSpan ConnectionResetInterval = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Set when the last Connect request failed, so the periodic CheckAutoReconnect request
        /// queues another Connect.
        /// </summary>
        private bool m_bRetryConnect;

        public string HostUrl { get; set; }

        public string HostHubName { get; set; }

        public System.IO.TextWriter TraceWriter { get; set; }

        protected SignalRClient m_oSignalRClient { get; set; } 

        public SignalRManager() : base("SignalRManager")
        {
            // Converts the two-minute interval to 120000 ms and pairs it with a CheckAutoReconnect
            // request.
            this.DelayInterval = (long)this.CheckInterval.TotalMilliseconds;
            this.DelayParameter = new Requests.SignalRManagerRequest(){SignalRManagerRequestType = Requests.SignalRManagerRequestType.CheckAutoReconnect};
        }

        /// <summary>
        /// Empty hooks for overrides, awaited during Connect after the new client is set up and
        /// before it connects.
        /// </summary>
        protected virtual async System.Threading.Tasks.Task RegisterClientMethods()
        {
        }

        protected virtual async System.Threading.Tasks.Task RegisterEventHandlers()
        {
        }

        /// <summary>
        /// Returns true once the request is queued; whether the connection succeeds is decided
        /// later in PerformTask.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> Connect()
        {
            this.Tickle(new Requests.SignalRManagerRequest(){SignalRManagerRequestType = Requests.SignalRManagerRequestType.Connect});

            return true;
        }
        public bool Disconnect()
        {
            this.Tickle(new Requests.SignalRManagerRequest(){SignalRManagerRequestType = Requests.SignalRManagerRequestType.Disconnect});

            return true;
        }
        public bool Reset()
        {
            this.Tickle(new Requests.SignalRManagerRequest(){SignalRManagerRequestType = Requests.SignalRManagerRequestType.Reset});

            return true;
        }
        public bool Send(string sHostMethodName, string args)
        {
            // Wraps the single argument in a one-element list.
            return this.Send(sHostMethodName, new System.Collections.Generic.List<string>{args});
        }

        public bool Send(string sHostMethodName, System.Collections.Generic.List<string> args)
        {
            this.Tickle(new Requests.SendToHostSignalRManagerRequest(){SignalRManagerRequestType = Requests.SignalRManagerRequestType.Send,Host = sHostMethodName, Messages = args});

            return true;
        }

        /// <summary>
        /// Hides the base Dispose with new; since the class lists IDisposable itself, calls through
        /// IDisposable or a SignalRManager reference reach this method, while calls through a
        /// base-class reference do not.
        /// </summary>
        public new void Dispose()
        {
            this.PleaseStop();
        }

        protected override async System.Threading.Tasks.Task<bool> PerformTask(Requests.SignalRManagerRequest oParameter, bool bQueueEmpty)
        {
            bool success = false;
            
			await base.PerformTask(oParameter, bQueueEmpty);
            // A null parameter maps to Unknown, which no case handles, so the method returns
            // false.
            Requests.SignalRManagerRequestType eRequestType = oParameter?.SignalRManagerRequestType ?? Requests.SignalRManagerRequestType.Unknown;

            switch (eRequestType)
            {
                case Requests.SignalRManagerRequestType.Connect:            
                    {
                        try
                        {
                            // Disconnects and drops any existing client so only one connection is
                            // held at a time.
                            if (this.m_oSignalRClient != null)
                            {
                                await this.m_oSignalRClient.Disconnect();
                                this.m_oSignalRClient = null;
                            }

                            this.m_oSignalRClient = new SignalRClient();
                            this.m_oSignalRClient.HostUrl = this.HostUrl;
                            this.m_oSignalRClient.HostHubName = this.HostHubName;
                            this.m_oSignalRClient.TraceWriter = this.TraceWriter;

							// Stays 0 when no ConfigurationDataModel is registered, giving the
							// query values "AS0" and "0".
							var sessionId = 0L;
							if (TinyIoC.TinyIoCContainer.Current.TryResolve<QuameFen.Shared.Core.Database.ConfigurationDataModel>(out var oConfigurationDataModel))
							{
								sessionId = await oConfigurationDataModel.Get<long>("SessionID");
							}

							this.m_oSignalRClient.HostQueryParameters = new System.Collections.Generic.Dictionary<string, string>()
							{
								{ "username", $"AS{Utilities.StringUtilities.ForceString(sessionId)}" },
								{ "mobilesession", Utilities.StringUtilities.ForceString(sessionId) },
							};

                            await this.RegisterClientMethods();
                            await this.RegisterEventHandlers();

                            await this.m_oSignalRClient.Connect();

                            // Reached only when every step above succeeded; any exception instead
                            // sets the retry flag so the next check queues Connect again.
                            this.m_bRetryConnect = false;
                            success = true;
                        }
                        catch(Exception ex)
                        {
                            this.TraceWriter?.WriteLine(ex);
                            this.m_bRetryConnect = true;
                        }

                    }
                    break;
                case Requests.SignalRManagerRequestType.Disconnect:            
                    {
                        try
                        {
                            // Clears the retry flag even when no client exists, which stops
                            // automatic reconnects; success needs an existing client.
                            this.m_bRetryConnect = false;
                            if (this.m_oSignalRClient != null)
                            {
                                await this.m_oSignalRClient.Disconnect();
                                success = true;
                            }                           

                        }
                        catch (Exception)
                        {
                        }

                    }
                    break;

                case Requests.SignalRManagerRequestType.Reset:
					{
						try
						{
							if (this.m_oSignalRClient != null)
							{
								await this.m_oSignalRClient.Reset();
								success = true;
							}

						}
						catch (Exception)
						{
						}

					}
					break;


				case Requests.SignalRManagerRequestType.Send:
					{
						try
						{
							// Needs the derived send request, so a plain request marked Send is
							// ignored and returns false; null Messages is passed on as a null
							// array.
							if (this.m_oSignalRClient != null && oParameter is Requests.SendToHostSignalRManagerRequest oSendRequest)
							{
								await this.m_oSignalRClient.Send(oSendRequest.Host, oSendRequest.Messages?.ToArray());
								success = true;
							}

						}
						catch (Exception)
						{
						}

					}
					break;

                case Requests.SignalRManagerRequestType.CheckAutoReconnect:
                    {
                        if (this.m_bRetryConnect)
                        {
                            // Queues the retry rather than connecting inline, so it runs as its
                            // own Connect request.
                            this.Tickle(new Requests.SignalRManagerRequest(){SignalRManagerRequestType = Requests.SignalRManagerRequestType.Connect});
                        }

                        DateTime? last = this.m_oSignalRClient?.LastConnected;
                        // With LastConnected at 10:00 and a check at 10:12, twelve minutes exceeds
                        // ten and the client is reset; a null client or time skips this.
                        if (last != null && DateTime.Now - last.Value > ConnectionResetInterval)
                        {
                            this.m_oSignalRClient?.Reset();
                        }
                    }
                    break;
            }

            // Stays false for CheckAutoReconnect and for any failed or skipped request.
            return success;
        }


    }
}
