/*
 * Lists the damage levels a single vehicle-condition item can be given, from None to Extensive.
 * The stored codes are the strings "10" to "50", and the third arguments run from 100 to 500.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Interfaces;
using QuameFen.Shared.Core.Models.Common.ViolationNotice.Images;

namespace QuameFen.Shared.Core.CodeTables
{
    /// <summary>
    /// This is a bi-directional code table
    /// </summary>
    public class VehicleConditionItemDamageLevelCodeTable : CodeTable<string, string>
    {
        #region CONSTRUCTORS
        public VehicleConditionItemDamageLevelCodeTable()
            : base()
        {
            // Codes are strings, not numbers, so compare them as text: "10" is None.
            this.Add(new CodeTableElement<string, string>("None", "10",100));
            this.Add(new CodeTableElement<string, string>("Minor/cosmetic", "20",200));
            this.Add(new CodeTableElement<string, string>("Moderate/body", "30",300));
            this.Add(new CodeTableElement<string, string>("Major/mechanical", "40",400));
            this.Add(new CodeTableElement<string, string>("Extensive", "50",500));
        }

        #endregion
    }
}
