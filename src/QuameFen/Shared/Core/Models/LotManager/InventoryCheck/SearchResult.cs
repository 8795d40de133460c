using System;
using System.Collections.Generic;

namespace QuameFen.Shared.Core.Models.LotManager.InventoryCheck
{
    /// <summary>
    /// An open inventory check: its description, when it was opened and the lots it covers.
    /// </summary>
    public class SearchResult
    {
        public long ID { get; set; }
        public string Description { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<SearchResultLot> Lots { get; set; }

        public override string ToString()
        {
            return "ID=" + ID + " Description=" + Description + " CreatedDate=" + CreatedDate + " Lots=" + (Lots?.Count ?? 0);
        }
    }
}
