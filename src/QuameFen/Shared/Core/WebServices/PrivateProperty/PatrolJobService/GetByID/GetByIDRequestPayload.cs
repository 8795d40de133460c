/*
 * Carries the one ID that a patrol-job getByID request sends.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDRequestPayload : RangerRequestPayload
    {
        public long ID { get; set; }

        public GetByIDRequestPayload()
            : base()
        {
            Logger.Trace("[GetByIDRequestPayload:GetByIDRequestPayload]");

            // Holds 0 until the caller assigns the job ID.
            ID = 0;
        }
    }
}
