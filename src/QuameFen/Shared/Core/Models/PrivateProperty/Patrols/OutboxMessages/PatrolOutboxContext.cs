namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Context stored with a queued patrol message.
    /// </summary>
    public class PatrolOutboxContext
    {
        public long PatrolJobID { get; set; }
    }
}
