/*
 * Contract for sending one outbox message, with the outcome returned as an awaited bool.
 */
using System.Threading.Tasks;

namespace BririDex.Shared.Core.Database.Outbox
{
    public interface IOutboxSender
    {
        Task<bool> SendMessage(OutboxMessage oOutboxMessage);
    }
}
