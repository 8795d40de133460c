using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference {
	/// <summary>
	/// <code>
	/// {
	///   violationID: <long>,
	///   location: <long>
	///   path: <string>,
	///   description: <string>,
	///   label: <string>,
	///   GPS: GPSDataObject
	/// }
	/// 
	/// Notes:
	///  - If a properyKey is given, the server sends a OnViolationDocumentReferenceSaved to all connected user's clients with the
	///    given propertyKey in their session, including the requesters.
	/// </code>
	/// </summary>
	public class SaveDocumentReferenceRequestPayload : RangerRequestPayload    {
		[JsonProperty(PropertyName = "violationID")]
		public long violationID { get; set; }

	    [JsonProperty(PropertyName = "sessionID")]
		public long sessionID { get; set; }
		
		[JsonProperty(PropertyName = "location")]
		public long location { get; set; }

		[JsonProperty(PropertyName = "path")]
		public string path { get; set; }

	    [JsonProperty(PropertyName = "description")]
	    public string description { get; set; }

		[JsonProperty(PropertyName = "label")]
		public string label { get; set; }

		[JsonProperty(PropertyName = "GPS")]
		public GPSDataObject GPS { get; set; }

		public SaveDocumentReferenceRequestPayload() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveDocumentReferenceRequestPayload:SaveDocumentReferenceRequestPayload]");
			
			// Defaults mark the document as a violation photo with an empty label, so callers only
			// set violationID, sessionID and path.
			location = 1;
			description = "Violation photo";
			label = "";
			
			// GPS is created up front so the photo reference always carries a location object.
			GPS = new GPSDataObject(true);
	    }
	}
}
