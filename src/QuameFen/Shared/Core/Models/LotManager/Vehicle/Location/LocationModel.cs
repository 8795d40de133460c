/*
 * Sends a stored vehicle's new lot, row and slot to the host's UpdateLocation web service.
 * ExecuteSave maps the screen-side UpdateLocationRequest onto a payload, adds the configured
 * session ID, and lets ServiceInvoker call the service; its callback records success. Exceptions
 * are caught and reported as a failed result with the exception's message.
 */
using System;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.UpdateLocation;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Location
{
    /// <summary>
    /// Moves a stored vehicle to another lot, row or slot.
    /// </summary>
    public class LocationModel : RangerModel
    {
        public LocationModel()
            : base()
        {
            Logger.Trace("[LocationModel:LocationModel]");
        }

        /// <summary>
        /// Result mirrors Success. The callback sets it true, and a freshly built result that fails
        /// in the catch keeps the default false.
        /// </summary>
        public async Task<ExecuteResult<bool>> ExecuteSave(UpdateLocationRequest oRequest)
        {
            ExecuteResult<bool> oResult = new ExecuteResult<bool>();

            try
            {
                Logger.Trace("[LocationModel:ExecuteSave] " + StringUtilities.ForceString(oRequest));

                UpdateLocationRequestPayload oRequestPayload = new UpdateLocationRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                // Fields are copied without checks. UpdateLocationRequest.Validate is where a
                // LotID of zero or less is refused, and nothing in this method calls it.
                oRequestPayload.JobID = oRequest.JobID;
                oRequestPayload.LotID = oRequest.LotID;
                oRequestPayload.Row = oRequest.Row;
                oRequestPayload.Slot = oRequest.Slot;
                oRequestPayload.Barcode = oRequest.Barcode;

                ServiceInvoker oInvoker = new ServiceInvoker();

                // Fully qualified because this namespace defines its own UpdateLocationRequest,
                // the model passed in.
                oResult = await oInvoker.InvokeWebServiceMethod<WebServices.LotManager.UpdateLocation.UpdateLocationRequest, UpdateLocationRequestPayload,
                    UpdateLocationResponse, UpdateLocationResponsePayload, UpdateLocationService, bool>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[LocationModel:ExecuteSave:Success]");
                        oExecuteResult.Result = true;

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[LocationModel:ExecuteSave] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[LocationModel:ExecuteSave] oResult=" + oResult?.ToString());

            return oResult;
        }
    }
}
