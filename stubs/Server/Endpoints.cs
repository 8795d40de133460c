// Replacement of the lot-service host: the table of the paths it serves.
using System.Collections.Generic;
using LotManager.Server.Handlers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace LotManager.Server
{
    /// <summary>
    /// Path (as the app's services build it: area path + method) -> handler. A new endpoint is one
    /// line here and one handler class under Handlers/.
    /// </summary>
    public static class Endpoints
    {
        public const string LOT_MANAGER_SERVICE = "/lm/lotManagerService.asmx/";
        public const string EVENT_SERVICE = "/pp/eventService.asmx/";

        public static readonly IReadOnlyDictionary<string, EndpointHandler> All = new Dictionary<string, EndpointHandler>
        {
            [LOT_MANAGER_SERVICE + "login"] = LoginHandler.Handle,
            [LOT_MANAGER_SERVICE + "logout"] = LogoutHandler.Handle,
            [LOT_MANAGER_SERVICE + "cloudSave"] = CloudSaveHandler.Handle,
            [LOT_MANAGER_SERVICE + "listVehicleMakesAndModels"] = ListVehicleMakesAndModelsHandler.Handle,
            [LOT_MANAGER_SERVICE + "listPending"] = ListPendingHandler.Handle,
            [LOT_MANAGER_SERVICE + "getTowStatus"] = GetTowStatusHandler.Handle,
            [LOT_MANAGER_SERVICE + "admit"] = AdmitHandler.Handle,
            [LOT_MANAGER_SERVICE + "addVehicle"] = AddVehicleHandler.Handle,
            [LOT_MANAGER_SERVICE + "listDischargeable"] = ListDischargeableHandler.Handle,
            [LOT_MANAGER_SERVICE + "discharge"] = DischargeHandler.Handle,
            [LOT_MANAGER_SERVICE + "search"] = SearchHandler.Handle,
            [LOT_MANAGER_SERVICE + "updateDescription"] = UpdateDescriptionHandler.Handle,
            [LOT_MANAGER_SERVICE + "updateLocation"] = UpdateLocationHandler.Handle,
            [LOT_MANAGER_SERVICE + "listHistory"] = ListHistoryHandler.Handle,
            [LOT_MANAGER_SERVICE + "listHolds"] = ListHoldsHandler.Handle,
            [LOT_MANAGER_SERVICE + "listNotes"] = ListNotesHandler.Handle,
            [LOT_MANAGER_SERVICE + "addNote"] = AddNoteHandler.Handle,
            [LOT_MANAGER_SERVICE + "listConditionItems"] = ListConditionItemsHandler.Handle,
            [LOT_MANAGER_SERVICE + "saveConditionItem"] = SaveConditionItemHandler.Handle,
            [LOT_MANAGER_SERVICE + "saveConditionSummary"] = SaveConditionSummaryHandler.Handle,
            [LOT_MANAGER_SERVICE + "listInventoryChecks"] = ListInventoryChecksHandler.Handle,
            [LOT_MANAGER_SERVICE + "createInventoryCheck"] = CreateInventoryCheckHandler.Handle,
            [LOT_MANAGER_SERVICE + "closeAllInventoryChecks"] = CloseAllInventoryChecksHandler.Handle,
            [LOT_MANAGER_SERVICE + "saveInventoryCheckVehicle"] = SaveInventoryCheckVehicleHandler.Handle,
            [EVENT_SERVICE + "logRangerEvent"] = LogRangerEventHandler.Handle,
        };

        public static void Map(WebApplication oApp, ServerState oState)
        {
            foreach (KeyValuePair<string, EndpointHandler> oEndpoint in All)
            {
                EndpointHandler oHandler = oEndpoint.Value;
                oApp.MapPost(oEndpoint.Key, (HttpContext oContext) => Envelope.Handle(oContext, oState, oHandler));
            }
        }
    }
}
