/*
 * Wraps the assigned-spaces-by-lot payload in the shared request type; req returns the inherited
 * Payload, so callers can write request.req.ID.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListAssignedSpacesByLot
{
    public class ListAssignedSpacesByLotRequest : RangerRequest<ListAssignedSpacesByLotRequestPayload>
    {
        // Convenience property
        public ListAssignedSpacesByLotRequestPayload req { get { return Payload; } }


        public ListAssignedSpacesByLotRequest()
            : base()
        {
            Logger.Trace("[ListAssignedSpacesByLotRequest:ListAssignedSpacesByLotRequest]");
        }
    }
}
