using QuameFen.Shared.Core.Models.Common;

namespace QuameFen.Shared.Core.Models.Outbox
{
    /// <summary>
    /// What one attempt to send an outbox message gave: whether it counts as sent (so it leaves the
    /// outbox) and the web service transaction it made, if any, for the app event log.
    /// </summary>
    public class OutboxResult
    {
        public bool Sent { get; set; }
        public TransactionMetaData TransactionMetaData { get; set; }


        public OutboxResult(bool bSent, TransactionMetaData oTransactionMetaData)
        {
            Sent = bSent;
            TransactionMetaData = oTransactionMetaData;
        }

        public override string ToString()
        {
            return "Sent=" + Sent + ", TransactionMetaData=" + (TransactionMetaData != null ? TransactionMetaData.ToString() : "null");
        }
    }
}
