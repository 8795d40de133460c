/*
 * Wraps a SaveSupplementalDataRequestPayload in the shared request type; req returns the inherited
 * Payload, so callers fill the capture fields through it.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataRequest : RangerRequest<SaveSupplementalDataRequestPayload>
    {
        // Convenience property
        public SaveSupplementalDataRequestPayload req { get { return Payload; } }


        public SaveSupplementalDataRequest()
            : base()
        {
            Logger.Trace("[SaveSupplementalDataRequest:SaveSupplementalDataRequest]");
        }
    }
}
