/*
 * Response wrapper for the patrol-job cancel call; its payload type, CancelResponsePayload,
 * declares no fields of its own.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Cancel
{
	/// <summary>
	/// <code>
	/// {
	/// }
	/// </code>
	/// </summary>
	public class CancelResponse : RangerResponse<CancelResponsePayload>
    {
		public CancelResponse()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelResponse:CancelResponse]");
		}
    }
}
