using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloudSave
{
    public class CloudSaveRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long JobID { get; set; }
        /// <summary>
        /// Source is the local file; Path is where it was stored in the cloud folder.
        /// </summary>
        public string Source { get; set; }
        public string Path { get; set; }
        public string Description { get; set; }
        public string Label { get; set; }


        public CloudSaveRequestPayload()
            : base()
        {
            Logger.Trace("[CloudSaveRequestPayload:CloudSaveRequestPayload]");
        }
    }
}
