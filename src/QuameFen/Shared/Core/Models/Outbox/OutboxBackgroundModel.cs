using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models.Outbox;

namespace QuameFen.Shared.Core.Models.Outbox
{
    /// <summary>
    /// The app's outbox: messages added here are stored and later handed to the IOutboxSender
    /// registered in TinyIoC under the message's full type name.
    /// </summary>
    public class OutboxBackgroundModel : BaseOutboxBackgroundModel
    {
        public OutboxBackgroundModel()
            : base()
        {
            Logger.Trace("[OutboxBackgroundModel:OutboxBackgroundModel]");
        }
    }
}
