using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.CodeTables
{
    /// <summary>
    /// This is a bi-directional code table (i.e. it can provide a UI element value given a database value and vice versa)
    /// If you tap this code table, it will return a UserInterface element and if you supply the corresponding UserInterface element
    /// it will return the corresponding value.
    /// </summary>
    public class VehicleConditionSummaryDrivableCodeTable : CodeTable<string, string>
    {

        /// <summary>
        /// "DK" records an explicit unknown, distinct from no answer.
        /// </summary>
        public VehicleConditionSummaryDrivableCodeTable ()
			: base ()
        {
			this.Add (new CodeTableElement<string, string> ("Yes", "YES"));
			this.Add (new CodeTableElement<string, string> ("No", "NO"));
			this.Add (new CodeTableElement<string, string> ("Don't Know", "DK"));
        }
    }
}
