using System;
using System.Collections.Concurrent;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations
{
    /// <summary>
    /// The violations the host reported as updated, with the time of the report. Entries older
    /// than the retention window are dropped on each new report.
    /// </summary>
    public class ViolationRecentUpdatesList
    {
        private static readonly TimeSpan RETENTION = TimeSpan.FromMinutes(10);

        private readonly ConcurrentDictionary<long, DateTime> m_oUpdated = new ConcurrentDictionary<long, DateTime>();

        public ViolationRecentUpdatesList()
        {
        }

        public void RecentlyUpdated(long lViolationID)
        {
            DateTime dNow = DateTime.Now;

            foreach (var oEntry in m_oUpdated)
            {
                if (dNow - oEntry.Value > RETENTION)
                {
                    m_oUpdated.TryRemove(oEntry.Key, out _);
                }
            }
            m_oUpdated[lViolationID] = dNow;

            Logger.Trace("[ViolationRecentUpdatesList:RecentlyUpdated] lViolationID=" + lViolationID + " Count=" + m_oUpdated.Count);
        }
    }
}
