namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Context stored with a queued patrol status change: the patrol and the status sent.
    /// </summary>
    public class PatrolStatusUpdateOutboxContext
    {
        public long PatrolJobID { get; set; }
        public string Status { get; set; }
    }
}
