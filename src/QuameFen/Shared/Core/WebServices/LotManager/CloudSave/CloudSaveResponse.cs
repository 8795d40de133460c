/*
 * Binds the cloudSave reply: the host's "d" object is read into a CloudSaveResponsePayload, whose
 * ErrorInfo is the only outcome it carries.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloudSave
{
    /// <summary>
    /// Typed response for cloudSave, carrying a CloudSaveResponsePayload.
    /// </summary>
    public class CloudSaveResponse : RangerResponse<CloudSaveResponsePayload>
    {
        public CloudSaveResponse()
            : base()
        {
            Logger.Trace("[CloudSaveResponse:CloudSaveResponse]");
        }
    }
}
