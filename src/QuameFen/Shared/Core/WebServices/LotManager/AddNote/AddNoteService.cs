using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
    /// <summary>
    /// Endpoint for addNote, sent under the lot manager service address.
    /// </summary>
    public class AddNoteService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"addNote";

        public AddNoteService()
            : base()
        {
            Logger.Trace("[AddNoteService:AddNoteService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
