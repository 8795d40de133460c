/*
 * Carries the one numeric id that a lots-and-properties-by-company request sends.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesByCompany
{
	public class ListLotsAndPropertiesByCompanyRequestPayload : RangerRequestPayload
	{
		public long id { get; set; }


		public ListLotsAndPropertiesByCompanyRequestPayload()
			: base()
		{
			Logger.Trace ("[ListLotsAndPropertiesByCompanyRequestPayload:ListLotsAndPropertiesByCompanyRequestPayload]");
			
			// Set to 0, the long default, so an unassigned request carries 0.
			id = 0;
		}
	}
}
