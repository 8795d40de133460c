// Replacement of the lot-service host: lm/lotManagerService.asmx/cloudSave.
using System;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID, Source, Path, Description, Label} -> d {}: records the file stored
    /// in the cloud folder against its job.
    /// </summary>
    public static class CloudSaveHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            string sPath = Envelope.GetString(oReq, "Path");
            if (string.IsNullOrEmpty(sPath))
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Path is required");
            }

            oState.CloudSaves.Add(new CloudSaveRecord
            {
                SessionID = oSession.SessionID,
                JobID = Envelope.GetLong(oReq, "JobID"),
                Source = Envelope.GetString(oReq, "Source"),
                Path = sPath,
                Description = Envelope.GetString(oReq, "Description"),
                Label = Envelope.GetString(oReq, "Label"),
                SavedUtc = DateTime.UtcNow
            });

            return new JsonObject();
        }
    }
}
