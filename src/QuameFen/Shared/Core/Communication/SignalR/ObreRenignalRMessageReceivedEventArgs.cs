using System;
using QuameFen.Shared.Core.Communication.SignalR.Messages;

namespace QuameFen.Shared.Core.Communication.SignalR
{
    /// <summary>
    /// Event args for SignalRMessageReceived events.
    /// </summary>
    public class ObreRenignalRMessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the SignalR message.
        /// </summary>
        /// <value>The SignalR message.</value>
        public SignalRMessage SignalRMessage { get; set; }
    }
}
