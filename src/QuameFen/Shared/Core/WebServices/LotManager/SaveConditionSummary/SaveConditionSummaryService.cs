/*
 * Binds the saveConditionSummary method name to the lot manager base service by storing it as the
 * method URL segment in the constructor.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionSummary
{
    /// <summary>
    /// Endpoint for saveConditionSummary, sent under the lot manager service address.
    /// </summary>
    public class SaveConditionSummaryService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"saveConditionSummary";

        public SaveConditionSummaryService()
            : base()
        {
            Logger.Trace("[SaveConditionSummaryService:SaveConditionSummaryService]");

            // This is assigned after base() has run, so this value wins over anything the base
            // constructor set.
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
