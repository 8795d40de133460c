using System;
using System.Threading.Tasks;

using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.UI.Alert;

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.UI.Alert;

using TinyIoC;

namespace QuameFen.Shared.Core.Models.Common
{
    /// <summary>
    /// Base of the app's models: access to the configuration store, the app event log of outbox
    /// sends, and the alert shown when the host rejects a transaction.
    /// </summary>
    public class RangerModel
    {
        public RangerModel()
        {
        }

        #region Configuration

        /// <summary>
        /// The stored value of sKey, or default(T) when it is missing or no configuration store is
        /// registered.
        /// </summary>
        protected async Task<T> GetConfigurationValue<T>(string sKey)
        {
            T oValue = default(T);

            ConfigurationDataModel oConfigurationDataModel = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
            if (oConfigurationDataModel != null)
            {
                oValue = await oConfigurationDataModel.Get<T>(sKey);
            }
            else
            {
                Logger.Trace("[RangerModel:GetConfigurationValue] WARNING - No ConfigurationDataModel, sKey=" + sKey);
            }

            return oValue;
        }

        protected async Task<bool> SetConfigurationValue<T>(string sKey, T oValue)
        {
            bool bSuccess = false;

            ConfigurationDataModel oConfigurationDataModel = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
            if (oConfigurationDataModel != null)
            {
                bSuccess = await oConfigurationDataModel.Set<T>(sKey, oValue);
            }
            Logger.Trace("[RangerModel:SetConfigurationValue] sKey=" + sKey + " bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        #endregion

        #region Outbox

        /// <summary>
        /// Records one outbox send attempt in the app event log: Informative when it was sent,
        /// Critical when it stays in the outbox. A null message or result is logged too.
        /// </summary>
        protected async Task LogAppEvent(OutboxMessage oOutboxMessage, OutboxResult oOutboxResult)
        {
            try
            {
                bool bSent = (oOutboxResult != null) && oOutboxResult.Sent;
                string sTypeName = (oOutboxMessage != null) ? oOutboxMessage.MessageTypeName : null;

                // Only the class name goes in the subject; the full name is in the description.
                string sShortName = String.IsNullOrEmpty(sTypeName) ? "Unknown" : sTypeName.Substring(sTypeName.LastIndexOf('.') + 1);
                string sSubject = sShortName + (bSent ? " Sent" : " Not Sent");

                string sDescription = "Message=" + ((oOutboxMessage != null) ? oOutboxMessage.ToString() : "NULL")
                    + "\nTransaction=" + (((oOutboxResult != null) && (oOutboxResult.TransactionMetaData != null)) ? oOutboxResult.TransactionMetaData.ToString() : "NULL");

                await new AppEventModel().Add(sSubject, sDescription, AppEventCategoryType.Communication, bSent ? AppEventPriorityType.Informative : AppEventPriorityType.Critical);
            }
            catch (Exception E)
            {
                Logger.Trace("[RangerModel:LogAppEvent] EXCEPTION E=" + E.ToString());
            }
        }

        /// <summary>
        /// Tells the user that the host answered a queued transaction with an error; the
        /// transaction leaves the outbox and is not retried.
        /// </summary>
        protected void NotifyHostTransactionRejected(BaseExecuteResult oExecuteResult)
        {
            Logger.Trace("[RangerModel:NotifyHostTransactionRejected] ErrorCode=" + (oExecuteResult != null ? oExecuteResult.ErrorCode.ToString() : "NULL"));

            IAlertManager<RangerAlertType> oAlertManager;
            if ((oExecuteResult != null) && TinyIoCContainer.Current.TryResolve<IAlertManager<RangerAlertType>>(out oAlertManager) && (oAlertManager != null))
            {
                oAlertManager.Notify("Host Rejected Transaction", "Error " + oExecuteResult.ErrorCode.ToString() + ": " + (oExecuteResult.ErrorMessage ?? ""), RangerAlertType.TimedAndLogged, AlertPriority.High, true);
            }
        }

        #endregion
    }
}
