/*
 * Carries one property's identity, address and coordinates, and its parent business unit and
 * corporation. LotDataObject repeats propertyID and propertyName, and it also repeats the business
 * unit and corporation fields. The two can therefore be joined on propertyID.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
    /// <summary>
    /// One property as sent by the lot service. physicalLatitude and physicalLongitude are strings
    /// such as "N 33.1" and "W 117.2".
    /// </summary>
    public class PropertyDataObject : BaseJsonObject
    {
        public long propertyID { get; set; }
        public string propertyName { get; set; }
        public string physicalAddress1 { get; set; }
        public string physicalCity { get; set; }
        public string physicalState { get; set; }
        public string physicalZip { get; set; }
        /// <summary>
        /// These coordinates are text that starts with a hemisphere letter. To use one as a number,
        /// the letter has to become a sign, so W 117.2 is longitude -117.2.
        /// </summary>
        public string physicalLatitude { get; set; }
        public string physicalLongitude { get; set; }
        public int businessUnitID { get; set; }
        public string businessUnitName { get; set; }
        public int corporationID { get; set; }
        public string corporationName { get; set; }


        public PropertyDataObject()
            : base()
        {
            Logger.Trace("[PropertyDataObject:PropertyDataObject]");
        }
    }
}
