/*
 * Platform hook that sends one email with a subject and body to a list of recipients, returning a
 * bool.
 */
using System.Collections.Generic;

namespace BririDex.Shared.Core.DeviceServices
{
    public interface IPlatformEmail
    {
        bool SendEmail(List<string> sRecipients, string sSubject, string sBody);
    }
}
