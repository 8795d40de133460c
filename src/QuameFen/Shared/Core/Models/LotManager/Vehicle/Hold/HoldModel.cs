/*
 * Fetches the holds placed on the currently selected stored vehicle through the host's ListHolds
 * web service. The session ID and the job ID are both read from configuration, so Execute reports
 * on whichever StorageJobID was stored last. Results and failures both come back in an
 * ExecuteResult instead of as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.ListHolds;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Hold
{
    /// <summary>
    /// The holds of the selected vehicle (the configuration's StorageJobID).
    /// </summary>
    public class HoldModel : RangerModel
    {
        public HoldModel()
            : base()
        {
            Logger.Trace("[HoldModel:HoldModel]");
        }

        public async Task<ExecuteResult<List<HoldResult>>> Execute()
        {
            ExecuteResult<List<HoldResult>> oResult = new ExecuteResult<List<HoldResult>>();

            try
            {
                Logger.Trace("[HoldModel:Execute]");

                ListHoldsRequestPayload oRequestPayload = new ListHoldsRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                oRequestPayload.JobID = await GetConfigurationValue<long>(ConfigurationDataModel.STORAGE_JOB_ID);

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<ListHoldsRequest, ListHoldsRequestPayload,
                    ListHoldsResponse, ListHoldsResponsePayload, ListHoldsService, List<HoldResult>>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        // A null Holds list is replaced by an empty list, so a success with no
                        // holds yields Count=0 rather than a null Result.
                        oExecuteResult.Result = oResponsePayload.Holds ?? new List<HoldResult>();
                        Logger.Trace("[HoldModel:Execute:Success] Count=" + oExecuteResult.Result.Count);

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                // On this path Result is null, because no exception can occur after oResult is
                // reassigned. Callers should test Success first.
                Logger.Trace("[HoldModel:Execute] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            // The null-conditional keeps this trace from throwing if the invoker hands back null.
            Logger.Trace("[HoldModel:Execute] oResult=" + oResult?.ToString());

            return oResult;
        }
    }
}
