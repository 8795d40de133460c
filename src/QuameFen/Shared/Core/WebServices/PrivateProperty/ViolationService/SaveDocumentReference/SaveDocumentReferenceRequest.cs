/*
 * Request wrapper for saving a document reference on a violation; req returns the inherited
 * Payload typed as SaveDocumentReferenceRequestPayload, whose constructor presets location,
 * description, label and GPS.
 */
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference {

	/// <summary>
	/// Saves a document reference for the given violation.
	/// </summary>
	public class SaveDocumentReferenceRequest : RangerRequest<SaveDocumentReferenceRequestPayload>	    {

		public SaveDocumentReferenceRequestPayload req {
			get {
				return Payload;
			}
		}

		public SaveDocumentReferenceRequest() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveDocumentReferenceRequest:SaveDocumentReferenceRequest]");
		}
	    }
}
