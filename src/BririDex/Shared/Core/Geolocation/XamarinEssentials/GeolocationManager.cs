/*
 * Polls the device location from Xamarin.Essentials on a repeating background task, stores each
 * fix as LastPosition and raises PositionChanged with it. The constructor hands the interval to
 * the base task in milliseconds. StartListening starts the loop and StopListening asks it to stop.
 * Each pass runs PerformTask, which converts the Essentials Location into a GeolocationPosition.
 * Failures are traced and reported only through PerformTask's return value, never to subscribers.
 */
using System;
using System.Threading.Tasks;

using global::Xamarin.Essentials;

using BririDex.Shared.Core.Diagnostics;

using Newtonsoft.Json;

using BririDex.Shared.Core.Threading;

namespace BririDex.Shared.Core.Geolocation.XamarinEssentials
{
    public class GeolocationManager : BaseBackgroundTask<int>, IGeolocationManager
    {
        public IGeolocationPosition LastPosition
        {
            get;
            protected set;
        }

        public event EventHandler<GeolocationPositionChangedEventArgs> PositionChanged;

        public GeolocationManager(TimeSpan delayInterval) : base("XamarinEssentialsGeolocationManager")
        {
            // For example, TimeSpan.FromSeconds(30) becomes 30000; the cast drops any fraction of
            // a millisecond.
            DelayInterval = (long)delayInterval.TotalMilliseconds;
            DelayParameter = 0;
        }

        protected override async Task<bool> PerformTask(int oNewMessage, bool bQueueEmpty)
        {
            bool bSuccess = false;

            Logger.Trace(String.Format("[GeolocationManager:PerformTask] bQueueEmpty={0}", bQueueEmpty));

            try
            {
                // A null result leaves LastPosition and subscribers untouched but still counts as
                // success. Only a thrown exception makes the pass return false.
                global::Xamarin.Essentials.Location oLocation = await global::Xamarin.Essentials.Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.High));
 

                if (oLocation != null)
                {
                    // Nullable readings missing from the fix become 0, so a zero altitude, speed,
                    // heading or accuracy can mean a measured zero or no reading. AltitudeAccuracy
                    // is not filled here and stays 0.
                    GeolocationPosition oCurrentLocation = new GeolocationPosition()
                    {
                        Latitude = oLocation.Latitude,
                        Longitude = oLocation.Longitude,
                        Timestamp = oLocation.Timestamp,
                        Altitude = oLocation.Altitude.GetValueOrDefault(),
                        Speed = oLocation.Speed.GetValueOrDefault(),
                        Heading = oLocation.Course.GetValueOrDefault(),
                        Accuracy = oLocation.Accuracy.GetValueOrDefault()
                    };

                    Logger.Trace(String.Format("[GeolocationManager:PerformTask] current={0}", oCurrentLocation));

                    // LastPosition is set before the event fires, so handlers that read it see the
                    // same fix as the event argument.
                    LastPosition = oCurrentLocation;

                    OnPositionChanged(new GeolocationPositionChangedEventArgs()
                    {
                        Position = oCurrentLocation
                    });
                }

                bSuccess = true;
            }
            catch (Exception E)
            {
               Logger.Trace(String.Format("[GeolocationManager:PerformTask] EXCEPTION E={0}", E));
            }

            Logger.Trace(String.Format("[GeolocationManager:PerformTask] bSuccess={0}", bSuccess));
            return bSuccess;
        }

        protected virtual void OnPositionChanged(GeolocationPositionChangedEventArgs e)
        {
            Logger.Trace("[GeolocationManager:OnPositionChanged]");
            // Handlers run synchronously inside PerformTask's try block. An exception from one
            // lands in that catch and turns the whole pass into a failure.
            PositionChanged?.Invoke(this, e);
        }

        public bool StartListening()
        {
            Logger.Trace("[GeolocationManager:StartListening]");

            Start(true);
            return true;
        }

        /// <summary>
        /// The timeout is ignored; this behaves exactly like the parameterless overload.
        /// </summary>
        public bool StartListening(int iTimeoutInSeconds)
        {
            Logger.Trace("[GeolocationManager:StopListening] WARNING - TIMEOUT NOT SUPPORTED");
            return StartListening();
        }

        public void StopListening()
        {
            Logger.Trace("[GeolocationManager:StopListening]");
            PleaseStop();
        }
    }
}
