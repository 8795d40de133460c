/*
 * Binds the shared response type to GetByIDResponsePayload, so a getByID reply is read through
 * that class.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDResponse : RangerResponse<GetByIDResponsePayload>
    {
        public GetByIDResponse()
            : base()
        {
            Logger.Trace("[GetByIDResponse:GetByIDResponse]");
        }
    }
}
