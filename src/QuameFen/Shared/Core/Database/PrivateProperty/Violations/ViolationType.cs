/*
 * Defines the SQLite row for one violation type with a local key, indexed type and lot IDs, a
 * description, an optional sort order, a category and text counts.
 */
#pragma warning disable 1591 // add missing XML summary

namespace QuameFen.Shared.Core.Database.PrivateProperty.Violations
{
	using BririDex.Shared.Core.Database;
	using SQLite;

	public class ViolationType : BaseTable
	{
		[PrimaryKey, AutoIncrement]
		public int ViolationTypeInternalID { get; set; }

		[Indexed]
		public long ViolationTypeID { get; set; }

		[Indexed]
		public long CompanyLotID { get; set; }

		public long CompanyID { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// Nullable, so a type may have no order set.
		/// </summary>
		public int? Order { get; set; }
		public string Category { get; set; }
		public string RulesCount { get; set; }
		public string LotCount { get; set; }
		public bool WarningTagRequiredPossibly { get; set; }
		public bool IsDeleted { get; set; }

        public ViolationType() { }
	}
}
