/*
 * Endpoint class for the transfer-notification call: the RangerCommsService constructor runs first
 * and sets the base URL segment, then this constructor sets the method segment.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.TransferNotificationToDevice
{
	public class TransferNotificationToDeviceService : RangerCommsService
    {
		protected const string METHOD_URL_SEGMENT = "transferNotificationToDevice";
		
		public TransferNotificationToDeviceService()
		{
			Logger.Trace("[TransferNotificationToDeviceService:TransferNotificationToDeviceService]");
			
			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
