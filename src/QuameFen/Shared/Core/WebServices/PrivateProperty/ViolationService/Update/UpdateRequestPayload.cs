using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update {

	/// <summary>
	/// <code>
	/// {
	///   violationID: <long>,
	///   vehicleYear: <string>,
	///   vehicleColor: <string>,
	///   vehicleMake: <string>,
	///   vehicleModel: <string>,
	///   vin: <string>,
	///   license: <string>,
	///   licenseState: <string>,
	///   space: <string>,
	///   driverNotes: <string>,   
	///   caseNumber: <string>,
	///   GPS: GPSDataObject,
	///   isTowNow: <bool>
	/// }
	/// 
	/// Notes:
	///  - All Dates should be sent in the following format: "MM/dd/yyyy h:mm tt (z)"
	///  - If a properyKey is given, the server sends a OnViolationUpdated to all connected user's clients with the
	///    given propertyKey in their session, including the requesters.
	/// </code>
	/// </summary>
	public class UpdateRequestPayload : RangerRequestPayload    {
		/// <summary>
		/// Each flag below is a non-nullable bool, so it is always sent and defaults to false when
		/// unset.
		/// </summary>
		[JsonProperty(PropertyName = "violationID")]
		public long violationID { get; set; }

		[JsonProperty(PropertyName = "vehicleYear")]
		public string vehicleYear { get; set; }
		
		[JsonProperty(PropertyName="vehicleColor")]
		public string vehicleColor { get; set; }

		[JsonProperty(PropertyName = "vehicleMake")]
		public string vehicleMake { get; set; }
		
		[JsonProperty(PropertyName = "vehicleModel")]
		public string vehicleModel { get; set; }
		
		[JsonProperty(PropertyName = "vin")]
		public string vin { get; set; }

		[JsonProperty(PropertyName = "license")]
		public string license { get; set; }

		[JsonProperty(PropertyName = "licenseState")]
		public string licenseState { get; set; }

		[JsonProperty(PropertyName = "space")]
		public string space { get; set; }
		
		[JsonProperty(PropertyName = "driverNotes")]
		public string driverNotes { get; set; }

		[JsonProperty(PropertyName = "caseNumber")]
		public string caseNumber { get; set; }
	
		[JsonProperty(PropertyName = "GPS")]
		public GPSDataObject GPS { get; set; }
	
		[JsonProperty(PropertyName = "isTowNow")]
		public bool isTowNow { get; set; }

		[JsonProperty(PropertyName = "warningTaggedFlag")]
		public bool warningTaggedFlag { get; set; }

		public UpdateRequestPayload() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[UpdateRequestPayload:UpdateRequestPayload]");
			
			// Built with true so every update carries a GPS object rather than null.
			GPS = new GPSDataObject(true);
	    }
	}
}
