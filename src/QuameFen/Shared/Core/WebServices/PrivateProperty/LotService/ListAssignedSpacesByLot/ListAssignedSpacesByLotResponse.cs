/*
 * Binds the shared response type to ListAssignedSpacesByLotResponsePayload, so an assigned-spaces
 * reply is read into that payload's list.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListAssignedSpacesByLot
{
    public class ListAssignedSpacesByLotResponse : RangerResponse<ListAssignedSpacesByLotResponsePayload>
    {
        public ListAssignedSpacesByLotResponse()
            : base()
        {
            Logger.Trace("[ListAssignedSpacesByLotResponse:ListAssignedSpacesByLotResponse]");
        }
    }
}
