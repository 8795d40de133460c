/*
 * Sends a stored vehicle's edited description to the host's UpdateDescription web service.
 * ExecuteSave copies the screen-side UpdateDescriptionRequest into a payload, adds the session ID
 * read from configuration, and hands it to ServiceInvoker with a callback that marks the result
 * successful. Any exception is caught and turned into a failed result carrying the exception's
 * message, so callers check Success instead of catching.
 */
using System;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.UpdateDescription;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Description
{
    /// <summary>
    /// Saves the description of a stored vehicle.
    /// </summary>
    public class DescriptionModel : RangerModel
    {
        public DescriptionModel()
            : base()
        {
            Logger.Trace("[DescriptionModel:DescriptionModel]");
        }

        /// <summary>
        /// Returns the base ExecuteResult type, and the callback sets no Result value, so only
        /// Success and ErrorMessage carry meaning for callers.
        /// </summary>
        public async Task<ExecuteResult> ExecuteSave(UpdateDescriptionRequest oRequest)
        {
            ExecuteResult<string> oResult = new ExecuteResult<string>();

            try
            {
                Logger.Trace("[DescriptionModel:ExecuteSave] " + StringUtilities.ForceString(oRequest));

                UpdateDescriptionRequestPayload oRequestPayload = new UpdateDescriptionRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                oRequestPayload.JobID = oRequest.JobID;
                // The screen keeps LotID as text, so long.Parse throws on null, empty or
                // non-numeric input such as "12A". The catch below turns that into a failed result
                // with the parse error's message.
                oRequestPayload.LotID = long.Parse(oRequest.LotID);
                oRequestPayload.Year = oRequest.Year;
                oRequestPayload.Color = oRequest.Color;
                oRequestPayload.Make = oRequest.Make;
                oRequestPayload.Model = oRequest.Model;
                oRequestPayload.LicensePlate = oRequest.LicensePlate;
                oRequestPayload.LicensePlateState = oRequest.LicensePlateState;
                oRequestPayload.VIN = oRequest.VIN;
                oRequestPayload.Barcode = oRequest.Barcode;

                ServiceInvoker oInvoker = new ServiceInvoker();

                // Fully qualified because this namespace has its own UpdateDescriptionRequest, the
                // screen-side model taken as the parameter.
                oResult = await oInvoker.InvokeWebServiceMethod<WebServices.LotManager.UpdateDescription.UpdateDescriptionRequest, UpdateDescriptionRequestPayload,
                    UpdateDescriptionResponse, UpdateDescriptionResponsePayload, UpdateDescriptionService, string>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[DescriptionModel:ExecuteSave:Success]");

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[DescriptionModel:ExecuteSave] EXCEPTION E=" + E.ToString());
                // Nothing is rethrown, so a failure reaches the caller only through Success false
                // and ErrorMessage.
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[DescriptionModel:ExecuteSave] oResult=" + oResult?.ToString());

            return oResult;
        }
    }
}
