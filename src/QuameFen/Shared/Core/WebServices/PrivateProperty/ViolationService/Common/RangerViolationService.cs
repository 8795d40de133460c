/*
 * Base for the violation-service endpoint classes. Its constructor puts the violation service's
 * base URL in the inherited ServiceUrlSegment. Each endpoint subclass (save, update, save status,
 * save document reference, tow-job status, get by ID) then sets MethodUrlSegment in its own
 * constructor, which runs after this one.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common
{
	public class RangerViolationService : ObreRenervice
    {
		protected const string SERVICE_URL_SEGMENT = "https://test.lotservice.example/pp/violationsService.asmx/";

		public RangerViolationService()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerViolationService:RangerViolationService]");

			ServiceUrlSegment = SERVICE_URL_SEGMENT;
		}
    }
}
