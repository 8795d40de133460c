/*
 * Endpoint class for saving a violation document reference: the RangerViolationService constructor
 * sets the violation service base URL first, then this constructor sets MethodUrlSegment to
 * "saveDocumentReference".
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.Common;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference
{
	/// <summary>
	/// Saves the given violation document reference.
	/// </summary>
	public class SaveDocumentReferenceService : RangerViolationService
    {
		protected const string METHOD_URL_SEGMENT = "saveDocumentReference";

		public SaveDocumentReferenceService()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveDocumentReferenceService:SaveDocumentReferenceService]");
						
			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
