/*
 * Response wrapper for the document-reference save call; its body type carries the violation
 * context and display strings, the same shape as the save and update replies.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference
{
	/// <summary>
	/// <code>
	/// {
	///   Context: ViolationContextDataObject,
	///   Display: <array[]>
	/// }
	/// </code>
	/// </summary>
	public class SaveDocumentReferenceResponse : RangerResponse<SaveDocumentReferenceResponsePayload>
    {
		public SaveDocumentReferenceResponse()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveDocumentReferenceResponse:SaveDocumentReferenceResponse]");
		}
    }
}
