/*
 * Context block that the violation calls return: the violation ID, status text and time, the
 * linked tow job ID, and two requirement flags.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using Newtonsoft.Json;
using BririDex.Shared.Core.Tasks;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common
{
	public class ViolationContextDataObject : BaseJsonObject
    {
        [JsonProperty(PropertyName = "ID")]
        public long ID { get; set; }

        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// StatusTime is nullable, so a reply without it leaves null instead of DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "StatusTime")]
        public DateTime? StatusTime { get; set; }

        /// <summary>
        /// TowJobID is an int here, while HandleTowJobStatusRequestPayload sends towJobID as a
        /// nullable long.
        /// </summary>
        [JsonProperty(PropertyName = "TowJobID")]
        public int TowJobID { get; set; }
        
        [JsonProperty(PropertyName = "WarningTagRequiredFlag")]
        public bool WarningTagRequiredFlag { get; set; }

        [JsonProperty(PropertyName = "PreapprovalRequiredFlag")]
        public bool PreapprovalRequiredFlag { get; set; }
    }
}
