namespace QuameFen.Shared.Core.Models.LotManager.InventoryCheck
{
    /// <summary>
    /// A lot that an inventory check covers.
    /// </summary>
    public class SearchResultLot
    {
        public long ID { get; set; }
        public string Description { get; set; }
    }
}
