/*
 * Position source contract with start and stop calls, a start overload taking a timeout in
 * seconds, a PositionChanged event and a LastPosition property.
 */
using System;

namespace BririDex.Shared.Core.Geolocation
{
    public interface IGeolocationManager 
    {
        IGeolocationPosition LastPosition { get; }
        event EventHandler<GeolocationPositionChangedEventArgs> PositionChanged;
        bool StartListening();
        bool StartListening(int iTimeoutInSeconds);
        void StopListening();
    }
}
