using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Common
{
    /// <summary>
    /// Base for the lot manager endpoints; subclasses add only their method segment after this one.
    /// </summary>
    public class RangerLotManagerService : ObreRenervice
    {
        /// <summary>
        /// Relative to ObreRenervice.Host, e.g. lm/lotManagerService.asmx/cloudSave.
        /// </summary>
        protected const string SERVICE_URL_SEGMENT = @"lm/lotManagerService.asmx/";

        public RangerLotManagerService()
            : base()
        {
            Logger.Trace("[RangerLotManagerService:RangerLotManagerService]");

            ServiceUrlSegment = SERVICE_URL_SEGMENT;
        }
    }
}
