// Replacement of the lot-service host: lm/lotManagerService.asmx/listVehicleMakesAndModels.
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID} -> d {MakesAndModels [{Make, Model}]}, from the data file's list.
    /// </summary>
    public static class ListVehicleMakesAndModelsHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            JsonArray oMakesAndModels = new JsonArray(oState.MakesAndModels
                .Select(m => (JsonNode)new JsonObject { ["Make"] = m.Make, ["Model"] = m.Model })
                .ToArray());

            return new JsonObject { ["MakesAndModels"] = oMakesAndModels };
        }
    }
}
