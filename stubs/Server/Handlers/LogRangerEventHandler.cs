// Replacement of the lot-service host: pp/eventService.asmx/logRangerEvent.
using System;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {EventLog {Code, Summary, Detail}, SystemInfo {CompanyID}} -> d {}: keeps the event.
    /// The request carries no session.
    /// </summary>
    public static class LogRangerEventHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            JsonObject oEventLog = Envelope.GetObject(oReq, "EventLog");
            if (oEventLog == null)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "EventLog is required");
            }

            oState.Events.Add(new EventRecord
            {
                Code = Envelope.GetString(oEventLog, "Code"),
                Summary = Envelope.GetString(oEventLog, "Summary"),
                Detail = Envelope.GetString(oEventLog, "Detail"),
                CompanyID = (int)Envelope.GetLong(Envelope.GetObject(oReq, "SystemInfo"), "CompanyID"),
                ReceivedUtc = DateTime.UtcNow
            });

            return new JsonObject();
        }
    }
}
