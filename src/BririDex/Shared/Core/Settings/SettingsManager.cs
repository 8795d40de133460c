using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

namespace BririDex.Shared.Core.Settings
{
    /// <summary>
    /// Reads and writes app settings through the IPlatformSettings registered in TinyIoC. Without
    /// one, GetString returns null and Set does nothing.
    /// </summary>
    public class SettingsManager
    {
        protected IPlatformSettings m_oPlatformSettings;

        public SettingsManager()
        {
            if (!TinyIoCContainer.Current.TryResolve(out m_oPlatformSettings))
            {
                Logger.Trace("[SettingsManager:SettingsManager] WARNING - NO IPlatformSettings REGISTERED");
            }
        }

        public string GetString(string sKey)
        {
            return m_oPlatformSettings?.GetString(sKey);
        }

        public void Set(string sKey, string sValue)
        {
            Logger.Trace("[SettingsManager:Set] sKey=" + sKey);
            m_oPlatformSettings?.Set(sKey, sValue);
        }
    }
}
