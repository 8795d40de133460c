/*
 * Response wrapper for the violation update call; its body type carries the updated violation's
 * context and display strings, the same fields as the save reply.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update
{
	/// <summary>
	/// <code>
	/// {
	///   Context: ViolationContextDataObject,
	///   Display: <array[]>
	/// }
	/// </code>
	/// </summary>
	public class UpdateResponse : RangerResponse<UpdateResponsePayload>
    {
		public UpdateResponse()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[UpdateResponse:UpdateResponse]");
		}
    }
}
