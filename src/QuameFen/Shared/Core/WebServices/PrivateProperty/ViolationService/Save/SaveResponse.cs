/*
 * Response wrapper for the violation save call; its body type holds the saved violation's context
 * and a list of display strings.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save
{
	/// <summary>
	/// <code>
	/// {
	///   Context: ViolationContextDataObject,
	///   Display: <array[]>
	/// }
	/// </code>
	/// </summary>
	public class SaveResponse : RangerResponse<SaveResponsePayload>
    {
		public SaveResponse()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveResponse:SaveResponse]");
		}
    }
}
