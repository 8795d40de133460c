/*
 * Maps the Yes and No answers of the condition summary to booleans, so a stored true shows as Yes
 * and a stored false as No.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Models.Common.ViolationNotice.Images;

namespace QuameFen.Shared.Core.CodeTables
{
    /// <summary>
    /// This is a bi-directional code table
    /// </summary>
    public class VehicleConditionSummaryAssessmentCodeTable : CodeTable<string, bool>
    {
        #region CONSTRUCTORS
        public VehicleConditionSummaryAssessmentCodeTable ()
			: base ()
        {
			this.Add (new CodeTableElement<string, bool> ("No", false));
			this.Add (new CodeTableElement<string, bool> ("Yes", true));
        }
        #endregion
    }

}
