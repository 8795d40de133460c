/*
 * Binds the getTowStatus reply: the host's "d" object is read into a GetTowStatusResponsePayload
 * with the job's two times and the shared ErrorInfo.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetTowStatus
{
    /// <summary>
    /// Typed response for getTowStatus.
    /// </summary>
    public class GetTowStatusResponse : RangerResponse<GetTowStatusResponsePayload>
    {
        public GetTowStatusResponse()
            : base()
        {
            Logger.Trace("[GetTowStatusResponse:GetTowStatusResponse]");
        }
    }
}
