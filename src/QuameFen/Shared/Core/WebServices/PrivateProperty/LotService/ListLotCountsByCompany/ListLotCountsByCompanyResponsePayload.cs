/*
 * Holds a lot-counts reply as a list of LotWithWaitingCountDataObject entries, the same element
 * type that the by-session variant returns.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsByCompany
{
	public class ListLotCountsByCompanyResponsePayload : RangerResponsePayload
	{
		/// <summary>
		/// This stays null until assigned, because the constructor creates no list.
		/// </summary>
		public List<LotWithWaitingCountDataObject> LotsWithWaitingCounts { get; set; }

		public ListLotCountsByCompanyResponsePayload()
			: base()
		{
			Logger.Trace ("[ListLotCountsByCompanyResponsePayload:ListLotCountsByCompanyResponsePayload]");
		}
	}
}
