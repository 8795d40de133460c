/*
 * Response wrapper for the violation status save call. It shares its class name with the
 * patrol-job SaveStatusResponse, so the namespace decides which reply shape is used.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus
{
	/// <summary>
	/// <code>
	/// {
	///   Context: ViolationContextDataObject,
	///   Display: <array[]>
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
