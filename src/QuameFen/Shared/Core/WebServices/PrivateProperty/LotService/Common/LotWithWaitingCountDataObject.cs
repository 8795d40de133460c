/*
 * Pairs a companyLotID, the key also used by LotDataObject and ViolationDataObject, with counts of
 * opportunity and waiting violations. A caller can match the counts to lots by that key.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
    /// <summary>
    /// Counts of opportunity and waiting violations for one lot.
    /// </summary>
    public class LotWithWaitingCountDataObject : BaseJsonObject
    {
        public long companyLotID { get; set; }
        public long opportunityViolations { get; set; }
        public long waitingViolations { get; set; }


        public LotWithWaitingCountDataObject()
            : base()
        {
            Logger.Trace("[LotWithWaitingCountDataObject:LotWithWaitingCountDataObject]");
        }
    }
}
