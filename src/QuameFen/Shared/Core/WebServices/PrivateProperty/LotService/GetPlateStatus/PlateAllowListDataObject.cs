/*
 * Describes one allow-list entry for a plate: vehicle and owner details, activation and expiry
 * dates, status flags, permit data, and the company, lot and property it belongs to. Unlike the
 * other data objects here, it derives from no base class and logs nothing in its constructor.
 */
using System;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.GetPlateStatus
{
	public class PlateAllowListDataObject
	{
		/// <summary>
		/// Each flag is a plain bool, so it reads false until set.
		/// </summary>
		public bool activeApprovalFlag { get; set; }
		public long licensePlateID { get; set; }
		public long purchaseLicensePlateID { get; set; }
		public string license { get; set; }
		public string licenseState { get; set; }
		public string firstName { get; set; }
		public string lastName { get; set; }
		public string name { get; set; }
		public string email { get; set; }
		public string address1 { get; set; }
		public string address2 { get; set; }
		public string year { get; set; }
		public string color { get; set; }
		public string phone { get; set; }
		public string make { get; set; }
		public string model { get; set; }
		public string vehicleDescription { get; set; }
		/// <summary>
		/// DateTime is a value type, so an entry never holds a null date; an unset date reads as
		/// DateTime.MinValue.
		/// </summary>
		public DateTime activationDate { get; set; }
		public DateTime activationDateAsString { get; set; }
		public DateTime expirationDate { get; set; }
		public DateTime expirationDateAsString { get; set; }
		public DateTime expirationDateAsPermit { get; set; }
		public DateTime expirationDateAsPermitAsString { get; set; }
		/// <summary>
		/// Unlike the other dates, this one is kept as a string, so nothing here parses it.
		/// </summary>
		public string approvedThroughDateAsString { get; set; }
		public bool guestFlag { get; set; }
		public bool expiredFlag { get; set; }
		public bool activeFlag { get; set; }
		public bool paidFlag { get; set; }
		public bool unpaidInGracePeriodFlag { get; set; }
		public bool preApprovalFlag { get; set; }
		public bool permitSelectedFlag { get; set; }
		public bool visitorFlag { get; set; }
		public bool cancelledFlag { get; set; }
		public string permitID { get; set; }
		public string permitNumber { get; set; }
		public long permitAssignmentID { get; set; }
		public string permitType { get; set; }
		public string entryType { get; set; }
		public string source { get; set; }
		public long companyID { get; set; }
		public string timezone { get; set; }
		public long lotID { get; set; }
		public long companyLotID { get; set; }
		public string lotName { get; set; }
		/// <summary>
		/// propertyID is an int, while lotID and companyLotID are long, so only values within int
		/// range fit here.
		/// </summary>
		public int propertyID { get; set; }
		public string propertyName { get; set; }
		public bool isDeleted { get; set; }


		/// <summary>
		/// Leaves every member at its type default: null strings, false flags, 0 IDs and
		/// DateTime.MinValue dates.
		/// </summary>
		public PlateAllowListDataObject()
		{
		}
	}
}
