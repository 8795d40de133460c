/*
 * Request body for creating or updating a violation. It carries IDs for the violation, its type,
 * patrol job, company, lot and vehicle; the session and user; vehicle details and the parking
 * space; notes, a client token and GPS; and tow and warning flags.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;
using System;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save {

	/// <summary>
	/// <code>
	/// {
	///   violationID: <long>,
	///   violationTypeID: <long>,
	///   patrolJobID: <long>,
	///   companyID?: <long>,
	///   companyLotID: <long>,
	///   vehicleID?: <long>,
	///   sessionID: <long>,
	///   username: <string>,
	///   vehicleMake: <string>,
	///   vehicleModel: <string>,
	///   vin: <string>,
	///   license: <string>,
	///   licenseState: <string>,
	///   space: <string>,
	///   statusTime?: <DateTime>,
	///   category: <string>,
	///   GPS: GPSDataObject
	/// }
	/// </code>
	/// </summary>
	public class SaveRequestPayload : RangerRequestPayload    {
		/// <summary>
		/// violationID, companyID and vehicleID are nullable, so they can be left null when
		/// unknown. The plain long IDs always carry a number, which is 0 if unset.
		/// </summary>
		[JsonProperty(PropertyName = "violationID")]
		public long? violationID { get; set; }

		[JsonProperty(PropertyName = "violationTypeID")]
		public long violationTypeID { get; set; }

		[JsonProperty(PropertyName = "patrolJobID")]
		public long patrolJobID { get; set; }

		[JsonProperty(PropertyName = "companyID")]
		public long? companyID { get; set; }

		[JsonProperty(PropertyName = "companyLotID")]
		public long companyLotID { get; set; }

		[JsonProperty(PropertyName = "vehicleID")]
		public long? vehicleID { get; set; }

	    [JsonProperty(PropertyName = "sessionID")]
		public long sessionID { get; set; }
		
		[JsonProperty(PropertyName = "username")]
		public string username { get; set; }


		[JsonProperty(PropertyName = "space")]
		public string space { get; set; }

	    /// <summary>
	    /// statusTime is nullable and has no default here, unlike the patrol-job StatusDataObject,
	    /// which stamps DateTime.Now at construction.
	    /// </summary>
	    [JsonProperty(PropertyName = "statusTime")]
	    public DateTime? statusTime { get; set; }

		[JsonProperty(PropertyName = "category")]
		public string category { get; set; }

		[JsonProperty(PropertyName = "driverNotes")]
		public string driverNotes { get; set; }
	    
	    [JsonProperty(PropertyName = "clientToken")]
	    public string clientToken { get; set; }

		[JsonProperty(PropertyName = "GPS")]
		public GPSDataObject GPS { get; set; }
		
		[JsonProperty(PropertyName = "vehicleYear")]
		public string vehicleYear { get; set; }

		[JsonProperty(PropertyName = "vehicleColor")]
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

		/// <summary>
		/// isTowNow and warningTaggedFlag are plain bools, so each is false unless set;
		/// UpdateRequestPayload carries both under the same keys.
		/// </summary>
		[JsonProperty(PropertyName = "isTowNow")]
		public bool isTowNow { get; set; }

        [JsonProperty(PropertyName = "warningTaggedFlag")]
        public bool warningTaggedFlag { get; set; }


		public SaveRequestPayload() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveRequestPayload:SaveRequestPayload]");
			
			// Only GPS is created here. Every string field starts null, so vehicle, space and note
			// details left unset are null rather than empty.
			GPS = new GPSDataObject(true);
	    }
	}
}
