/*
 * Lists and saves condition items for the vehicle whose job id is in the configuration's
 * StorageJobID, as SearchModel sets on selection, so both calls act on the last selected vehicle.
 * Each method reads the session and job ids from configuration, sends one request through
 * ServiceInvoker, and lets the callback fill the result. An exception at any step is caught and
 * returned as a failed result. ExecuteList returns the items, while ExecuteEdit reports only
 * whether the save succeeded.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.ListConditionItems;
using QuameFen.Shared.Core.WebServices.LotManager.SaveConditionItem;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition
{
    /// <summary>
    /// The condition items (damaged sections) of the selected vehicle (the configuration's StorageJobID):
    /// list them, add or change one.
    /// </summary>
    public class ConditionModel : RangerModel
    {
        public ConditionModel()
            : base()
        {
            Logger.Trace("[ConditionModel:ConditionModel]");
        }

        public async Task<ExecuteResult<List<ConditionResult>>> ExecuteList()
        {
            ExecuteResult<List<ConditionResult>> oResult = new ExecuteResult<List<ConditionResult>>();

            try
            {
                Logger.Trace("[ConditionModel:ExecuteList]");

                ListConditionItemsRequestPayload oRequestPayload = new ListConditionItemsRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                // StorageJobID is read on every call, so after another vehicle is selected the
                // next list is for that vehicle.
                oRequestPayload.JobID = await GetConfigurationValue<long>(ConfigurationDataModel.STORAGE_JOB_ID);

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<ListConditionItemsRequest, ListConditionItemsRequestPayload,
                    ListConditionItemsResponse, ListConditionItemsResponsePayload, ListConditionItemsService, List<ConditionResult>>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        // A missing Items list becomes an empty list, so callers can bind or count
                        // it without a null check.
                        oExecuteResult.Result = oResponsePayload.Items ?? new List<ConditionResult>();
                        Logger.Trace("[ConditionModel:ExecuteList:Success] Count=" + oExecuteResult.Result.Count);

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[ConditionModel:ExecuteList] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[ConditionModel:ExecuteList] oResult=" + oResult?.ToString());

            return oResult;
        }

        /// <summary>
        /// Adds a condition item (empty sID) or changes the item sID: its section (a VehicleSection
        /// name), damage level code and notes.
        /// </summary>
        public async Task<ExecuteResult> ExecuteEdit(string sID, string sSection, string sDamageLevel, string sNotes)
        {
            // Built as ExecuteResult<bool> for the invoker and returned as the non-generic
            // ExecuteResult, so callers see Success and ErrorMessage.
            ExecuteResult<bool> oResult = new ExecuteResult<bool>();

            try
            {
                Logger.Trace("[ConditionModel:ExecuteEdit] sID=" + sID + " sSection=" + sSection + " sDamageLevel=" + sDamageLevel);

                SaveConditionItemRequestPayload oRequestPayload = new SaveConditionItemRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                oRequestPayload.JobID = await GetConfigurationValue<long>(ConfigurationDataModel.STORAGE_JOB_ID);
                // A null or empty sID becomes 0, which marks a new item: "" adds an item, and "42"
                // changes item 42. A whitespace, non-numeric or out-of-range sID makes long.Parse
                // throw, and the catch returns that as a failed result.
                oRequestPayload.ID = string.IsNullOrEmpty(sID) ? 0 : long.Parse(sID);
                oRequestPayload.Section = sSection;
                // Section and damage level are sent as the given strings; nothing here checks them
                // against VehicleSection names or damage codes.
                oRequestPayload.DamageLevel = sDamageLevel;
                oRequestPayload.Notes = sNotes;

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<SaveConditionItemRequest, SaveConditionItemRequestPayload,
                    SaveConditionItemResponse, SaveConditionItemResponsePayload, SaveConditionItemService, bool>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[ConditionModel:ExecuteEdit:Success]");
                        oExecuteResult.Result = true;

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[ConditionModel:ExecuteEdit] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[ConditionModel:ExecuteEdit] oResult=" + oResult?.ToString());

            return oResult;
        }
    }
}
