using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Admit
{
    /// <summary>
    /// Endpoint for admit, sent under the lot manager service address.
    /// </summary>
    public class AdmitService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"admit";

        public AdmitService()
            : base()
        {
            Logger.Trace("[AdmitService:AdmitService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
