/*
 * A data object for one violation type: lower-case properties holding ids as long, the order as a
 * nullable int, the rules and lot counts as strings, and two flags, plus a constructor that only
 * writes a trace line.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
    /// <summary>
    /// One violation type configured for a lot.
    /// </summary>
    public class ViolationTypeDataObject : BaseJsonObject
    {
        public long violationTypeID { get; set; }
        public long companyID { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Nullable, so an object can carry no order at all, which is kept apart from an order of
        /// 0.
        /// </summary>
        public int? order { get; set; }
        public string category { get; set; }
        public string rulesCount { get; set; }
        public string lotCount { get; set; }
        public bool warningTagRequiredPossibly { get; set; }
        public bool isDeleted { get; set; }


        public ViolationTypeDataObject()
            : base()
        {
            Logger.Trace("[ViolationTypeDataObject:ViolationTypeDataObject]");
        }
    }
}
