/*
 * Carries the single numeric ID that an assigned-spaces-by-lot request sends.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListAssignedSpacesByLot
{
    public class ListAssignedSpacesByLotRequestPayload : RangerRequestPayload
    {
        public long ID { get; set; }

        public ListAssignedSpacesByLotRequestPayload()
            : base()
        {
            Logger.Trace("[ListAssignedSpacesByLotRequestPayload:ListAssignedSpacesByLotRequestPayload]");

            // Sets 0, the same as the long default, so a request built without an ID carries 0.
            ID = 0;
        }
    }
}
