/*
 * Keeps at most one geofence and tests it against each position an IGeolocationManager reports.
 * The manager is resolved from the TinyIoC container when a fence is set and none is held, and is
 * subscribed to once. Setting null unsubscribes and drops it. A fence is checked at once against
 * the manager's last position, then on every PositionChanged event. Any status other than Active
 * clears the fence, but only while that fence is still the current one.
 */
using System;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Geolocation;

using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Geolocation.Geofencing;

using TinyIoC;

namespace QuameFen.Shared.Core.Models.Geolocation
{
    /// <summary>
    /// Holds the one active geofence and checks it against each position the registered
    /// IGeolocationManager reports. A fence that completes or errs is dropped.
    /// </summary>
    public class GeolocationBackgroundModel : RangerBackgroundModel
    {
        /// <summary>
        /// Guards the paired assignment of the fence and the manager, so subscribing and
        /// unsubscribing stay matched.
        /// </summary>
        private readonly object m_oLock = new object();
        /// <summary>
        /// Null means no fence, and in that state the manager has been released.
        /// </summary>
        private IGeofence m_oGeofence;
        /// <summary>
        /// Non-null only while HandlePositionChanged is subscribed to it.
        /// </summary>
        private IGeolocationManager m_oGeolocationManager;

        public GeolocationBackgroundModel()
            : base()
        {
            Logger.Trace("[GeolocationBackgroundModel:GeolocationBackgroundModel]");
        }

        /// <summary>
        /// Replaces the active fence; null clears it.
        /// </summary>
        public async Task SetGeofence(IGeofence oGeofence)
        {
            Logger.Trace("[GeolocationBackgroundModel:SetGeofence] Name=" + (oGeofence != null ? oGeofence.Name : "NULL"));

            lock (m_oLock)
            {
                m_oGeofence = oGeofence;

                // A manager is resolved and subscribed only when none is held, so replacing one
                // fence with another keeps a single subscription. The trailing null test keeps a
                // resolved null from being used.
                if ((m_oGeofence != null) && (m_oGeolocationManager == null) && TinyIoCContainer.Current.TryResolve<IGeolocationManager>(out m_oGeolocationManager) && (m_oGeolocationManager != null))
                {
                    m_oGeolocationManager.PositionChanged += HandlePositionChanged;
                }
                else if ((m_oGeofence == null) && (m_oGeolocationManager != null))
                {
                    m_oGeolocationManager.PositionChanged -= HandlePositionChanged;
                    m_oGeolocationManager = null;
                }
            }

            // Checks the new fence against the last known position, so its status is known without
            // waiting for movement.
            if ((oGeofence != null) && (m_oGeolocationManager != null) && (m_oGeolocationManager.LastPosition != null))
            {
                await CheckGeofence(oGeofence, m_oGeolocationManager.LastPosition);
            }
        }

        /// <summary>
        /// This is async void because it is an event handler; CheckGeofence catches its own
        /// exceptions.
        /// </summary>
        private async void HandlePositionChanged(object oSender, GeolocationPositionChangedEventArgs oArgs)
        {
            // Reads the field once into a local, so a concurrent SetGeofence(null) cannot turn it
            // null between the test and the call.
            IGeofence oGeofence = m_oGeofence;

            if ((oGeofence != null) && (oArgs != null))
            {
                await CheckGeofence(oGeofence, oArgs.Position);
            }
        }

        private async Task CheckGeofence(IGeofence oGeofence, IGeolocationPosition oPosition)
        {
            try
            {
                GeofenceActivityStatusType eStatus = await oGeofence.CheckPosition(oPosition);
                Logger.Trace("[GeolocationBackgroundModel:CheckGeofence] Name=" + oGeofence.Name + " eStatus=" + eStatus.ToString());

                // The fence is cleared only if it is still the active one. Example: fence A is
                // being checked, SetGeofence(B) runs, then A returns a non-Active status; because
                // m_oGeofence is B, B stays.
                if ((eStatus != GeofenceActivityStatusType.Active) && (m_oGeofence == oGeofence))
                {
                    await SetGeofence(null);
                }
            }
            catch (Exception E)
            {
                // An exception is logged and swallowed, and the fence stays active.
                Logger.Trace("[GeolocationBackgroundModel:CheckGeofence] EXCEPTION E=" + E.ToString());
            }
        }
    }
}
