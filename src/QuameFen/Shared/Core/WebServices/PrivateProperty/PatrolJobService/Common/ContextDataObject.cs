/*
 * Identifies a patrol job and a session for patrol-job calls and carries a protocol version.
 */
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.PrivateProperty.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common
{
    public class ContextDataObject : BaseJsonObject
    {
        public long patrolJobID { get; set; }
        public long sessionID { get; set; }
        public long protocolVersion { get; set; }


        public ContextDataObject()
            : base()
        {
            // Starts at 1 rather than 0, so callers set it only when they need a different
            // version.
            protocolVersion = 1;
        }
    }
}
