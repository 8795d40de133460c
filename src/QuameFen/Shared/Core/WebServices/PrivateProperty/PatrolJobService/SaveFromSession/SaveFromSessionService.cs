/*
 * Binds the patrol-job base to saveFromSession: base() first stores the patrol-job service
 * segment, then this constructor sets MethodUrlSegment to that method name.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession
{
    public class SaveFromSessionService : RangerPatrolJobService
    {
        protected const string METHOD_URL_SEGMENT = @"saveFromSession";

        public SaveFromSessionService()
            : base()
        {
            Logger.Trace("[SaveFromSessionService:SaveFromSessionService:1]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
