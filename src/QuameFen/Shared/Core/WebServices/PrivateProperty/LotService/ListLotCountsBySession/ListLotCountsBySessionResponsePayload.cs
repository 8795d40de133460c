/*
 * Holds a by-session lot-counts reply as a list of LotWithWaitingCountDataObject entries, the same
 * shape as the by-company reply.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession
{
    public class ListLotCountsBySessionResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// The constructor creates no list, so this is null until assigned; check it before
        /// iterating.
        /// </summary>
        public List<LotWithWaitingCountDataObject> LotsWithWaitingCounts { get; set; }

        public ListLotCountsBySessionResponsePayload()
			: base()
		{
			Logger.Trace ("[ListLotCountsBySessionResponsePayload:ListLotCountsBySessionResponsePayload]");
		}
	}
}
