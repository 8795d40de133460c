/*
 * Stores and reads app alerts through an AppAlertDataModel that is resolved from the TinyIoC
 * container on every call. Add inserts a titled alert stamped with local DateTime.Now and then
 * trims the table with Truncate. GetAppAlerts queries with a flag marked as unviewed. A null data
 * model makes Add return false and GetAppAlerts return null.
 */
using QuameFen.Shared.Core.Database.Common.AppAlerts;
using QuameFen.Shared.Core.Models.Common;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QuameFen.Shared.Core.Models.AppAlerts
{
    public class AppAlertModel : RangerModel
    {
        public AppAlertModel()
            : base()
        {
            Logger.Trace("[AppAlertModel:AppAlertModel]");
        }

        public async Task<bool> Add(string sTitle, string sMessage)
        {
            bool bSuccess = false;

            Logger.Trace("[AppAlertModel:Add]");
            AppAlertDataModel oAppAlertDataModel = TinyIoC.TinyIoCContainer.Current.Resolve<AppAlertDataModel>();
            if (oAppAlertDataModel != null)
            {
                // The timestamp is local time, taken when Add runs.
                bSuccess = await oAppAlertDataModel.InsertAppAlert(sTitle, sMessage, DateTime.Now);

                // Make sure db doesn't get too big, so periodically trim db records
                int iTruncated = await oAppAlertDataModel.Truncate();
                // Truncate runs after every insert, even a failed one; its count is only logged
                // and never changes the returned result.
                Logger.Trace("[AppAlertModel:Add] iTruncated=" + iTruncated.ToString());
            }
            Logger.Trace("[AppAlertModel:Add] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        public async Task<List<AppAlert>> GetAppAlerts()
        {
            Logger.Trace("[AppAlertModel:GetAppAlerts]");
            List<AppAlert> oAppAlerts = null;

            AppAlertDataModel oAppAlertDataModel = TinyIoC.TinyIoCContainer.Current.Resolve<AppAlertDataModel>();
            if (oAppAlertDataModel != null)
            {
                // The true argument is the one commented Unviewed; which rows it selects is
                // decided inside QueryAll.
                oAppAlerts = await oAppAlertDataModel.QueryAll(true /* Unviewed */);
            }
            // Each alert is followed by ", " in the log, and a null list prints "NULL!!!".
            Logger.Trace("[AppAlertModel:GetAppAlerts] GetAppAlerts=" + (oAppAlerts != null ? String.Join("", oAppAlerts.Select(p => p.ToString() + ", ")) : "NULL!!!"));

            return oAppAlerts;
        }
    }
}
