/*
 * Binds the LPR service base to saveSupplementalData: base() first stores the LPR service segment,
 * then this constructor sets MethodUrlSegment.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataService : RangerLprService
    {
        protected const string METHOD_URL_SEGMENT = @"saveSupplementalData";

        public SaveSupplementalDataService()
            : base()
        {
            Logger.Trace("[SaveSupplementalDataService:SaveSupplementalDataService]");
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
