/*
 * Carries the lot ID and the license plate with its state for a plate-status lookup.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.GetPlateStatus
{
	public class GetPlateStatusRequestPayload : RangerRequestPayload
	{
		/// <summary>
		/// Holds 0 until the caller assigns it, since the constructor sets none of these members.
		/// </summary>
		public long CompanyLotID { get; set; }
		public string License { get; set; }
		public string LicenseState { get; set; }


		public GetPlateStatusRequestPayload()
			: base()
		{
			Logger.Trace ("[GetPlateStatusRequestPayload:GetPlateStatusRequestPayload]");
		}
	}
}
