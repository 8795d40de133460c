/*
 * Points the lot manager base service at the listDischargeable method by setting its URL segment
 * in the constructor.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListDischargeable
{
    /// <summary>
    /// Endpoint for listDischargeable, sent under the lot manager service address.
    /// </summary>
    public class ListDischargeableService : RangerLotManagerService
    {
        /// <summary>
        /// Protected so derived services can read it; the constructor copies it into
        /// MethodUrlSegment.
        /// </summary>
        protected const string METHOD_URL_SEGMENT = @"listDischargeable";

        public ListDischargeableService()
            : base()
        {
            Logger.Trace("[ListDischargeableService:ListDischargeableService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
