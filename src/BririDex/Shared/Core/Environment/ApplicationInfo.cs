using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using TinyIoC;

namespace BririDex.Shared.Core.Environment
{
    /// <summary>
    /// The application's names and version, read from the given IPlatformApplicationInfo or, when
    /// null is given, from the one registered in TinyIoC. Values are null when neither exists.
    /// </summary>
    public class ApplicationInfo : IPlatformApplicationInfo
    {
        protected IPlatformApplicationInfo m_oPlatformApplicationInfo;

        public ApplicationInfo(IPlatformApplicationInfo oPlatformApplicationInfo)
        {
            m_oPlatformApplicationInfo = oPlatformApplicationInfo;

            if ((m_oPlatformApplicationInfo == null) && !TinyIoCContainer.Current.TryResolve(out m_oPlatformApplicationInfo))
            {
                Logger.Trace("[ApplicationInfo:ApplicationInfo] WARNING - NO IPlatformApplicationInfo REGISTERED");
            }
        }

        public string AppName => m_oPlatformApplicationInfo?.AppName;

        public string AppShortName => m_oPlatformApplicationInfo?.AppShortName;

        public string AppVersion => m_oPlatformApplicationInfo?.AppVersion;

        public string CompanyName => m_oPlatformApplicationInfo?.CompanyName;

        public string CompanyShortName => m_oPlatformApplicationInfo?.CompanyShortName;

        public string HostSystem => m_oPlatformApplicationInfo?.HostSystem;

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
