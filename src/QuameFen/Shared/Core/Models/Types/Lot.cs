namespace QuameFen.Shared.Core.Models.Types
{
    /// <summary>
    /// A storage lot of the company, as the lot spinners show it.
    /// </summary>
    public class Lot
    {
        public long ID { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return Description ?? "";
        }
    }
}
