using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloudSave
{
    /// <summary>
    /// Typed request for cloudSave; req returns the same Payload object.
    /// </summary>
    public class CloudSaveRequest : RangerRequest<CloudSaveRequestPayload>
    {
        // Convenience property
        public CloudSaveRequestPayload req { get { return Payload; } }


        public CloudSaveRequest()
            : base()
        {
            Logger.Trace("[CloudSaveRequest:CloudSaveRequest]");
        }
    }
}
