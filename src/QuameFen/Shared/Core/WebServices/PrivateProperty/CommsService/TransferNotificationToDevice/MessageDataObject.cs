/*
 * JSON shape of one message in a transfer-notification reply. Each property maps to the key named
 * in its attribute, so renaming a C# property leaves the wire key unchanged. TimeSent and Time
 * stay plain strings, and nothing here parses them as dates.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using Newtonsoft.Json;
using BririDex.Shared.Core.Tasks;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.TransferNotificationToDevice
{
	public class MessageDataObject : BaseJsonObject
	{
		[JsonProperty(PropertyName = "MessageID")]
		public long MessageID { get; set; }

		/// <summary>
		/// SessionID is a long here, while ContextDataObject holds its SessionID as a string, so
		/// moving a value between the two needs a conversion.
		/// </summary>
		[JsonProperty(PropertyName = "SessionID")]
		public long SessionID { get; set; }

		[JsonProperty(PropertyName = "Token")]
		public string Token { get; set; }

		[JsonProperty(PropertyName = "Sequence")]
		public long Sequence { get; set; }

		[JsonProperty(PropertyName = "To")]
		public string To { get; set; }

		[JsonProperty(PropertyName = "From")]
		public string From { get; set; }

		[JsonProperty(PropertyName = "TimeSent")]
		public string TimeSent { get; set; }

		[JsonProperty(PropertyName = "Time")]
		public string Time { get; set; }

		[JsonProperty(PropertyName = "Message")]
		public string Message { get; set; }

		[JsonProperty(PropertyName = "Priority")]
		public string Priority { get; set; }

		[JsonProperty(PropertyName = "Choice")]
		public string Choice { get; set; }

		[JsonProperty(PropertyName = "Alert")]
		public string Alert { get; set; }
    }
}
