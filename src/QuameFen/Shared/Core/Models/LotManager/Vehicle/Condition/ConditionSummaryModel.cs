/*
 * Saves a vehicle's condition summary in one web call. The session id comes from configuration,
 * while the job id and the assessment-complete, drivable and overall damage values are copied from
 * the caller's request. Unlike AddNoteModel and ConditionModel, it does not read the
 * configuration's StorageJobID, so the caller chooses the job. Result is set true by the invoker's
 * callback together with Success, and exceptions become a failed result carrying their message.
 */
using System;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.SaveConditionSummary;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition
{
    /// <summary>
    /// Saves a stored vehicle's condition summary.
    /// </summary>
    public class ConditionSummaryModel : RangerModel
    {
        public ConditionSummaryModel()
            : base()
        {
            Logger.Trace("[ConditionSummaryModel:ConditionSummaryModel]");
        }

        public async Task<ExecuteResult<bool>> ExecuteSave(SaveConditionSummaryRequest oRequest)
        {
            ExecuteResult<bool> oResult = new ExecuteResult<bool>();

            try
            {
                Logger.Trace("[ConditionSummaryModel:ExecuteSave] " + StringUtilities.ForceString(oRequest));

                SaveConditionSummaryRequestPayload oRequestPayload = new SaveConditionSummaryRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                // JobID is copied as given; nothing here checks that it is set or positive.
                oRequestPayload.JobID = oRequest.JobID;
                oRequestPayload.DetailedAssessmentComplete = oRequest.DetailedAssessmentComplete;
                oRequestPayload.DrivableType = oRequest.DrivableType;
                oRequestPayload.OverallDamageLevel = oRequest.OverallDamageLevel;

                ServiceInvoker oInvoker = new ServiceInvoker();

                // The request type is written with its namespace so that the generic argument
                // names the web-service message type, whatever the short name
                // SaveConditionSummaryRequest resolves to in this namespace.
                oResult = await oInvoker.InvokeWebServiceMethod<WebServices.LotManager.SaveConditionSummary.SaveConditionSummaryRequest, SaveConditionSummaryRequestPayload,
                    SaveConditionSummaryResponse, SaveConditionSummaryResponsePayload, SaveConditionSummaryService, bool>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[ConditionSummaryModel:ExecuteSave:Success]");
                        oExecuteResult.Result = true;

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[ConditionSummaryModel:ExecuteSave] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[ConditionSummaryModel:ExecuteSave] oResult=" + oResult?.ToString());

            return oResult;
        }
    }
}
