/*
 * Selects by session and job which notes listNotes returns.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListNotes
{
    public class ListNotesRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        /// <summary>
        /// Both ids default to 0 when the caller leaves them unset.
        /// </summary>
        public long JobID { get; set; }


        public ListNotesRequestPayload()
            : base()
        {
            Logger.Trace("[ListNotesRequestPayload:ListNotesRequestPayload]");
        }
    }
}
