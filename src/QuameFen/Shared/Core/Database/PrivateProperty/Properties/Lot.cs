/*
 * Defines the SQLite row for one parking lot and formats its garage clearance for display. The row
 * keeps a database-assigned local key apart from the indexed LotID, CompanyLotID and PropertyID
 * used for lookups. It also copies the property, business unit and corporation names and IDs, and
 * holds waiting and violation summary counts with their timestamp.
 */
#pragma warning disable 1591 // add missing XML summary

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
	using QuameFen.Shared.Core.Database.PrivateProperty.Common;
	using BririDex.Shared.Core.Database;
	using SQLite;
	using System;
	using System.Text;

	public class Lot : BaseTable, ICompanyLotID
	{
		/// <summary>
		/// The local row key, which SQLite assigns on insert; it is separate from LotID.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int LotInternalID { get; set; }

		/// <summary>
		/// Indexed so lot rows can be looked up by this ID without a full table scan.
		/// </summary>
		[Indexed]
		public long CompanyLotID { get; set; }

		[Indexed]
		public long LotID { get; set; }

		[Indexed]
		public long PropertyID { get; set; }

		public long CompanyID { get; set; }
		public int Priority { get; set; }
		public string Name { get; set; }
		public string AccountID { get; set; }
		public bool PatrolFlag { get; set; }
		public int PatrolPriority { get; set; }
		public string Zone { get; set; }
		public bool TemporaryHoldFlag { get; set; }
		public DateTime? TemporaryHoldStartDate { get; set; }
		public DateTime? TemporaryHoldEndDate { get; set; }
		public bool ParkingGarageFlag { get; set; }
		public int? ParkingGarageHeightFeet { get; set; }
		public int? ParkingGarageHeightInches { get; set; }
		public bool PermitsRequiredFlag { get; set; }
		public bool LotSecurityFlag { get; set; }
		public bool CamerasFlag { get; set; }
		public bool GuardedFlag { get; set; }
		public bool GatedFlag { get; set; }
		public bool OtherSecurityFlag { get; set; }
		public string TruckEntryPreferredStreet { get; set; }
		public string CustomerPickupPreferredLot { get; set; }
		public string PoliceJurisdiction { get; set; }
		public string PoliceJurisdictionPhone { get; set; }
		public bool NumberedSpacesFlag { get; set; }
		/// <summary>
		/// Space and vehicle counts are stored as strings, not numbers.
		/// </summary>
		public string NumberOfSpaces { get; set; }
		public string NumberOfVehicles { get; set; }
		public string Notes { get; set; }
		public bool MappingAvailableFlag { get; set; }
		public string ScheduleDaysOfWeek { get; set; }
		public string SchedulePeriod { get; set; }
		public string PhysicalAddress { get; set; }
		public string PhysicalAddress1 { get; set; }
		public string PhysicalCity { get; set; }
		public string PhysicalState { get; set; }
		public string PhysicalZip { get; set; }
		public string PhysicalPhone { get; set; }
		public double? PhysicalLatitude { get; set; }
		public double? PhysicalLongitude { get; set; }
		public bool CorporateApprovalFlag { get; set; }
		public bool BusinessUnitApprovalFlag { get; set; }
		public bool PropertyApprovalFlag { get; set; }
		public string PropertyName { get; set; }
		public int BusinessUnitID { get; set; }
		public string BusinessUnitName { get; set; }
		public int CorporationID { get; set; }
		public string CorporationName { get; set; }
		public long SummaryCountWaiting { get; set; }
		public long SummaryCountViolation { get; set; }
		public DateTime SummaryCountTimestamp { get; set; }
		public string GateCode { get; set; }

		/// <summary>
		/// Builds the clearance text from three fields: when ParkingGarageFlag is false it returns
		/// "None" whatever the heights hold. When the flag is set but there are no feet it returns
		/// "Unknown". Otherwise it gives feet, then inches if present; for example, 12 feet and 1
		/// inch give "12 feet, 1 inch", and 1 foot with no inches gives "1 foot".
		/// </summary>
		public string GetFormattedParkingGarageHeight()
		{
			var builder = new StringBuilder();
			if (ParkingGarageFlag)
			{
				if (ParkingGarageHeightFeet.HasValue)
				{
					builder.Append(ParkingGarageHeightFeet.Value).Append(" ");
					// Only exactly 1 takes the singular, so 0 reads "0 feet".
					if (ParkingGarageHeightFeet.Value != 1)
						builder.Append("feet");
					else
						builder.Append("foot");
					// Inches are read only when feet are present, so inches alone still produce
					// "Unknown".
					if (ParkingGarageHeightInches.HasValue)
					{
						builder.Append(", ").Append(ParkingGarageHeightInches.Value).Append(" ");
						if (ParkingGarageHeightInches.Value != 1)
							builder.Append("inches");
						else
							builder.Append("inch");
					}
				}
				else
				{
					builder.Append("Unknown");
				}
			}
			else
			{
				builder.Append("None");
			}
			return builder.ToString();
		}
	}
}
