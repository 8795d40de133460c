/*
 * Holds a getByID reply as a list of PatrolDataObject entries rather than a single job.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Because this is a list and starts null, check for null and for empty before taking an
        /// entry.
        /// </summary>
        public List<PatrolDataObject> PatrolJobs { get; set; }

        public GetByIDResponsePayload()
            : base()
        {
            Logger.Trace("[GetByIDResponsePayload:GetByIDResponsePayload]");
        }
    }
}
