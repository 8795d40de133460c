/*
 * Holds the single company ID sent as SystemInfo with a logRangerEvent request. It is an int,
 * while ViolationDataObject carries companyID as a long.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common
{
    /// <summary>
    /// Which company the sending device belongs to.
    /// </summary>
    public class SystemInfoDataObject : BaseJsonObject
    {
        public int CompanyID { get; set; }


        public SystemInfoDataObject()
            : base()
        {
            Logger.Trace("[SystemInfoDataObject:SystemInfoDataObject]");
        }
    }
}
