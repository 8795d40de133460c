/*
 * Carries the session ID for a lots-and-properties-by-session request.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession
{
	public class ListLotsAndPropertiesBySessionRequestPayload : RangerRequestPayload
	{
        /// <summary>
        /// Holds 0 until set, since the constructor assigns nothing.
        /// </summary>
        public long SessionID { get; set; }


		public ListLotsAndPropertiesBySessionRequestPayload()
			: base()
		{
			Logger.Trace ("[ListLotsAndPropertiesBySessionRequestPayload:ListLotsAndPropertiesBySessionRequestPayload]");
		}
	}
}
