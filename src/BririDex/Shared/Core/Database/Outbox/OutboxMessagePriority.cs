/*
 * Outbox priorities where High has the smallest value; no member is 0, so
 * default(OutboxMessagePriority) matches none of them.
 */
namespace BririDex.Shared.Core.Database.Outbox
{
    public enum OutboxMessagePriority
    {
        High = 10,
        Normal = 20,
        Low = 30
    }
}
