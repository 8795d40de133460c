/*
 * Base for the comms-service endpoint classes: its constructor stores the service's base URL in
 * the inherited ServiceUrlSegment, and each subclass constructor then sets its own
 * MethodUrlSegment.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.TransferNotificationToDevice;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.Common
{
	public class RangerCommsService : ObreRenervice
    {
		protected const string SERVICE_URL_SEGMENT = "https://test.lotservice.example/pp/commsService.asmx/";

		public RangerCommsService()
		{
			Logger.Trace("[RangerCommsService:RangerCommsService]");

			ServiceUrlSegment = SERVICE_URL_SEGMENT;
		}
    }
}
