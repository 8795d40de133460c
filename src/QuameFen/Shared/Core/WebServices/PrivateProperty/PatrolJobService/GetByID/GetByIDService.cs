/*
 * Binds the patrol-job base to getByID: base() first stores the patrol-job service segment, then
 * this constructor sets MethodUrlSegment.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDService : RangerPatrolJobService
    {
        protected const string METHOD_URL_SEGMENT = @"getByID";

        public GetByIDService()
            : base()
        {
            Logger.Trace("[GetByIDService:GetByIDService:1]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
