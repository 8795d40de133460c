/*
 * Binds the shared response type to SaveSupplementalDataResponsePayload, so a save reply is read
 * through that class.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataResponse : RangerResponse<SaveSupplementalDataResponsePayload>
    {
        public SaveSupplementalDataResponse()
            : base()
        {
            Logger.Trace("[SaveSupplementalDataResponse:SaveSupplementalDataResponse]");
        }
    }
}
