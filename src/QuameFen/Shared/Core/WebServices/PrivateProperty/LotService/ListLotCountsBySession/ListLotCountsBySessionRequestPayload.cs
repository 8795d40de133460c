/*
 * Carries the session ID for a lot-counts-by-session request; it holds 0 until set, since the
 * constructor assigns nothing.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession
{
	public class ListLotCountsBySessionRequestPayload : RangerRequestPayload
	{
        public long SessionID { get; set; }


		public ListLotCountsBySessionRequestPayload()
			: base()
		{
			Logger.Trace ("[ListLotCountsBySessionRequestPayload:ListLotCountsBySessionRequestPayload]");
		}
	}
}
