/*
 * Wraps a GetByIDRequestPayload in the shared request type; req returns the inherited Payload, so
 * callers can write request.req.ID.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDRequest : RangerRequest<GetByIDRequestPayload>
    {
        // Convenience property
        public GetByIDRequestPayload req { get { return Payload; } }


        public GetByIDRequest()
            : base()
        {
            Logger.Trace("[GetByIDRequest:GetByIDRequest]");
        }
    }
}
