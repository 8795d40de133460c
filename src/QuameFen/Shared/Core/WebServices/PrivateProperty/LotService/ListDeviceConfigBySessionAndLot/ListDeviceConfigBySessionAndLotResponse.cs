/*
 * Binds the shared response type to ListDeviceConfigBySessionAndLotResponsePayload, so a
 * device-config reply is read through that class.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot
{
	public class ListDeviceConfigBySessionAndLotResponse : RangerResponse<ListDeviceConfigBySessionAndLotResponsePayload>
	{
		public ListDeviceConfigBySessionAndLotResponse()
			: base()
		{
			Logger.Trace ("[ListDeviceConfigBySessionAndLotResponse:ListDeviceConfigBySessionAndLotResponse]");
		}
	}
}
