/*
 * Read-only device name, version, make and model, plus an IP address lookup that is given a
 * default string.
 */
using System;

namespace BririDex.Shared.Core.Environment
{
    public interface IPlatformSystemInfo
    {
        string Name { get; }
        string Version { get; }
        string HardwareMake { get; }
        string HardwareModel { get; }
        string GetIPAddress(string sDefault);
    }
}
