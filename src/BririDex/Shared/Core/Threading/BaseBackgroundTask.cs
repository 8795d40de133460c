using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Threading
{
    /// <summary>
    /// A worker with a queue and a delay timer. Each queued item is handed to PerformTask in
    /// order; when nothing arrives for DelayInterval milliseconds, PerformTask runs with
    /// DelayParameter. Passes never overlap.
    /// </summary>
    public class BaseBackgroundTask<T> : IDisposable
    {
        protected readonly object m_oLock = new object();
        protected readonly Queue<T> m_oQueue = new Queue<T>();
        protected SemaphoreSlim m_oSignal = new SemaphoreSlim(0, 1);
        protected CancellationTokenSource m_oStop;
        protected bool m_bTickled;

        public string Name { get; protected set; }

        /// <summary>
        /// Milliseconds without a queued item before a delay pass runs.
        /// </summary>
        public long DelayInterval { get; set; }

        /// <summary>
        /// The item PerformTask gets on a delay pass.
        /// </summary>
        public T DelayParameter { get; set; }

        public bool IsRunning
        {
            get { lock (m_oLock) { return m_oStop != null; } }
        }

        public BaseBackgroundTask(string sName)
        {
            Name = sName;
            DelayInterval = 60000;
            DelayParameter = default(T);
        }

        /// <summary>
        /// False when already running. With bImmediateDelayExpiration the first delay pass runs at
        /// once instead of after DelayInterval.
        /// </summary>
        public bool Start(bool bImmediateDelayExpiration)
        {
            CancellationTokenSource oStop;

            lock (m_oLock)
            {
                if (m_oStop != null)
                {
                    Logger.Trace(String.Format("[BaseBackgroundTask:Start] {0} WARNING - ALREADY RUNNING", Name));
                    return false;
                }
                oStop = m_oStop = new CancellationTokenSource();
            }

            Logger.Trace(String.Format("[BaseBackgroundTask:Start] {0} bImmediateDelayExpiration={1}", Name, bImmediateDelayExpiration));
            Task.Run(() => Run(oStop.Token, bImmediateDelayExpiration));
            return true;
        }

        /// <summary>
        /// Stops after the pass in progress, if any. Items still queued stay queued for a later
        /// Start. False when not running.
        /// </summary>
        public bool PleaseStop()
        {
            CancellationTokenSource oStop;

            lock (m_oLock)
            {
                oStop = m_oStop;
                m_oStop = null;
            }

            Logger.Trace(String.Format("[BaseBackgroundTask:PleaseStop] {0} bWasRunning={1}", Name, oStop != null));
            if (oStop == null)
            {
                return false;
            }
            oStop.Cancel();
            return true;
        }

        /// <summary>
        /// Queues an item for PerformTask (also before Start).
        /// </summary>
        public bool Tickle(T oItem)
        {
            lock (m_oLock)
            {
                m_oQueue.Enqueue(oItem);
            }
            Signal();
            return true;
        }

        /// <summary>
        /// Runs a delay pass now instead of waiting for the timer.
        /// </summary>
        public bool Tickle()
        {
            lock (m_oLock)
            {
                m_bTickled = true;
            }
            Signal();
            return true;
        }

        public void Dispose()
        {
            PleaseStop();
        }

        protected void Signal()
        {
            lock (m_oLock)
            {
                if (m_oSignal.CurrentCount == 0)
                {
                    m_oSignal.Release();
                }
            }
        }

        /// <summary>
        /// One pass. bQueueEmpty is true when no further item is waiting (always on a delay pass).
        /// </summary>
        protected virtual Task<bool> PerformTask(T oItem, bool bQueueEmpty)
        {
            return Task.FromResult(true);
        }

        protected async Task Run(CancellationToken oStopToken, bool bImmediateDelayExpiration)
        {
            bool bDelayExpired = bImmediateDelayExpiration;

            while (!oStopToken.IsCancellationRequested)
            {
                bool bHaveItem = false;
                bool bQueueEmpty = true;
                T oItem = default(T);

                lock (m_oLock)
                {
                    if (m_oQueue.Count > 0)
                    {
                        oItem = m_oQueue.Dequeue();
                        bHaveItem = true;
                        bQueueEmpty = (m_oQueue.Count == 0);
                    }
                    else if (m_bTickled)
                    {
                        m_bTickled = false;
                        bDelayExpired = true;
                    }
                }

                if (bHaveItem)
                {
                    await Perform(oItem, bQueueEmpty);
                }
                else if (bDelayExpired)
                {
                    bDelayExpired = false;
                    await Perform(DelayParameter, true);
                }
                else
                {
                    try
                    {
                        bDelayExpired = !await m_oSignal.WaitAsync(TimeSpan.FromMilliseconds(Math.Max(0, DelayInterval)), oStopToken);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                }
            }
            Logger.Trace(String.Format("[BaseBackgroundTask:Run] {0} Stopped", Name));
        }

        private async Task Perform(T oItem, bool bQueueEmpty)
        {
            try
            {
                await PerformTask(oItem, bQueueEmpty);
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseBackgroundTask:Perform] {0} EXCEPTION E={1}", Name, E));
            }
        }
    }
}
