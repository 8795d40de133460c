/*
 * One queued outbound message. Priority and LookupToken are indexed for Peek ordering and token
 * lookups, the payload, context and lookup are JSON text, and the attempt fields track failed
 * sends.
 */
using System;

using SQLite;

using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database.Outbox
{
    public class OutboxMessage : BaseTable
    {
        /* Properties */

        [PrimaryKey]
        [AutoIncrement]
        public int OutboxMessageId { get; set; }

        [Indexed]
        public OutboxMessagePriority Priority { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime LastAttemptedDate { get; set; }
        public int TotalAttempts { get; set; }
        public string MessageTypeName { get; set; }

        public string MessageJson { get; set; }
        public string ContextJson { get; set; }

        [Indexed]
        public string LookupToken { get; set; }
        public string LookupJson { get; set; }

        /* Constructors */

        public OutboxMessage() : base()
        {
        }

        /// <summary>
        /// Copies every column, including OutboxMessageId, so the copy still refers to the same
        /// stored row for Dequeue or SendFailed.
        /// </summary>
        public OutboxMessage(OutboxMessage oMessage)
        {
            OutboxMessageId = oMessage.OutboxMessageId;

            Priority = oMessage.Priority;
            CreatedDate = oMessage.CreatedDate;
            LastAttemptedDate = oMessage.LastAttemptedDate;
            TotalAttempts = oMessage.TotalAttempts;
            MessageTypeName = oMessage.MessageTypeName;

            MessageJson = oMessage.MessageJson;
            ContextJson = oMessage.ContextJson;
            LookupToken = oMessage.LookupToken;
            LookupJson = oMessage.LookupJson;
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
