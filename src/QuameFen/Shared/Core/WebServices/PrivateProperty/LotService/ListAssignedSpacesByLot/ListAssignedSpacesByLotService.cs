/*
 * Points the lot service base at the listAssignedSpacesByLot method: the base constructor runs
 * first, then this name is stored in MethodUrlSegment.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListAssignedSpacesByLot
{
    public class ListAssignedSpacesByLotService : RangerLotService
    {
        protected const string METHOD_URL_SEGMENT = @"listAssignedSpacesByLot";

        public ListAssignedSpacesByLotService()
            : base()
        {
            Logger.Trace("[ListAssignedSpacesByLotService:ListAssignedSpacesByLotService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
