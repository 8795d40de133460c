/*
 * Send request that carries the hub method name and its string arguments.
 */
namespace BririDex.Shared.Core.Communication.SignalR.Requests
{
    public class SendToHostSignalRManagerRequest:SignalRManagerRequest
    {
        public string Host { get; set; }

        public System.Collections.Generic.List<string> Messages{get;set;}

    }
}
