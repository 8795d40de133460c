using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListNotes
{
    /// <summary>
    /// Endpoint for listNotes, sent under the lot manager service address.
    /// </summary>
    public class ListNotesService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"listNotes";

        public ListNotesService()
            : base()
        {
            Logger.Trace("[ListNotesService:ListNotesService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
