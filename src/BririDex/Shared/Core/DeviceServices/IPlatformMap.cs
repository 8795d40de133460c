/*
 * Platform hook to open a map or navigation, each either from latitude and longitude strings or
 * from a street, city, state and ZIP address.
 */
namespace BririDex.Shared.Core.DeviceServices
{
    public interface IPlatformMap
    {
        bool ShowMap(string sLatitude, string sLongitude);
        bool ShowMap(string sStreet, string sCity, string sState, string sZIP);
        bool ShowNavigation(string sLatitude, string sLongitude);
        bool ShowNavigation(string sStreet, string sCity, string sState, string sZIP);
    }
}
