/*
 * Request body for saving a patrol job's status: a context block, a status with its time, and a
 * GPS block, each under its own key.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;


namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus {
	/// <summary>
	/// <code>
	/// {
	///     "Context": {
	///         "Username":"<string>",
	///         "ID": 12,
	///     },
	///     "Status":{
	///         "status":"CLEAR",
	///         "statusTime":"2015-07-25T00:08:27.231Z"
	///     },
	///     "PropertyKey":"<string>",
	///     "GPS":{
	///         "source":"gps",
	///         "timeStamp":1437643085234,
	///         "coordinate":{
	///             "latitude":<double>,
	///             "longitude":<double>,
	///             "altitude":0,
	///             "accuracy":6.331999778747559,
	///             "altitudeAccuracy":0,
	///             "heading":""
	///         }
	///     }
	/// }
	/// </code>
	/// </summary>
	public class SaveStatusRequestPayload : RangerRequestPayload    {
		[JsonProperty(PropertyName = "Context")]
		public ContextDataObject Context { get; set; }

		[JsonProperty(PropertyName = "Status")]
		public StatusDataObject Status { get; set; }
		
		[JsonProperty(PropertyName = "GPS")]
		public GPSDataObject GPS { get; set; }

		public SaveStatusRequestPayload( ) {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveStatusRequestPayload:SaveStatusRequestPayload]");
			
			// All three parts are created here, so callers can set their fields without null
			// checks. StatusDataObject's constructor starts the status as an empty string and sets
			// statusTime to the construction time.
			Context = new ContextDataObject();
			// The "CLEAR" value in the summary example matches StatusDataObject.STATUS_CLEAR; the
			// other STATUS_ constants on that class are the remaining named values.
			Status = new StatusDataObject();
			GPS = new GPSDataObject(true);
	    }
	}
}
