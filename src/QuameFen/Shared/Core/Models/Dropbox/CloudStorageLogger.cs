using QuameFen.Shared.CloudStorage.Common.Diagnostics;

namespace QuameFen.Shared.Core.Models.Dropbox
{
    /// <summary>
    /// Passes the cloud-storage library's messages to the app's Logger.
    /// </summary>
    public class CloudStorageLogger : ICloudStorageLogger
    {
        public void Trace(string sMessage)
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace(sMessage);
        }
    }
}
