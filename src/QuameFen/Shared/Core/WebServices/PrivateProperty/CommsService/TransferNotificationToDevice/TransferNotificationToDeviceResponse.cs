/*
 * Response wrapper for the transfer-notification call; the RangerResponse generic argument types
 * the decoded body as TransferNotificationToDeviceResponsePayload.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.TransferNotificationToDevice
{
	/// <summary>
	/// <code>
	/// {
	/// 	Count: long,
	/// 	Message: MessageDataObject
	/// }
	/// </code>
	/// </summary>
	public class TransferNotificationToDeviceResponse : RangerResponse<TransferNotificationToDeviceResponsePayload>
    {
		/// <summary>
		/// Only traces construction; all reply fields live on the payload.
		/// </summary>
		public TransferNotificationToDeviceResponse()
		{
			Logger.Trace("[TransferNotificationToDeviceResponse:TransferNotificationToDeviceResponse]");
		}
    }
}
