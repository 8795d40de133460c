/*
 * Records app events locally and sends event logs to a remote service. Add clips the subject and
 * description, inserts them through an AppEventDataModel resolved from TinyIoC, and trims stored
 * rows with Truncate; GetAppEvents reads them back by priority. RemoteLog builds a
 * LogRangerEventRequestPayload with a fixed code and the configured company ID, and sends it
 * through ExecuteLogRangerEvent and ServiceInvoker. It then copies only the success and error
 * fields into a plain ExecuteResult.
 */
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.WebServices.Common;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace QuameFen.Shared.Core.Models.AppEvents
{
    public class AppEventModel : RangerModel
    {
        /// <summary>
        /// Clipping appends "...", so a stored subject can reach 103 characters and a description
        /// 10,003.
        /// </summary>
        private const int MAX_SUBJECT_LENGTH = 100;
        private const int MAX_DESCRIPTION_LENGTH = 10000;

        public AppEventModel()
            : base()
        {
            Logger.Trace("[AppEventModel:AppEventModel]");
        }

        /// <summary>
        /// Returns false without inserting when no data model is available; otherwise it returns
        /// the insert's own result.
        /// </summary>
        public async Task<bool> Add(string sSubject, string sDescription, AppEventCategoryType eCategory, AppEventPriorityType ePriority)
        {
            bool bSuccess = false;

            Logger.Trace("[AppEventModel:Add]");
            AppEventDataModel oAppEventDataModel = TinyIoC.TinyIoCContainer.Current.Resolve<AppEventDataModel>();
            if (oAppEventDataModel != null)
            {
                // Adjust max length if needed
                if (!String.IsNullOrEmpty(sSubject) && (sSubject.Length > MAX_SUBJECT_LENGTH))
                {
                    sSubject = sSubject.Substring(0, MAX_SUBJECT_LENGTH) + "...";
                }
                if (!String.IsNullOrEmpty(sDescription) && (sDescription.Length > MAX_DESCRIPTION_LENGTH))
                {
                    sDescription = sDescription.Substring(0, MAX_DESCRIPTION_LENGTH) + "...";
                }

                // Category and priority pass to the insert unchanged.
                bSuccess = await oAppEventDataModel.InsertAppEvent(sSubject, sDescription, eCategory, ePriority);

                // Make sure db doesn't get too big, so periodically trim db records
                int iTruncated = await oAppEventDataModel.Truncate();
                // The trimmed row count is only logged; Truncate runs whatever the insert
                // returned.
                Logger.Trace("[AppEventModel:Add] iTruncated=" + iTruncated.ToString());
            }
            Logger.Trace("[AppEventModel:Add] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        /// <summary>
        /// The default, Verbose, goes to QueryByPriority along with true, marked Descending; how
        /// priority filters the rows is decided there.
        /// </summary>
        public async Task<List<AppEvent>> GetAppEvents(AppEventPriorityType ePriority = AppEventPriorityType.Verbose)
        {
            Logger.Trace("[AppEventModel:GetAppEvents]");
            List<AppEvent> oAppEvents = null;

            AppEventDataModel oAppEventDataModel = TinyIoC.TinyIoCContainer.Current.Resolve<AppEventDataModel>();
            if (oAppEventDataModel != null)
            {
                // Stays null when no data model is resolved.
                oAppEvents = await oAppEventDataModel.QueryByPriority(ePriority, true /* Descending */);
            }
            Logger.Trace("[AppEventModel:GetAppEvents] oAppEvents=" + (oAppEvents != null ? String.Join("", oAppEvents.Select(o => o.ToString() + ", ")) : "NULL!!!"));

            return oAppEvents;
        }

        /// <summary>
        /// Returns a non-generic ExecuteResult because callers here need only the outcome and error
        /// details, not the response payload.
        /// </summary>
        public async Task<ExecuteResult> RemoteLog(string sSummary, string sDetail)
        {
            ExecuteResult oExecuteResult;

            Logger.Trace("[AppEventModel:RemoteLog]");

            LogRangerEventRequestPayload oRequest = new LogRangerEventRequestPayload();
            // The event code is a fixed literal on every call; only summary, detail and company ID
            // vary.
            oRequest.EventLog.Code = "PH-BL-05000";
            oRequest.EventLog.Summary = sSummary;
            oRequest.EventLog.Detail = sDetail;
            SystemInfoDataObject oSystemInfo = oRequest.SystemInfo;
            // The company ID is read from configuration as an int under COMPANY_ID before the
            // request is sent.
            oSystemInfo.CompanyID = await GetConfigurationValue<int>(ConfigurationDataModel.COMPANY_ID);

            // Exceptions inside ExecuteLogRangerEvent are caught there, so failures come back as a
            // result object instead of being thrown here.
            ExecuteResult<LogRangerEventResponsePayload> oLogRangerEventResult = await ExecuteLogRangerEvent(oRequest);

            // Don't need the actual LogRangerEventResponsePayload for this request (just need Success result and possible errors), so simply copy those here
            oExecuteResult = new ExecuteResult();
            oExecuteResult.Success = oLogRangerEventResult.Success;
            oExecuteResult.ErrorCode = oLogRangerEventResult.ErrorCode;
            oExecuteResult.ErrorMessage = oLogRangerEventResult.ErrorMessage;

            // The log shows the service result's Success, which is the same value just copied.
            Logger.Trace("[AppEventModel:RemoteLog] oExecuteResult.Success=" + oLogRangerEventResult.Success.ToString());

            return oExecuteResult;
        }

        /// <summary>
        /// Given a request object invokes the appropriate OTA web service and returns the response object.
        /// </summary>
        /// <param name="oRequestPayload">A request payload object appropriate to the web service being invoked.</param>
        /// <returns>An ExecuteResult object with the response if successful, or an error code/message if unsuccessful.</returns>
        protected async Task<ExecuteResult<LogRangerEventResponsePayload>> ExecuteLogRangerEvent(LogRangerEventRequestPayload oRequestPayload)
        {
            // Created before the call, so if the invoke throws, the catch logs the exception and
            // this fresh object is returned with its default field values.
            ExecuteResult<LogRangerEventResponsePayload> oResult = new ExecuteResult<LogRangerEventResponsePayload>();

            try
            {
                Logger.Trace("[AppEventModel:ExecuteLogRangerEvent]");

                // A new ServiceInvoker is built for each call; nothing is shared between calls.
                ServiceInvoker serviceInvoker = new ServiceInvoker();

                // The six type arguments name the request wrapper, request payload, response
                // wrapper, response payload, service and result payload. oResult is passed in, and
                // the callback sets Success on the result object it receives, while the response
                // payload itself is only logged.
                oResult = await serviceInvoker.InvokeWebServiceMethod<LogRangerEventRequest, LogRangerEventRequestPayload,
                    LogRangerEventResponse, LogRangerEventResponsePayload, LogRangerEventService, LogRangerEventResponsePayload>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) => {
                        Logger.Trace("[AppEventModel:ExecuteLogRangerEvent:Success] Success");
                        Logger.Trace("[AppEventModel:ExecuteLogRangerEvent:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));

                        oExecuteResult.Success = true;
                    });

                Logger.Trace("[AppEventModel:ExecuteLogRangerEvent] Invoke complete");
            }
            catch (Exception E)
            {
                Logger.Trace("[AppEventModel:ExecuteLogRangerEvent] EXEPTION E=" + E.ToString());
            }
            // The null-conditional keeps this log line from throwing if the invoke returned null.
            Logger.Trace("[AppEventModel:ExecuteLogRangerEvent] oResult=" + oResult?.ToString());

            return oResult;
        }

        /// <summary>
        /// Adds ten General, Informative events, awaiting each so they are inserted in order and
        /// each runs Truncate. It then reads them back at the default Verbose priority and logs
        /// them.
        /// </summary>
        public async Task UnitTest()
        {
            await this.Add("One", "One Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await this.Add("Two", "Two Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await this.Add("Three", "Three Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await this.Add("Four", "Four Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await this.Add("Five", "Five Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await this.Add("Six", "Six Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await this.Add("Seven", "Seven Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await this.Add("Eight", "Eight Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await this.Add("Nine", "Nine Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);
            await this.Add("Ten", "Ten Desc", AppEventCategoryType.General, AppEventPriorityType.Informative);

            List<AppEvent> oAppEvents = await this.GetAppEvents();
            Logger.Trace("[AppEventModel:UnitTest] oAppEvents=" + (oAppEvents != null ? String.Join("", oAppEvents.Select(o => o.ToString() + ", ")) : "NULL!!!"));
        }
    }
}
