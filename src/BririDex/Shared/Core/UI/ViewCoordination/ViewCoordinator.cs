using System;
using System.Collections.Generic;

using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.UI.ViewCoordination
{
    /// <summary>
    /// Shows one group of views at a time. Showing a group hides the views of every other group
    /// added with AddInferHidden, except views that also belong to the shown group, and passes the
    /// group's back-navigation flag to PlatformNavigation.
    /// </summary>
    public class ViewCoordinator<T>
    {
        protected readonly object m_oLock = new object();
        protected List<CoordinatedViewGroup<T>> m_oGroups = new List<CoordinatedViewGroup<T>>();

        public IPlatformNavigation PlatformNavigation { get; set; }

        /// <summary>
        /// The group shown last; default(T) before the first ShowGroup.
        /// </summary>
        public T CurrentID { get; protected set; }

        public ViewCoordinator()
        {
        }

        /// <summary>
        /// A group with the same ID replaces the earlier one.
        /// </summary>
        public bool AddInferHidden(CoordinatedViewGroup<T> oGroup)
        {
            if (oGroup == null)
            {
                return false;
            }

            lock (m_oLock)
            {
                m_oGroups.RemoveAll(g => EqualityComparer<T>.Default.Equals(g.ID, oGroup.ID));
                m_oGroups.Add(oGroup);
            }
            return true;
        }

        /// <summary>
        /// False when no group has this ID; nothing changes then.
        /// </summary>
        public bool ShowGroup(T eID)
        {
            CoordinatedViewGroup<T> oShown = null;

            lock (m_oLock)
            {
                oShown = m_oGroups.Find(g => EqualityComparer<T>.Default.Equals(g.ID, eID));

                if (oShown != null)
                {
                    foreach (CoordinatedViewGroup<T> oGroup in m_oGroups)
                    {
                        if (oGroup == oShown)
                        {
                            continue;
                        }
                        foreach (IPlatformView oView in oGroup.Views)
                        {
                            if ((oView != null) && !oShown.Contains(oView))
                            {
                                oView.Hide();
                            }
                        }
                    }

                    foreach (IPlatformView oView in oShown.Views)
                    {
                        oView?.Show();
                    }

                    CurrentID = eID;
                }
            }

            if (oShown == null)
            {
                Logger.Trace(String.Format("[ViewCoordinator:ShowGroup] WARNING - NO GROUP {0}", eID));
                return false;
            }

            PlatformNavigation?.EnableBackwardkNavigation(oShown.BackwardNavigationEnabled);
            return true;
        }
    }
}
