using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;
using System;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus {

	/// <summary>
	/// <code>
	/// {
	///   violationID: <long>,
	///   username: <string>,
	///   status: <string>,
	///   statusTime: n/a,
	///   GPS: GPSDataObject
	/// }
	/// 
	/// Notes:
	///  - All Dates should be sent in the following format: "MM/dd/yyyy h:mm tt (z)"
	///  - If a properyKey is given, the server sends a OnViolationStatusUpdated to all connected user's clients with the
	///    given propertyKey in their session, including the requesters.
	/// </code>
	/// </summary>
	public class SaveStatusRequestPayload : RangerRequestPayload    {
		[JsonProperty(PropertyName = "violationID")]
		public long violationID { get; set; }

	    /// <summary>
	    /// Sent as a number; a default of 0 is sent when the caller does not set it.
	    /// </summary>
	    [JsonProperty(PropertyName = "sessionID")]
		public long sessionID { get; set; }
		
		[JsonProperty(PropertyName = "username")]
		public string username { get; set; }

		[JsonProperty(PropertyName = "status")]
		public string status { get; set; }

	    /// <summary>
	    /// Non-nullable, so an unset value goes out as DateTime.MinValue rather than being left
	    /// out.
	    /// </summary>
	    [JsonProperty(PropertyName = "statusTime")]
	    public DateTime statusTime { get; set; }

		[JsonProperty(PropertyName = "driverNotes")]
		public string driverNotes { get; set; }

		[JsonProperty(PropertyName = "GPS")]
		public GPSDataObject GPS { get; set; }

		public SaveStatusRequestPayload() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveStatusRequestPayload:SaveStatusRequestPayload]");
			
			// Ensures GPS is never null on the wire unless the caller clears it.
			GPS = new GPSDataObject(true);
	    }
	}
}
