/*
 * Request body for the transfer-notification call: a single ID, sent under the key "ID".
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
	/// 	ID: long
	/// }
	/// </code>
	/// </summary>
	public class TransferNotificationToDeviceRequestPayload : RangerRequestPayload
    {
		[JsonProperty(PropertyName = "ID")]
		public long ID { get; set; }
		
		public TransferNotificationToDeviceRequestPayload()
		{
			Logger.Trace("[TransferNotificationToDeviceRequestPayload:TransferNotificationToDeviceRequestPayload]");
			
			// A long already defaults to 0, so this keeps that value; callers set the real ID
			// before the request goes out.
			ID = 0;
		}
    }
}
