/*
 * Carries the lot and the session that a device-config request is made for.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot
{
	public class ListDeviceConfigBySessionAndLotRequestPayload : RangerRequestPayload
	{
		/// <summary>
		/// Both IDs are long and hold 0 until set, since the constructor assigns neither.
		/// </summary>
		public long companyLotID { get; set; }
		public long SessionID { get; set; }


		public ListDeviceConfigBySessionAndLotRequestPayload()
			: base()
		{
			Logger.Trace ("[ListDeviceConfigBySessionAndLotRequestPayload:ListDeviceConfigBySessionAndLotRequestPayload]");
		}
	}
}
