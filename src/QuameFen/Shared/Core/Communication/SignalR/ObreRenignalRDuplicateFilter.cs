using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using QuameFen.Shared.Core.Communication.SignalR.Messages;
using QuameFen.Shared.Core.Database;
using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

namespace QuameFen.Shared.Core.Communication.SignalR
{
    /// <summary>
    /// Tells whether a SignalR message ID was seen before. The last MAX_MESSAGE_IDS IDs are kept in
    /// the configuration store (SignalRMessageIDs), so the memory outlives each filter and app run.
    /// Whitelisted and empty IDs are never duplicates and are not stored.
    /// </summary>
    public class ObreRenignalRDuplicateFilter
    {
        public const int MAX_MESSAGE_IDS = 200;

        private static readonly SemaphoreSlim c_oLock = new SemaphoreSlim(1, 1);

        private readonly List<string> m_oWhitelist;

        public ObreRenignalRDuplicateFilter(List<string> oWhitelist)
        {
            m_oWhitelist = oWhitelist ?? new List<string>();
        }

        /// <summary>
        /// True when the ID was seen before; otherwise records it and returns false. Without a
        /// configuration store every message counts as new.
        /// </summary>
        public async Task<bool> IsDuplicateMessageID(SignalRMessage oMessage)
        {
            bool bDuplicate = false;
            string sMessageID = (oMessage != null) ? oMessage.MessageID : null;

            if (!String.IsNullOrEmpty(sMessageID) && !m_oWhitelist.Contains(sMessageID))
            {
                ConfigurationDataModel oConfigurationDataModel;
                if (TinyIoCContainer.Current.TryResolve<ConfigurationDataModel>(out oConfigurationDataModel) && (oConfigurationDataModel != null))
                {
                    await c_oLock.WaitAsync();
                    try
                    {
                        List<string> oMessageIDs = await oConfigurationDataModel.Get<List<string>>(ConfigurationDataModel.SIGNALR_MESSAGEIDS) ?? new List<string>();

                        bDuplicate = oMessageIDs.Contains(sMessageID);
                        if (!bDuplicate)
                        {
                            oMessageIDs.Add(sMessageID);
                            if (oMessageIDs.Count > MAX_MESSAGE_IDS)
                            {
                                oMessageIDs.RemoveRange(0, oMessageIDs.Count - MAX_MESSAGE_IDS);
                            }
                            await oConfigurationDataModel.Set<List<string>>(ConfigurationDataModel.SIGNALR_MESSAGEIDS, oMessageIDs);
                        }
                    }
                    catch (Exception E)
                    {
                        Logger.Trace("[ObreRenignalRDuplicateFilter:IsDuplicateMessageID] EXCEPTION E=" + E.ToString());
                    }
                    finally
                    {
                        c_oLock.Release();
                    }
                }
            }

            Logger.Trace("[ObreRenignalRDuplicateFilter:IsDuplicateMessageID] sMessageID=" + (sMessageID ?? "NULL") + " bDuplicate=" + bDuplicate.ToString());
            return bDuplicate;
        }
    }
}
