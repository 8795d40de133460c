/*
 * Binds the shared response type to ListLotsAndPropertiesByCompanyResponsePayload, so a
 * lots-and-properties reply is read through that class.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesByCompany
{
	public class ListLotsAndPropertiesByCompanyResponse : RangerResponse<ListLotsAndPropertiesByCompanyResponsePayload>
	{
		public ListLotsAndPropertiesByCompanyResponse()
			: base()
		{
			Logger.Trace ("[ListLotsAndPropertiesByCompanyResponse:ListLotsAndPropertiesByCompanyResponse]");
		}
	}
}
