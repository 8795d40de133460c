/*
 * Wraps the device-config payload, which is keyed by session and lot, in the shared request type;
 * req returns the inherited Payload for shorter access.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot
{
	public class ListDeviceConfigBySessionAndLotRequest : RangerRequest<ListDeviceConfigBySessionAndLotRequestPayload>
	{
		// Convenience property
		public ListDeviceConfigBySessionAndLotRequestPayload req { get { return Payload; } }
		

		public ListDeviceConfigBySessionAndLotRequest()
			: base()
		{
			Logger.Trace ("[ListDeviceConfigBySessionAndLotRequest:ListDeviceConfigBySessionAndLotRequest]");
		}
	}
}
