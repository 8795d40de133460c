/*
 * Queues notification-to-device messages in the outbox and, when the outbox hands one back, sends
 * it through the TransferNotificationToDevice web service. EnqueueNotificationToDevice wraps a
 * message ID in a NotificationToDeviceOutboxMessage plus a NotificationOutboxContext and adds both
 * to the resolved OutboxBackgroundModel. SendMessage is the IOutboxSender entry point. It routes
 * messages whose type name matches to OutboxNotificationToDevice, which deserializes the payload,
 * calls ExecuteTransferNotificationToDevice and turns any returned text into an app event and a
 * user alert. Exceptions inside the enqueue, outbox send and web call steps are logged and turned
 * into a false result.
 */
using Newtonsoft.Json;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.PrivateProperty.Notifications.OutboxMessages;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.TransferNotificationToDevice;
using System;
using System.Threading.Tasks;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Notifications
{
    public class NotificationModel : RangerModel, IOutboxSender
    {
        public NotificationModel() { }

        /// <summary>
        /// Does its work synchronously and returns a completed task. The result is true only when
        /// an OutboxBackgroundModel was resolved and Add returned without throwing; any exception
        /// is logged and yields false.
        /// </summary>
        public Task<bool> EnqueueNotificationToDevice(long messageID)
        {
            var bHandled = false;

            try
            {
                Logger.Trace("[NotificationModel:EnqueueNotificationToDevice]");

                // The message and its context carry the same ID; the message is what
                // OutboxNotificationToDevice later deserializes and sends as the request payload.
                var notificationToDeviceOutboxMessage = new NotificationToDeviceOutboxMessage()
                {
                    ID = messageID
                };

                var notificationOutboxContext = new NotificationOutboxContext()
                {
                    MessageID = messageID
                };

                var outboxMessageModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();

                if (outboxMessageModel != null)
                {
                    outboxMessageModel.Add(notificationToDeviceOutboxMessage, notificationOutboxContext);
                    bHandled = true;
                }
            }
            catch (Exception E)
            {
                Logger.Trace($"[NotificationModel:EnqueueNotificationToDevice] EXCEPTION E={E}");
            }

            Logger.Trace($"[NotificationModel:EnqueueNotificationToDevice] bHandled={bHandled}");

            return Task.FromResult(bHandled);
        }

        /// <summary>
        /// Only messages whose MessageTypeName equals the full name of
        /// NotificationToDeviceOutboxMessage are sent. Any other type leaves OutboxResult null, so
        /// bSent is false and LogAppEvent receives a null result.
        /// </summary>
        public async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
        {
            OutboxResult OutboxResult = null;

            Logger.Trace($"[NotificationModel:SendMessage] oOutboxMessage={oOutboxMessage.ToDebugJson()}");

            if (oOutboxMessage != null && oOutboxMessage.MessageTypeName.Equals(typeof(NotificationToDeviceOutboxMessage).FullName))
            {
                OutboxResult = await OutboxNotificationToDevice(oOutboxMessage);
            }

            var bSent = OutboxResult?.Sent ?? false;

            Logger.Trace("[NotificationModel:SendMessage] Log to AppEvents");
            await LogAppEvent(oOutboxMessage, OutboxResult);

            Logger.Trace($"[NotificationModel:SendMessage] bSent={bSent}");

            return bSent;
        }

        /// <summary>
        /// Returns an OutboxResult whose transaction metadata comes from the web call, or is null
        /// if an exception was thrown before a result was obtained.
        /// </summary>
        protected async Task<OutboxResult> OutboxNotificationToDevice(OutboxMessage outboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData tmd = null;

            try
            {
                Logger.Trace("[NotificationModel:OutboxNotificationToDevice]");

                JsonConvert.DeserializeObject<NotificationOutboxContext>(outboxMessage.ContextJson);
                var notificationToDeviceOutboxMessage = JsonConvert.DeserializeObject<NotificationToDeviceOutboxMessage>(outboxMessage.MessageJson);

                var result = await ExecuteTransferNotificationToDevice(notificationToDeviceOutboxMessage);

                tmd = result.TransactionMetaData;

                // A host rejection is checked before Success and is reported as sent after
                // NotifyHostTransactionRejected is called.
                if (result.IsHostTransactionRejected())
                {
                    NotifyHostTransactionRejected(result);
                    bSuccess = true;
                }
                else if (result.Success)
                {
                    Logger.Trace("[NotificationModel:OutboxNotificationToDevice] Success");

                    // Example: Message "Gate open" with a Time that parses gives "Gate open", two
                    // newlines, then "Created: " and the formatted time. If Time is blank or does
                    // not parse, only the text is used. If Message is blank, nothing is logged or
                    // alerted, but the send still counts as successful.
                    string message = null;

                    if (!string.IsNullOrWhiteSpace(result?.Result?.Message?.Message))
                    {
                        message = result.Result.Message.Message ?? "";

                        if (!string.IsNullOrWhiteSpace(result?.Result?.Message?.Time))
                        {
                            var createdUTC = result?.Result?.Message?.Time?.FromOTADateTimeFormat();

                            if (createdUTC.HasValue)
                            {
                                message += $"{Environment.NewLine}{Environment.NewLine}Created: {createdUTC.Value.ToDateAndTimeString()}";
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        await new AppEventModel().Add("Notification", message, Database.Common.AppEvents.AppEventCategoryType.Notification, Database.Common.AppEvents.AppEventPriorityType.Informative);

                        // The alert is raised at the highest priority, after the same text is
                        // stored as an informative notification app event.
                        TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>().Notify("PatrolWorks Notification", message, RangerAlertType.None, AlertPriority.Highest, true);
                    }

                    bSuccess = result.Success;
                }
            }
            catch (Exception E)
            {
                Logger.Trace($"[NotificationModel:OutboxNotificationToDevice] EXCEPTION E={E}");
            }

            Logger.Trace($"[NotificationModel:OutboxNotificationToDevice] bSuccess={bSuccess}");

            return new OutboxResult(bSuccess, tmd);
        }

        /// <summary>
        /// Starts from an empty ExecuteResult, so Success stays false unless the service invoker
        /// calls the success callback. If the invoker throws, the empty result is returned
        /// unchanged.
        /// </summary>
        protected async Task<ExecuteResult<TransferNotificationToDeviceResponsePayload>> ExecuteTransferNotificationToDevice(TransferNotificationToDeviceRequestPayload requestPayload)
        {
            var oResult = new ExecuteResult<TransferNotificationToDeviceResponsePayload>();

            try
            {
                Logger.Trace("[NotificationModel:ExecuteTransferNotificationToDevice]");

                var executeMethod = new ServiceInvoker();

                oResult = await executeMethod.InvokeWebServiceMethod<
                    TransferNotificationToDeviceRequest,
                    TransferNotificationToDeviceRequestPayload,
                    TransferNotificationToDeviceResponse,
                    TransferNotificationToDeviceResponsePayload,
                    TransferNotificationToDeviceService,
                    TransferNotificationToDeviceResponsePayload
                >
                (
                    requestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[NotificationModel:ExecuteTransferNotificationToDevice:Success] Success");
                        Logger.Trace($"[NotificationModel:ExecuteTransferNotificationToDevice:Success] oResponsePayload={oResponsePayload.ToDebugJson()}");

                        oExecuteResult.Success = true;
                    }
                );

                Logger.Trace("[NotificationModel:ExecuteTransferNotificationToDevice] Invoke complete");
            }
            catch (Exception E)
            {
                Logger.Trace($"[NotificationModel:ExecuteTransferNotificationToDevice] EXEPTION E={E}");
            }

            Logger.Trace($"[NotificationModel:ExecuteTransferNotificationToDevice] oResult={oResult}");

            return oResult;
        }
    }
}
