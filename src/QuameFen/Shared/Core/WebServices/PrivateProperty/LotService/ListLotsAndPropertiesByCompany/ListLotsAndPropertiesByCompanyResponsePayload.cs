/*
 * Holds a lots-and-properties reply as two separate lists, one of LotDataObject and one of
 * PropertyDataObject, using the lot service's shared types.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesByCompany
{
	public class ListLotsAndPropertiesByCompanyResponsePayload : RangerResponsePayload
	{
		/// <summary>
		/// Both lists stay null until assigned, because the constructor creates neither; check each
		/// one before use.
		/// </summary>
		public List<LotDataObject> Lots { get; set; }
        public List<PropertyDataObject> Properties { get; set; }


		public ListLotsAndPropertiesByCompanyResponsePayload()
			: base()
		{
			Logger.Trace ("[ListLotsAndPropertiesByCompanyResponsePayload:ListLotsAndPropertiesByCompanyResponsePayload]");
		}
	}
}
