/*
 * Serves the discharge screens. Both UI methods forward to the SearchModel resolved from the
 * container, which holds the selected vehicle. ExecuteSearch and ExecuteDischarge each build a
 * request payload carrying the stored session ID and call ServiceInvoker.InvokeWebServiceMethod.
 * Each passes a callback that fills the typed result from the response. Any exception becomes a
 * failed result carrying the exception's message. ExecuteDischarge then reduces its typed result
 * to a plain ExecuteResult.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TinyIoC;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.Discharge;
using QuameFen.Shared.Core.WebServices.LotManager.ListDischargeable;

namespace QuameFen.Shared.Core.Models.LotManager.Discharge
{
    /// <summary>
    /// Stored vehicles that can be discharged. Registered as a singleton by LotManagerApplication,
    /// so the list, discharge and signature screens share the selected vehicle.
    /// </summary>
    public class DischargeModel : RangerModel
    {
        public DischargeModel()
            : base()
        {
            Logger.Trace("[DischargeModel:DischargeModel]");
        }

        #region UI Handlers

        /// <summary>
        /// Hands the vehicle picked from the dischargeable list to the shared SearchModel, whose
        /// selected vehicle the vehicle hub works on.
        /// </summary>
        public async Task UISearchResultSelectedHandler(StorageJobSummary oSelected)
        {
            Logger.Trace("[DischargeModel:UISearchResultSelectedHandler] oSelected=" + StringUtilities.ForceString(oSelected));

            // SearchModel is resolved on each call, so the selection lives in SearchModel's state
            // and not in this model.
            await TinyIoCContainer.Current.Resolve<SearchModel>().UISearchResultSelectedHandler(oSelected);
        }

        /// <summary>
        /// The selected vehicle, as the vehicle hub last refreshed it; null when none.
        /// </summary>
        public Task<StorageJobSummary> GetSelectedVehicle()
        {
            Logger.Trace("[DischargeModel:GetSelectedVehicle]");

            // Returns SearchModel's task as it is, without awaiting it here.
            return TinyIoCContainer.Current.Resolve<SearchModel>().GetSelectedVehicle();
        }

        #endregion

        #region Search

        /// <summary>
        /// The vehicles stored in a lot and not yet discharged.
        /// </summary>
        public async Task<ExecuteResult<List<StorageJobSummary>>> ExecuteSearch()
        {
            ExecuteResult<List<StorageJobSummary>> oResult = new ExecuteResult<List<StorageJobSummary>>();

            try
            {
                Logger.Trace("[DischargeModel:ExecuteSearch]");

                ListDischargeableRequestPayload oRequestPayload = new ListDischargeableRequestPayload();
                // The session ID stored in configuration is sent with the request; it is read
                // inside the try, so a failed read also ends in the catch.
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);

                ServiceInvoker oInvoker = new ServiceInvoker();

                // The invoker's return value replaces oResult. Success is set to true only inside
                // the callback.
                oResult = await oInvoker.InvokeWebServiceMethod<ListDischargeableRequest, ListDischargeableRequestPayload,
                    ListDischargeableResponse, ListDischargeableResponsePayload, ListDischargeableService, List<StorageJobSummary>>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        // A null Jobs list becomes an empty list, so callers and the Count trace
                        // below can read Count without a null test.
                        oExecuteResult.Result = oResponsePayload.Jobs ?? new List<StorageJobSummary>();
                        Logger.Trace("[DischargeModel:ExecuteSearch:Success] Count=" + oExecuteResult.Result.Count);

                        oExecuteResult.Success = true;
                        // This await exists only so the async lambda contains an await.
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                // Any exception, including one thrown before the invoke, leaves Success false, the
                // message in ErrorMessage, and Result at its default.
                Logger.Trace("[DischargeModel:ExecuteSearch] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            // The ?. keeps the trace from throwing if the invoker returned null.
            Logger.Trace("[DischargeModel:ExecuteSearch] oResult=" + oResult?.ToString());

            return oResult;
        }

        #endregion

        #region Discharge

        /// <summary>
        /// Discharges the stored vehicle with the user's comment: the host records the comment and
        /// time and takes the vehicle out of its lot.
        /// </summary>
        public async Task<ExecuteResult> ExecuteDischarge(long lJobID, string sComment)
        {
            // The typed long receives the JobID the host echoes back. That value is dropped when
            // the plain result is built below.
            ExecuteResult<long> oResult = new ExecuteResult<long>();

            try
            {
                Logger.Trace("[DischargeModel:ExecuteDischarge] lJobID=" + lJobID);

                DischargeRequestPayload oRequestPayload = new DischargeRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                oRequestPayload.JobID = lJobID;
                // The comment is passed as given; null or empty text is not checked here.
                oRequestPayload.Comment = sComment;

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<DischargeRequest, DischargeRequestPayload,
                    DischargeResponse, DischargeResponsePayload, DischargeService, long>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[DischargeModel:ExecuteDischarge:Success] JobID=" + oResponsePayload.JobID);

                        oExecuteResult.Result = oResponsePayload.JobID;
                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[DischargeModel:ExecuteDischarge] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }

            // Copies only the outcome fields (Success, Executed, ErrorCode, ErrorMessage,
            // TransactionMetaData). Callers learn whether the discharge succeeded, not the
            // returned JobID.
            ExecuteResult oExecuteResult = new ExecuteResult();
            oExecuteResult.Success = oResult.Success;
            oExecuteResult.Executed = oResult.Executed;
            oExecuteResult.ErrorCode = oResult.ErrorCode;
            oExecuteResult.ErrorMessage = oResult.ErrorMessage;
            oExecuteResult.TransactionMetaData = oResult.TransactionMetaData;

            Logger.Trace("[DischargeModel:ExecuteDischarge] oExecuteResult=" + oExecuteResult.ToString());

            return oExecuteResult;
        }

        #endregion
    }
}
