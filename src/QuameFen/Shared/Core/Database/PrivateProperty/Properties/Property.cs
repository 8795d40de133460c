/*
 * Defines the SQLite row for one property, with a database-assigned local key, the indexed
 * PropertyID, its physical address, phone and optional coordinates, and the IDs and names of its
 * business unit and corporation.
 */
#pragma warning disable 1591 // add missing XML summary

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
	using BririDex.Shared.Core.Database;
	using SQLite;

	public class Property : BaseTable
	{
		/// <summary>
		/// Local key set by SQLite on insert; lookups use the indexed PropertyID instead.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int PropertyInternalID { get; set; }

		[Indexed]
		public long PropertyID { get; set; }

		public int CompanyId { get; set; }
		public string PhysicalAddressLine1 { get; set; }
		public string PhysicalAddressLine2 { get; set; }
		public string PhysicalCity { get; set; }
		public string PhysicalState { get; set; }
		public string PhysicalZip { get; set; }
		public string PhysicalPhone { get; set; }
		public double? PhysicalLatitude { get; set; }
		public double? PhysicalLongitude { get; set; }
		public string Name { get; set; }
		public int BusinessUnitID { get; set; }
		public string BusinessUnitName { get; set; }
		public int CorporationID { get; set; }
		public string CorporationName { get; set; }
	}
}
