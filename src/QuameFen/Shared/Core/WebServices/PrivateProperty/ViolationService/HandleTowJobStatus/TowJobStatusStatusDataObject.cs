/*
 * Status block of a tow-job status reply: a numeric status ID and its time. StatusTime is not
 * nullable, so a missing key leaves DateTime.MinValue.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using Newtonsoft.Json;
using BririDex.Shared.Core.Tasks;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
	public class TowJobStatusStatusDataObject : BaseJsonObject
    {
        [JsonProperty(PropertyName = "StatusID")]
        public long StatusID { get; set; }

        [JsonProperty(PropertyName = "StatusTime")]
        public DateTime StatusTime { get; set; }
    }
}
