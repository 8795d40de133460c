/*
 * Platform hook that dials one phone number and returns a bool.
 */
namespace BririDex.Shared.Core.DeviceServices
{
    public interface IPlatformPhone
    {
        bool Dial(string sPhoneNumber);
    }
}
