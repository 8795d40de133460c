using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloudSave
{
    /// <summary>
    /// Endpoint for cloudSave: tells the host that a file was stored in the cloud folder for the
    /// current storage job. Called directly with ExecuteAsync&lt;CloudSaveResponse&gt;().
    /// </summary>
    public class CloudSaveService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"cloudSave";

        public CloudSaveService(CloudSaveRequest oRequest)
            : base()
        {
            Logger.Trace("[CloudSaveService:CloudSaveService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
            Request = oRequest;
        }
    }
}
