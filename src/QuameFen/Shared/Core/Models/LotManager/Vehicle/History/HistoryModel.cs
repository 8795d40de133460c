/*
 * Loads the recorded events of the currently selected stored vehicle from the host's ListHistory
 * web service. Execute takes no arguments: both the session ID and the job ID come from
 * configuration, so the selected job's StorageJobID must be saved there before the call. The
 * response list comes back through ExecuteResult, and exceptions become a failed result with the
 * exception's message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.ListHistory;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.History
{
    /// <summary>
    /// The recorded events (admit, moves, discharge, notes) of the selected vehicle (the configuration's StorageJobID).
    /// </summary>
    public class HistoryModel : RangerModel
    {
        public HistoryModel()
            : base()
        {
            Logger.Trace("[HistoryModel:HistoryModel]");
        }

        public async Task<ExecuteResult<List<HistoryResult>>> Execute()
        {
            ExecuteResult<List<HistoryResult>> oResult = new ExecuteResult<List<HistoryResult>>();

            try
            {
                Logger.Trace("[HistoryModel:Execute]");

                ListHistoryRequestPayload oRequestPayload = new ListHistoryRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                // The job comes from configuration, not from a parameter, so whichever
                // StorageJobID was stored last decides which vehicle is listed.
                oRequestPayload.JobID = await GetConfigurationValue<long>(ConfigurationDataModel.STORAGE_JOB_ID);

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<ListHistoryRequest, ListHistoryRequestPayload,
                    ListHistoryResponse, ListHistoryResponsePayload, ListHistoryService, List<HistoryResult>>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        // A missing History list becomes an empty one, so neither the Count trace
                        // below nor callers iterating Result see null.
                        oExecuteResult.Result = oResponsePayload.History ?? new List<HistoryResult>();
                        Logger.Trace("[HistoryModel:Execute:Success] Count=" + oExecuteResult.Result.Count);

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[HistoryModel:Execute] EXCEPTION E=" + E.ToString());
                // No statement in the try can throw after oResult is reassigned, so the result
                // returned from here is the freshly built one with a null Result. Callers must
                // check Success before reading it.
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[HistoryModel:Execute] oResult=" + oResult?.ToString());

            return oResult;
        }
    }
}
