/*
 * Holds a plate-status reply in three parts: the plate context, the summary results and a list of
 * allow-list records.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.GetPlateStatus
{
	public class GetPlateStatusResponsePayload : RangerResponsePayload
	{
        public PlateContextDataObject Context { get; set; }
        public PlateResultsDataObject Results { get; set; }
        /// <summary>
        /// The constructor creates no list, so this stays null until assigned; check for null
        /// before iterating.
        /// </summary>
        public List<PlateAllowListDataObject> List { get; set; }


		public GetPlateStatusResponsePayload()
			: base()
		{
			Logger.Trace ("[GetPlateStatusResponsePayload:GetPlateStatusResponsePayload]");
		}
	}
}
