using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
    /// <summary>
    /// Base for lot service endpoints; subclasses add only their method segment after this one.
    /// </summary>
    public class RangerLotService : ObreRenervice
    {
        /// <summary>
        /// Relative to ObreRenervice.Host; the trailing slash lets the method segment be added
        /// directly, giving for example pp/lotService.asmx/listLotCountsBySession.
        /// </summary>
        protected const string SERVICE_URL_SEGMENT = @"pp/lotService.asmx/";

        public RangerLotService()
            : base()
        {
            Logger.Trace("[RangerLotService:RangerLotService]");

            ServiceUrlSegment = SERVICE_URL_SEGMENT;
        }
    }
}
