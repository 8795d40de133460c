/*
 * Request wrapper for the transfer-notification call; it fixes the inherited RangerRequest payload
 * type to TransferNotificationToDeviceRequestPayload.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.TransferNotificationToDevice
{
    public class TransferNotificationToDeviceRequest : RangerRequest<TransferNotificationToDeviceRequestPayload>
    {
		/// <summary>
		/// req only returns the inherited Payload, so fields set through req change the same
		/// payload object the request carries.
		/// </summary>
		public TransferNotificationToDeviceRequestPayload req { get { return Payload; } }
		
		public TransferNotificationToDeviceRequest()
		{
			Logger.Trace("[TransferNotificationToDeviceRequest:TransferNotificationToDeviceRequest]");
		}
    }
}
