using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
    /// <summary>
    /// One assigned space or permit of a lot. Names are PascalCase, unlike the other lot service
    /// objects; the ...AsString fields are the host's own text forms of the dates.
    /// </summary>
    public class AssignedSpaceDataObject : BaseJsonObject
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string License { get; set; }
        public string LicenseState { get; set; }
        public string AssignedSpace { get; set; }
        public bool GuestFlag { get; set; }
        public DateTime? SpaceActivationDate { get; set; }
        public string SpaceActivationDateAsString { get; set; }
        public DateTime? SpaceExpirationDate { get; set; }
        public string SpaceExpirationDateAsPermitAsString { get; set; }
        public DateTime? PlateActivationDate { get; set; }
        public string PlateActivationDateAsString { get; set; }
        public DateTime? PlateExpirationDate { get; set; }
        public string PlateExpirationDateAsPermitAsString { get; set; }


        public AssignedSpaceDataObject()
            : base()
        {
            Logger.Trace("[AssignedSpaceDataObject:AssignedSpaceDataObject]");
        }
    }
}
