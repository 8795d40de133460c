/*
 * JSON shape for a context block carrying one SessionID, held as a string under the key
 * "SessionID".
 */
using Newtonsoft.Json;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.TransferNotificationToDevice
{
	public class ContextDataObject : BaseJsonObject
	{
		[JsonProperty(PropertyName = "SessionID")]
		public string SessionID { get; set; }
    }
}
