/*
 * Platform hook that sends one text message to a list of recipients, returning a bool.
 */
using System.Collections.Generic;

namespace BririDex.Shared.Core.DeviceServices
{
    public interface IPlatformSMS 
    {

        bool SendSMS(List<string> oRecipients, string sMessage);
    }
}
