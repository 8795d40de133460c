using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.CodeTables
{
    /// <summary>
    /// This is a bi-directional code table (i.e. it can provide a UI element value given a database value and vice versa)
    /// If you tap this code table, it will return a UserInterface element and if you supply the corresponding UserInterface element
    /// it will return the corresponding value.
    /// </summary>
    public class VehicleColorCodeTable : CodeTable<string, string>
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Display text and stored value are identical, so renaming a label also changes what gets
        /// saved.
        /// </summary>
        public VehicleColorCodeTable(bool bIncludeEmptyFirstItem = false)
            : base()
        {
            // Blank first item stores "" and sorts first with key -1.
            if (bIncludeEmptyFirstItem)
            {
                this.Add(new CodeTableElement<string, string>(" <Color> ", "", -1));
            }

            this.Add(new CodeTableElement<string, string>("Aqua", "Aqua"));
            this.Add(new CodeTableElement<string, string>("Beige", "Beige"));
            this.Add(new CodeTableElement<string, string>("Black", "Black"));
            this.Add(new CodeTableElement<string, string>("Blue", "Blue"));
            this.Add(new CodeTableElement<string, string>("Bronze", "Bronze"));
            this.Add(new CodeTableElement<string, string>("Brown", "Brown"));
            this.Add(new CodeTableElement<string, string>("Burgundy", "Burgundy"));
            this.Add(new CodeTableElement<string, string>("Cream", "Cream"));
            // Multi-word values keep their space and lower-case second word; stored data must
            // match exactly.
            this.Add(new CodeTableElement<string, string>("Dark blue", "Dark blue"));
            this.Add(new CodeTableElement<string, string>("Gold", "Gold"));
            this.Add(new CodeTableElement<string, string>("Gray","Gray"));
            this.Add(new CodeTableElement<string, string>("Green", "Green"));
            this.Add(new CodeTableElement<string, string>("Light blue", "Light blue"));
            this.Add(new CodeTableElement<string, string>("Light gray", "Light gray"));
            this.Add(new CodeTableElement<string, string>("Maroon", "Maroon"));
            this.Add(new CodeTableElement<string, string>("Orange", "Orange"));
            this.Add(new CodeTableElement<string, string>("Purple", "Purple"));
            this.Add(new CodeTableElement<string, string>("Red", "Red"));
            this.Add(new CodeTableElement<string, string>("Rose", "Rose"));
            this.Add(new CodeTableElement<string, string>("Silver", "Silver"));
            this.Add(new CodeTableElement<string, string>("Tan", "Tan"));
            this.Add(new CodeTableElement<string, string>("White", "White"));
            this.Add(new CodeTableElement<string, string>("Yellow", "Yellow"));
        }
        #endregion
    }
}
