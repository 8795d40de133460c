/*
 * Response wrapper for the patrol-job save-status call; the decoded body is typed as
 * SaveStatusResponsePayload, which carries the returned patrol job list.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus
{
	/// <summary>
	/// <code>
	/// {
	/// }
	/// </code>
	/// </summary>
	public class SaveStatusResponse : RangerResponse<SaveStatusResponsePayload>
    {
		public SaveStatusResponse()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveStatusResponse:SaveStatusResponse]");
		}
    }
}
