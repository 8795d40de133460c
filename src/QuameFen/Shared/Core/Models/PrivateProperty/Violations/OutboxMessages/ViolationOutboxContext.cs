namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages
{
    /// <summary>
    /// Context stored with a queued violation message; 0 for a violation not yet on the host.
    /// </summary>
    public class ViolationOutboxContext
    {
        public long ViolationID { get; set; }
    }
}
