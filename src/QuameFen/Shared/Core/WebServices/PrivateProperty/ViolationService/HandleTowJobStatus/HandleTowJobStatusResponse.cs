/*
 * Response wrapper for the tow-job status call; its body type, HandleTowJobStatusResponsePayload,
 * holds a context with thread and session IDs and the saved status.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
	/// <summary>
	/// <code>
	/// {
	///   Context: TowJobStatusContextDataObject,
	///   Status: TowJobStatusStatusDataObject
	/// }
	/// </code>
	/// </summary>
	public class HandleTowJobStatusResponse : RangerResponse<HandleTowJobStatusResponsePayload>
    {
		public HandleTowJobStatusResponse()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[HandleTowJobStatusResponse:HandleTowJobStatusResponse]");
		}
    }
}
