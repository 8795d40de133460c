using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;
using System;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus {

	/// <summary>
	/// <code>
	/// {
	///   sessionID: <long>
	///   violationID: <long>,
	///   towJobID: <long>,
	///   towJobStatusID: <long>,
	///   towJobStatusTime: <DateTime>,
	///   towJobBootID: <string>,
	///   towJobDroppedFee: <string>,
	///   towJobUnbootedFee: <string>,
	///   towJobLotID: <long>,
	///   towJobTicketNumber: <long>,
	///   GPS: GPSDataObject
	/// }
	/// 
	/// Notes:
	///  - All Dates should be sent in the following format: "MM/dd/yyyy h:mm tt (z)"
	///  - If a properyKey is given, the server sends a OnViolationTwoJobinked to all connected user's clients with the
	///    given propertyKey in their session, including the requesters.
	/// </code>
	/// </summary>
	public class HandleTowJobStatusRequestPayload : RangerRequestPayload    {

	    [JsonProperty(PropertyName = "sessionID")]
		public long sessionID { get; set; }
		
		[JsonProperty(PropertyName = "violationID")]
		public long violationID { get; set; }

		/// <summary>
		/// towJobID and towJobLotID are nullable and go out as null when unset; the status ID and
		/// time are always sent.
		/// </summary>
		[JsonProperty(PropertyName = "towJobID")]
		public long? towJobID { get; set; }

		[JsonProperty(PropertyName = "towJobStatusID")]
		public long towJobStatusID { get; set; }

	    [JsonProperty(PropertyName = "towJobStatusTime")]
	    public DateTime towJobStatusTime { get; set; }

		[JsonProperty(PropertyName = "towJobBootID")]
		public string towJobBootID { get; set; }

		[JsonProperty(PropertyName = "towJobDroppedFee")]
		public string towJobDroppedFee { get; set; }

		[JsonProperty(PropertyName = "towJobUnbootedFee")]
		public string towJobUnbootedFee { get; set; }

		[JsonProperty(PropertyName = "towJobLotID")]
		public long? towJobLotID { get; set; }

		/// <summary>
		/// Declared as a string, although the header comment lists it as long.
		/// </summary>
		[JsonProperty(PropertyName = "towJobTicketNumber")]
		public string towJobTicketNumber { get; set; }
		
		/// <summary>
		/// Capitalized on the wire as "DriverNotes", unlike the lower-case driverNotes in other
		/// payloads.
		/// </summary>
		[JsonProperty(PropertyName = "DriverNotes")]
		public string DriverNotes { get; set; }

		[JsonProperty(PropertyName = "GPS")]
		public GPSDataObject GPS { get; set; }

		public HandleTowJobStatusRequestPayload() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[HandleTowJobStatusRequestPayload:HandleTowJobStatusRequestPayload]");
			
			// GPS starts populated so every tow status update carries a location object.
			GPS = new GPSDataObject(true);
	    }
	}
}
