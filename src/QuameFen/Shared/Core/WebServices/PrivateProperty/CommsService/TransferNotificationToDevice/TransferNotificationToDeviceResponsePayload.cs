/*
 * Reply body of the transfer-notification call: a Count, one Message and a Context with the
 * session ID, each read from the key of the same name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.TransferNotificationToDevice
{
	/// <summary>
	/// <code>
	/// {
	/// 	Count: long,
	/// 	Message: MessageDataObject,
	/// 	Context: ContextDataObject
	/// }
	/// </code>
	/// </summary>
	public class TransferNotificationToDeviceResponsePayload : RangerResponsePayload
    {
		/// <summary>
		/// The constructor initializes none of these, so Context and Message stay null and Count
		/// stays 0 when the reply omits their keys; check for null before dereferencing.
		/// </summary>
		[JsonProperty(PropertyName = "Context")]
		public ContextDataObject Context { get; set; }

		[JsonProperty(PropertyName = "Count")]
		public long Count { get; set; }
		
		[JsonProperty(PropertyName = "Message")]
		public MessageDataObject Message { get; set; }
		
		public TransferNotificationToDeviceResponsePayload()
		{
			Logger.Trace("[TransferNotificationToDeviceResponsePayload:TransferNotificationToDeviceResponsePayload]");
		}
    }
}
