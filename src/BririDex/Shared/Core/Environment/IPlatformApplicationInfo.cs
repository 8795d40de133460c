/*
 * Read-only facts about the running app: its long and short names, version, company names and host
 * system, all as strings.
 */
using QuameFen.Shared.Common;

namespace BririDex.Shared.Core.Environment
{
    public interface IPlatformApplicationInfo
    {
        string AppName { get; }

        string AppShortName { get; }

        string AppVersion { get; }

        string CompanyName { get; }

        string CompanyShortName { get; }

        string HostSystem { get; }
    }
}
