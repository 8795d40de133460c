/*
 * Payload type for the cancel reply. It adds no properties to RangerResponsePayload, so other keys
 * in the reply body have no property here to land in.
 */
using BririDex.Shared.Core.Collections;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Cancel
{
	/// <summary>
	/// <code>
	/// {
	/// }
	/// </code>
	/// </summary>
	public class CancelResponsePayload : RangerResponsePayload
    {
		public CancelResponsePayload()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelResponsePayload:CancelResponsePayload]");
	    }
    }
}
