/*
 * Status block sent with a patrol-job status save: a status string, whose named values are the
 * STATUS_ constants, and the time that status took effect.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using Newtonsoft.Json;
using BririDex.Shared.Core.Tasks;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus
{
	public class StatusDataObject : BaseJsonObject
	{
		public const string STATUS_ASSIGNED = "ASSIGNED";
		public const string STATUS_UNASSIGNED = "UNASSIGNED";
		public const string STATUS_ENROUTE = "ENROUTE";
		public const string STATUS_ARRIVED = "ARRIVED";
		public const string STATUS_CLEAR = "CLEAR";
		public const string STATUS_CANCEL = "CANCEL";

		[JsonProperty(PropertyName = "status")]
		public string status { get; set; }

		[JsonProperty(PropertyName = "statusTime")]
		public DateTime statusTime { get; set; }

		public StatusDataObject() {
			status = "";
			// Stamps the local time at construction. An object built early and sent later carries
			// that earlier time unless statusTime is reset.
			statusTime = DateTime.Now;
		}
	}
}
