/*
 * Binds the updateDescription method name to the lot manager base service by storing it as the
 * method URL segment in the constructor.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateDescription
{
    /// <summary>
    /// Endpoint for updateDescription, sent under the lot manager service address.
    /// </summary>
    public class UpdateDescriptionService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"updateDescription";

        public UpdateDescriptionService()
            : base()
        {
            Logger.Trace("[UpdateDescriptionService:UpdateDescriptionService]");

            // This assignment follows base(), so it overrides any segment the base constructor
            // stored.
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
