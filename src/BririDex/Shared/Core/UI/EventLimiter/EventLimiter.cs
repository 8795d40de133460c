using System;
using System.Collections.Generic;

namespace BririDex.Shared.Core.UI.EventLimiter
{
    /// <summary>
    /// Drops repeated UI events: an event for a key is too soon when the last accepted event for
    /// the same key (compared by reference) is less than the window old.
    /// </summary>
    public class EventLimiter
    {
        public static readonly TimeSpan DEFAULT_WINDOW = TimeSpan.FromMilliseconds(1000);

        protected readonly object m_oLock = new object();
        protected readonly Dictionary<object, DateTime> m_oLastAccepted = new Dictionary<object, DateTime>(ReferenceEqualityComparer.Instance);

        public TimeSpan Window { get; protected set; }

        public EventLimiter() : this(DEFAULT_WINDOW)
        {
        }

        public EventLimiter(TimeSpan oWindow)
        {
            Window = oWindow;
        }

        /// <summary>
        /// An accepted event (false) starts a new window for its key; a dropped one does not.
        /// </summary>
        public bool IsEventTooSoon(object oKey)
        {
            bool bTooSoon = false;
            DateTime dNow = DateTime.UtcNow;

            lock (m_oLock)
            {
                DateTime dLast;
                if ((oKey != null) && m_oLastAccepted.TryGetValue(oKey, out dLast) && ((dNow - dLast) < Window))
                {
                    bTooSoon = true;
                }
                else if (oKey != null)
                {
                    m_oLastAccepted[oKey] = dNow;
                }
            }
            return bTooSoon;
        }
    }
}
