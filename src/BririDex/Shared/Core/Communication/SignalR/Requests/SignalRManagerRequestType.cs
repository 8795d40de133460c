/*
 * Names the request kinds for a SignalR manager; Unknown is 0, so it is the default value.
 */
namespace BririDex.Shared.Core.Communication.SignalR.Requests
{
    public enum SignalRManagerRequestType
    {
        Unknown,
        Connect,
        Disconnect,
        Reset,
        Send,
        CheckAutoReconnect
    }
}
