using Android.Content;
using Android.Content.PM;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.Environment
{
    /// <summary>
    /// Application info read from the Android package: the package name stands in for the names
    /// and the package's version name is the version. Subclasses set the names from resources.
    /// </summary>
    public class AndroidApplicationInfo : IPlatformApplicationInfo
    {
        public string AppName { get; protected set; }

        public string AppShortName { get; protected set; }

        public string AppVersion { get; protected set; }

        public string CompanyName { get; protected set; }

        public string CompanyShortName { get; protected set; }

        public string HostSystem { get; protected set; }

        public AndroidApplicationInfo(Context oContext)
        {
            AppName = oContext.PackageName;
            AppShortName = oContext.PackageName;

            PackageInfo oPackageInfo = oContext.PackageManager.GetPackageInfo(oContext.PackageName, 0);
            AppVersion = oPackageInfo?.VersionName;

            Logger.Trace("[AndroidApplicationInfo:AndroidApplicationInfo] AppName=" + AppName + ", AppVersion=" + AppVersion);
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
