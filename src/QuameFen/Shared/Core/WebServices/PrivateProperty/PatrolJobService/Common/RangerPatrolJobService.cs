/*
 * Serves as the base for patrol-job calls: its constructor stores the patrol-job service address
 * in ServiceUrlSegment, and derived services such as GetByIDService then set their own
 * MethodUrlSegment.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common
{
    public class RangerPatrolJobService : ObreRenervice
    {
        protected const string SERVICE_URL_SEGMENT = @"https://test.lotservice.example/pp/patrolJobService.asmx/";

        public RangerPatrolJobService()
            : base()
        {
            Logger.Trace("[RangerPatrolJobService:RangerPatrolJobService]");

            ServiceUrlSegment = SERVICE_URL_SEGMENT;
        }
    }
}
