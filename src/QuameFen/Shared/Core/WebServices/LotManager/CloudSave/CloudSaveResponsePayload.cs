using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloudSave
{
    /// <summary>
    /// Adds no fields; the outcome is the ErrorInfo of the shared payload base.
    /// </summary>
    public class CloudSaveResponsePayload : RangerResponsePayload
    {
        public CloudSaveResponsePayload()
            : base()
        {
            Logger.Trace("[CloudSaveResponsePayload:CloudSaveResponsePayload]");
        }
    }
}
