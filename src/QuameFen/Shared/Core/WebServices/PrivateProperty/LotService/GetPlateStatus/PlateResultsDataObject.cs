/*
 * Summarizes a plate-status result: counts of permits and guest permits, whether each kind is
 * valid, and a status text.
 */
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.GetPlateStatus
{
    public class PlateResultsDataObject : BaseJsonObject
    {
        /// <summary>
        /// Counts are long and read 0 until set.
        /// </summary>
        public long PermitCount { get; set; }
        public long GuestPermitCount { get; set; }
        public bool ValidPermit { get; set; }
        public bool ValidGuestPermit { get; set; }
        public string StatusDescription { get; set; }


        public PlateResultsDataObject()
            : base()
        {
        }
    }
}
