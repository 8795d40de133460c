using System;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Models.Common;

namespace QuameFen.Shared.Core.WebServices.Common
{
    /// <summary>
    /// Calls one web service given as type arguments and reports the outcome in an ExecuteResult.
    /// </summary>
    public class ServiceInvoker
    {
        /// <summary>
        /// ErrorCode when no usable reply arrived (no answer, timeout, HTTP error, bad JSON).
        /// </summary>
        public const int ERROR_COMMUNICATION = -1;


        public ServiceInvoker()
        {
            Logger.Trace("[ServiceInvoker:ServiceInvoker]");
        }

        /// <summary>
        /// Sends oRequestPayload with TService and fills oResult, which is also the object returned
        /// and handed to onSuccess. Executed is true once the host answered, TransactionMetaData is
        /// always set, Result holds the reply payload even when the host reports an error, and
        /// ErrorCode/ErrorMessage come from the reply's ErrorInfo (e.g. -100, session closed) or
        /// are ERROR_COMMUNICATION and a message when no usable reply arrived. onSuccess runs, and
        /// is awaited, only for a reply whose ErrorInfo is absent or has Code 0; Success is left to
        /// onSuccess. Exceptions thrown by onSuccess reach the caller.
        /// </summary>
        public async Task<ExecuteResult<TResult>> InvokeWebServiceMethod<TRequest, TRequestPayload, TResponse, TResponsePayload, TService, TResult>(
            TRequestPayload oRequestPayload,
            ExecuteResult<TResult> oResult,
            Func<TResponsePayload, ExecuteResult<TResult>, Task> onSuccess)
            where TRequest : RangerRequest<TRequestPayload>, new()
            where TRequestPayload : RangerRequestPayload
            where TResponse : RangerResponse<TResponsePayload>, new()
            where TResponsePayload : RangerResponsePayload
            where TService : ObreRenervice, new()
        {
            Logger.Trace("[ServiceInvoker:InvokeWebServiceMethod] TService=" + typeof(TService).Name);

            if (oResult == null)
            {
                oResult = new ExecuteResult<TResult>();
            }

            TRequest oRequest = new TRequest();
            oRequest.Payload = oRequestPayload;

            TService oService = new TService();
            oService.Request = oRequest;

            TResponse oResponse = await oService.ExecuteAsync<TResponse>();

            oResult.TransactionMetaData = oService.TransactionMetaData;
            oResult.Executed = (oService.TransactionMetaData != null) && (oService.TransactionMetaData.StatusCode != 0);

            if ((oResponse == null) || (oResponse.Payload == null))
            {
                oResult.ErrorCode = ERROR_COMMUNICATION;
                oResult.ErrorMessage = oService.ErrorMessage ?? "Empty response from host";
                Logger.Trace("[ServiceInvoker:InvokeWebServiceMethod] No response. " + oResult.ToString());
                return oResult;
            }

            TResponsePayload oResponsePayload = oResponse.Payload;
            if (oResponsePayload is TResult)
            {
                oResult.Result = (TResult)(object)oResponsePayload;
            }

            if (oResponsePayload.ErrorInfo != null)
            {
                oResult.ErrorCode = oResponsePayload.ErrorInfo.Code;
                oResult.ErrorMessage = oResponsePayload.ErrorInfo.Description;
            }

            if ((oResponsePayload.ErrorInfo == null) || oResponsePayload.ErrorInfo.IsSuccess())
            {
                if (onSuccess != null)
                {
                    await onSuccess(oResponsePayload, oResult);
                }
            }
            Logger.Trace("[ServiceInvoker:InvokeWebServiceMethod] " + oResult.ToString());

            return oResult;
        }
    }
}
