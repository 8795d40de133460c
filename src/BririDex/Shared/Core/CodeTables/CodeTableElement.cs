using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.CodeTables
{
    /// <summary>
    /// One entry of a CodeTable. Values are set only by the constructor or subclasses.
    /// </summary>
    public class CodeTableElement<D, C>
    {
        /// <summary>
        /// Gets the display.
        /// </summary>
        /// <value>The display.</value>
        public D Display { get; protected set; }

        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <value>The code.</value>
        public C Code { get; protected set; }

        /// <summary>
        /// Gets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        public int SortOrder { get; protected set; }

        /// <summary>
        /// SortOrder defaults to 0; CodeTable does not sort by it.
        /// </summary>
        public CodeTableElement(D oDisplay, C oCode):this(oDisplay,oCode,0)
        {
        }

        public CodeTableElement(D oDisplay, C oCode, int iSortOrder)
        {
            this.Display = oDisplay;
            this.Code = oCode;
            this.SortOrder = iSortOrder;
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }

    }
}
