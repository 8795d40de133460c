/*
 * Holds the license plate and its state, which the plate-status reply returns as its context.
 */
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.GetPlateStatus
{
	public class PlateContextDataObject : BaseJsonObject
	{
		public string License { get; set; }
		public string LicenseState { get; set; }


		public PlateContextDataObject()
			: base()
		{
		}
	}
}
