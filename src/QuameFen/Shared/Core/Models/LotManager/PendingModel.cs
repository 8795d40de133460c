/*
 * Talks to the lot host about pending tow jobs: it lists jobs not yet admitted, reads a job's
 * dropped and cleared times, and admits a job or adds a vehicle that has no job into a lot. Every
 * web call has the same shape. A request payload carries the configured session id and goes to
 * ServiceInvoker along with a pre-made result and a callback, and the callback copies the response
 * into the result and sets Success. Any exception is caught and returned as a failed result with
 * its message. Selection is not kept here but forwarded to the container's SearchModel, which also
 * writes the job id to configuration for the vehicle screens.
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
using QuameFen.Shared.Core.WebServices.LotManager.AddVehicle;
using QuameFen.Shared.Core.WebServices.LotManager.Admit;
using QuameFen.Shared.Core.WebServices.LotManager.GetTowStatus;
using QuameFen.Shared.Core.WebServices.LotManager.ListPending;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// Pending tows awaiting admission. Registered as a singleton by LotManagerApplication.
    /// </summary>
    public class PendingModel : RangerModel
    {
        public PendingModel()
            : base()
        {
            Logger.Trace("[PendingModel:PendingModel]");
        }

        #region UI Handlers

        /// <summary>
        /// Hands the job picked from the pending list to the shared SearchModel, whose selected
        /// vehicle the vehicle hub works on.
        /// </summary>
        public async Task UISearchResultSelectedHandler(StorageJobSummary oSelected)
        {
            Logger.Trace("[PendingModel:UISearchResultSelectedHandler] oSelected=" + StringUtilities.ForceString(oSelected));

            // The container's SearchModel stores the job. For a non-null job it also writes JobID
            // to the configuration's StorageJobID, which AddNoteModel and ConditionModel read, and
            // publishes JobEvent.Selected. Passing null clears its stored vehicle but leaves
            // StorageJobID as it was.
            await TinyIoCContainer.Current.Resolve<SearchModel>().UISearchResultSelectedHandler(oSelected);
        }

        /// <summary>
        /// The selected vehicle, as the vehicle hub last refreshed it; null when none.
        /// </summary>
        public Task<StorageJobSummary> GetSelectedVehicle()
        {
            Logger.Trace("[PendingModel:GetSelectedVehicle]");

            // Reads from the container's SearchModel, so it returns what
            // UISearchResultSelectedHandler stored there, or what SearchModel.ExecuteRefresh later
            // replaced it with.
            return TinyIoCContainer.Current.Resolve<SearchModel>().GetSelectedVehicle();
        }

        #endregion

        #region Search

        /// <summary>
        /// The tow jobs not yet admitted into a lot.
        /// </summary>
        public async Task<ExecuteResult<List<StorageJobSummary>>> ExecuteSearch()
        {
            // Created before the try so the catch always has a result to mark failed; a completed
            // invoke replaces it with the invoker's return value.
            ExecuteResult<List<StorageJobSummary>> oResult = new ExecuteResult<List<StorageJobSummary>>();

            try
            {
                Logger.Trace("[PendingModel:ExecuteSearch]");

                ListPendingRequestPayload oRequestPayload = new ListPendingRequestPayload();
                // The session id is read from configuration on each call, so whatever session is
                // configured at call time is the one sent.
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);

                ServiceInvoker oInvoker = new ServiceInvoker();

                // The invoker gets the payload, the result to fill and a callback. Within this
                // method only that callback sets Success to true.
                oResult = await oInvoker.InvokeWebServiceMethod<ListPendingRequest, ListPendingRequestPayload,
                    ListPendingResponse, ListPendingResponsePayload, ListPendingService, List<StorageJobSummary>>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        // A missing Jobs list becomes an empty one, so the Count trace and callers
                        // can use the list without a null check.
                        oExecuteResult.Result = oResponsePayload.Jobs ?? new List<StorageJobSummary>();
                        Logger.Trace("[PendingModel:ExecuteSearch:Success] Count=" + oExecuteResult.Result.Count);

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                // Exceptions from reading configuration or from the invoke all end here. The
                // method does not throw but returns Success false with the exception's message.
                Logger.Trace("[PendingModel:ExecuteSearch] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[PendingModel:ExecuteSearch] oResult=" + oResult?.ToString());

            return oResult;
        }

        #endregion

        #region Tow Status

        /// <summary>
        /// The dropped and cleared times of the job (local time; DateTime.MinValue where none).
        /// </summary>
        public async Task<ExecuteResult<TowStatus>> ExecuteTowStatus(long lJobId)
        {
            ExecuteResult<TowStatus> oResult = new ExecuteResult<TowStatus>();

            try
            {
                Logger.Trace("[PendingModel:ExecuteTowStatus] lJobId=" + lJobId);

                GetTowStatusRequestPayload oRequestPayload = new GetTowStatusRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                oRequestPayload.JobID = lJobId;

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<GetTowStatusRequest, GetTowStatusRequestPayload,
                    GetTowStatusResponse, GetTowStatusResponsePayload, GetTowStatusService, TowStatus>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        // JobID comes from the argument, not the response, so the TowStatus names
                        // the job that was asked for.
                        oExecuteResult.Result = new TowStatus
                        {
                            JobID = lJobId,
                            DroppedTime = ToLocalTime(oResponsePayload.DroppedTime),
                            ClearedTime = ToLocalTime(oResponsePayload.ClearedTime)
                        };
                        Logger.Trace("[PendingModel:ExecuteTowStatus:Success] " + oExecuteResult.Result);

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[PendingModel:ExecuteTowStatus] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[PendingModel:ExecuteTowStatus] oResult=" + oResult?.ToString());

            return oResult;
        }

        /// <summary>
        /// A host time in local time; DateTime.MinValue stays as it is.
        /// </summary>
        protected static DateTime ToLocalTime(DateTime oTime)
        {
            // ToLocalTime treats an Unspecified or Utc value as UTC. Converting DateTime.MinValue
            // east of UTC would therefore shift it (at UTC+2 it becomes 02:00 on 1 January 0001),
            // and it would no longer equal DateTime.MinValue. Keeping it unchanged preserves the
            // no-time marker that PendingVehicle.Validate checks for DROP and CLR start times.
            return (oTime == DateTime.MinValue) ? DateTime.MinValue : oTime.ToLocalTime();
        }

        #endregion

        #region Admit / Add

        /// <summary>
        /// Admits the pending job into the lot with its barcode and storage start time. Result is
        /// the stored job's id.
        /// </summary>
        public async Task<ExecuteResult<string>> ExecuteAdmit(PendingVehicle oVehicle)
        {
            ExecuteResult<string> oResult = new ExecuteResult<string>();

            try
            {
                Logger.Trace("[PendingModel:ExecuteAdmit] oVehicle=" + StringUtilities.ForceString(oVehicle));

                AdmitRequestPayload oRequestPayload = new AdmitRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                // long.Parse throws on a null, empty or non-numeric JobID or LotID, and the catch
                // turns that into a failed result carrying the parse message. Validate is not
                // called here, and it lets a blank JobID pass.
                oRequestPayload.JobID = long.Parse(oVehicle.JobID);
                oRequestPayload.LotID = long.Parse(oVehicle.LotID);
                oRequestPayload.Barcode = oVehicle.Barcode;
                oRequestPayload.Year = oVehicle.Year;
                oRequestPayload.Color = oVehicle.Color;
                oRequestPayload.Make = oVehicle.Make;
                oRequestPayload.Model = oVehicle.Model;
                oRequestPayload.VIN = oVehicle.VIN;
                oRequestPayload.LicensePlate = oVehicle.LicensePlate;
                oRequestPayload.LicensePlateState = oVehicle.LicensePlateState;
                // The timestamp is sent as the vehicle holds it, with no time-zone conversion. The
                // type is sent as the enum's name: NOW, DROP or CLR.
                oRequestPayload.AdmitStartTimestamp = oVehicle.AdmitStartTimestamp;
                oRequestPayload.AdmitStartTimeType = oVehicle.AdmitStartTimeType.ToString();

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<AdmitRequest, AdmitRequestPayload,
                    AdmitResponse, AdmitResponsePayload, AdmitService, string>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[PendingModel:ExecuteAdmit:Success] JobID=" + oResponsePayload.JobID);

                        // The host's numeric id is returned as text, matching the string ids
                        // PendingVehicle carries.
                        oExecuteResult.Result = oResponsePayload.JobID.ToString();
                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[PendingModel:ExecuteAdmit] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[PendingModel:ExecuteAdmit] oResult=" + oResult?.ToString());

            return oResult;
        }

        /// <summary>
        /// Stores a vehicle that has no tow job in the lot. Result is the new job's id.
        /// </summary>
        public async Task<ExecuteResult<string>> ExecuteAdd(PendingVehicle oVehicle)
        {
            ExecuteResult<string> oResult = new ExecuteResult<string>();

            try
            {
                Logger.Trace("[PendingModel:ExecuteAdd] oVehicle=" + StringUtilities.ForceString(oVehicle));

                // Unlike ExecuteAdmit, this request has no JobID or admit start time but does
                // carry Notes. Only LotID is parsed, so a blank JobID on the vehicle makes no
                // difference here.
                AddVehicleRequestPayload oRequestPayload = new AddVehicleRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                oRequestPayload.LotID = long.Parse(oVehicle.LotID);
                oRequestPayload.Barcode = oVehicle.Barcode;
                oRequestPayload.Year = oVehicle.Year;
                oRequestPayload.Color = oVehicle.Color;
                oRequestPayload.Make = oVehicle.Make;
                oRequestPayload.Model = oVehicle.Model;
                oRequestPayload.VIN = oVehicle.VIN;
                oRequestPayload.LicensePlate = oVehicle.LicensePlate;
                oRequestPayload.LicensePlateState = oVehicle.LicensePlateState;
                oRequestPayload.Notes = oVehicle.Notes;

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<AddVehicleRequest, AddVehicleRequestPayload,
                    AddVehicleResponse, AddVehicleResponsePayload, AddVehicleService, string>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[PendingModel:ExecuteAdd:Success] JobID=" + oResponsePayload.JobID);

                        oExecuteResult.Result = oResponsePayload.JobID.ToString();
                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[PendingModel:ExecuteAdd] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[PendingModel:ExecuteAdd] oResult=" + oResult?.ToString());

            return oResult;
        }

        #endregion
    }
}
