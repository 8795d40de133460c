/*
 * Lists, creates and closes inventory checks, and records confirmed vehicles in the selected
 * check. The selected check is held in m_oSelectedCheck and its ID is also written to
 * configuration. ExecuteSaveInventoryCheckVehicle prefers the field and falls back to the stored
 * ID. Each Execute method builds a payload with the stored session ID, calls ServiceInvoker with a
 * callback that fills a typed result, and turns any exception into a failed result. The create,
 * close and save methods then reduce their typed results to a plain ExecuteResult through
 * ToExecuteResult. A successful save also invalidates SearchModel's selected vehicle.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.CloseAllInventoryChecks;
using QuameFen.Shared.Core.WebServices.LotManager.CreateInventoryCheck;
using QuameFen.Shared.Core.WebServices.LotManager.ListInventoryChecks;
using QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager.InventoryCheck
{
    /// <summary>
    /// Inventory checks. Registered as a singleton by LotManagerApplication: the check picked from
    /// the open checks is the one the confirm screen records vehicles in.
    /// </summary>
    public class InventoryCheckModel : RangerModel
    {
        #region Members
        /// <summary>
        /// The check picked from the open checks; vehicles confirmed now are recorded in it.
        /// </summary>
        protected SearchResult m_oSelectedCheck;
        #endregion

        public InventoryCheckModel()
            : base()
        {
            Logger.Trace("[InventoryCheckModel:InventoryCheckModel]");
        }

        #region UI Handlers

        /// <summary>
        /// Remembers the check picked from the open checks (also as the configuration's
        /// InvCheckSelected).
        /// </summary>
        public async Task UISearchResultSelectedHandler(SearchResult oSelected)
        {
            Logger.Trace("[InventoryCheckModel:UISearchResultSelectedHandler] oSelected=" + StringUtilities.ForceString(oSelected));

            // The field is assigned even when oSelected is null, which clears the in-memory
            // selection. The stored configuration ID is left as it was, and a later save falls
            // back to it.
            m_oSelectedCheck = oSelected;
            if (oSelected != null)
            {
                // Persisting the ID lets the save find the check when the field is null.
                await SetConfigurationValue<long>(ConfigurationDataModel.INVENTORY_CHECK_SELECTED, oSelected.ID);
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// The open inventory checks.
        /// </summary>
        public async Task<ExecuteResult<List<SearchResult>>> ExecuteSearch()
        {
            ExecuteResult<List<SearchResult>> oResult = new ExecuteResult<List<SearchResult>>();

            try
            {
                Logger.Trace("[InventoryCheckModel:ExecuteSearch]");

                ListInventoryChecksRequestPayload oRequestPayload = new ListInventoryChecksRequestPayload();
                // The session ID comes from configuration; a failed read lands in the catch below.
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<ListInventoryChecksRequest, ListInventoryChecksRequestPayload,
                    ListInventoryChecksResponse, ListInventoryChecksResponsePayload, ListInventoryChecksService, List<SearchResult>>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        // A null Checks list becomes an empty list, so the Count trace and callers
                        // never see null on success.
                        oExecuteResult.Result = oResponsePayload.Checks ?? new List<SearchResult>();
                        Logger.Trace("[InventoryCheckModel:ExecuteSearch:Success] Count=" + oExecuteResult.Result.Count);

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                // An exception leaves Success false and the message in ErrorMessage; Result stays
                // at its default, not an empty list.
                Logger.Trace("[InventoryCheckModel:ExecuteSearch] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            // The ?. guards against the invoker returning null.
            Logger.Trace("[InventoryCheckModel:ExecuteSearch] oResult=" + oResult?.ToString());

            return oResult;
        }

        #endregion

        #region Create / Close

        /// <summary>
        /// Opens a new inventory check of the request's lots.
        /// </summary>
        public async Task<ExecuteResult> ExecuteCreateInventoryCheck(CreateCheckRequest oRequest)
        {
            // The typed long receives the new check's ID, which ToExecuteResult drops, so callers
            // see only the outcome.
            ExecuteResult<long> oResult = new ExecuteResult<long>();

            try
            {
                Logger.Trace("[InventoryCheckModel:ExecuteCreateInventoryCheck] " + StringUtilities.ForceString(oRequest));

                CreateInventoryCheckRequestPayload oRequestPayload = new CreateInventoryCheckRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                // oRequest is not validated here. A null oRequest throws at this line, and the
                // catch turns that into a failed result.
                oRequestPayload.Description = oRequest.Description;
                // The caller's list is placed in the payload as it is, without a copy.
                oRequestPayload.Lots = oRequest.Lots;

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<CreateInventoryCheckRequest, CreateInventoryCheckRequestPayload,
                    CreateInventoryCheckResponse, CreateInventoryCheckResponsePayload, CreateInventoryCheckService, long>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[InventoryCheckModel:ExecuteCreateInventoryCheck:Success] ID=" + oResponsePayload.ID);

                        oExecuteResult.Result = oResponsePayload.ID;
                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[InventoryCheckModel:ExecuteCreateInventoryCheck] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }

            return ToExecuteResult(oResult, "ExecuteCreateInventoryCheck");
        }

        /// <summary>
        /// Closes every open inventory check; the selected check is forgotten.
        /// </summary>
        public async Task<ExecuteResult> ExecuteCloseAllInventoryChecks()
        {
            // The typed int receives the number of checks closed, which ToExecuteResult drops.
            ExecuteResult<int> oResult = new ExecuteResult<int>();

            try
            {
                Logger.Trace("[InventoryCheckModel:ExecuteCloseAllInventoryChecks]");

                CloseAllInventoryChecksRequestPayload oRequestPayload = new CloseAllInventoryChecksRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<CloseAllInventoryChecksRequest, CloseAllInventoryChecksRequestPayload,
                    CloseAllInventoryChecksResponse, CloseAllInventoryChecksResponsePayload, CloseAllInventoryChecksService, int>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[InventoryCheckModel:ExecuteCloseAllInventoryChecks:Success] Count=" + oResponsePayload.Count);

                        // The selection is cleared only on success and only in memory;
                        // INVENTORY_CHECK_SELECTED keeps its old ID. A save made with no new
                        // selection therefore sends that stored ID.
                        m_oSelectedCheck = null;
                        oExecuteResult.Result = oResponsePayload.Count;
                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[InventoryCheckModel:ExecuteCloseAllInventoryChecks] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }

            return ToExecuteResult(oResult, "ExecuteCloseAllInventoryChecks");
        }

        #endregion

        #region Confirm

        /// <summary>
        /// Records the vehicle in the selected check at the request's lot, row and slot (the host
        /// moves the vehicle there), and marks the search's selected vehicle as changed.
        /// </summary>
        public async Task<ExecuteResult> ExecuteSaveInventoryCheckVehicle(SaveVehicleRequest oRequest)
        {
            // A bool result is used only to drive the invoker; its value is dropped later.
            ExecuteResult<bool> oResult = new ExecuteResult<bool>();

            try
            {
                Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] " + StringUtilities.ForceString(oRequest));

                SaveInventoryCheckVehicleRequestPayload oRequestPayload = new SaveInventoryCheckVehicleRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                // The in-memory selection wins; the configured ID is read only when the field is
                // null. Example: with the field null and 42 stored, InventoryCheckID is 42.
                oRequestPayload.InventoryCheckID = (m_oSelectedCheck != null) ? m_oSelectedCheck.ID : await GetConfigurationValue<long>(ConfigurationDataModel.INVENTORY_CHECK_SELECTED);
                // A null oRequest throws here and is reported as a failed result.
                oRequestPayload.JobID = oRequest.JobID;
                oRequestPayload.LotID = oRequest.LotID;
                oRequestPayload.LotRow = oRequest.LotRow;
                oRequestPayload.LotSlot = oRequest.LotSlot;

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<SaveInventoryCheckVehicleRequest, SaveInventoryCheckVehicleRequestPayload,
                    SaveInventoryCheckVehicleResponse, SaveInventoryCheckVehicleResponsePayload, SaveInventoryCheckVehicleService, bool>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle:Success]");

                        SearchModel oSearchModel;
                        // TryResolve lets the save still succeed when no SearchModel is
                        // registered. Because this runs inside the callback, the invalidation
                        // happens only after a successful response.
                        if (TinyIoCContainer.Current.TryResolve<SearchModel>(out oSearchModel))
                        {
                            oSearchModel.InvalidateSelectedVehicle();
                        }

                        oExecuteResult.Result = true;
                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                // On failure, SearchModel's selected vehicle is not invalidated.
                Logger.Trace("[InventoryCheckModel:ExecuteSaveInventoryCheckVehicle] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }

            return ToExecuteResult(oResult, "ExecuteSaveInventoryCheckVehicle");
        }

        #endregion

        /// <summary>
        /// The outcome of a typed result, without its value.
        /// </summary>
        protected ExecuteResult ToExecuteResult<T>(ExecuteResult<T> oResult, string sMethod)
        {
            // Copies the five outcome fields and drops Result. Example: a typed result with
            // Success true and Result 17 becomes a plain result with Success true and no 17.
            ExecuteResult oExecuteResult = new ExecuteResult();
            oExecuteResult.Success = oResult.Success;
            oExecuteResult.Executed = oResult.Executed;
            oExecuteResult.ErrorCode = oResult.ErrorCode;
            oExecuteResult.ErrorMessage = oResult.ErrorMessage;
            oExecuteResult.TransactionMetaData = oResult.TransactionMetaData;

            // sMethod only labels the trace line with the caller's name.
            Logger.Trace("[InventoryCheckModel:" + sMethod + "] oExecuteResult=" + oExecuteResult.ToString());

            return oExecuteResult;
        }
    }
}
