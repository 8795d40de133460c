using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;

namespace QuameFen.Shared.Core.Models.Common
{
    /// <summary>
    /// Base of the app's background models: on construction it lets the subclass subscribe to
    /// the messenger events it works on.
    /// </summary>
    public class RangerBackgroundModel : BaseBackgroundModel
    {
        public RangerBackgroundModel()
            : base()
        {
            bool bSubscribed = SubscribeToMessengerEvents();
            Logger.Trace("[RangerBackgroundModel:RangerBackgroundModel] bSubscribed=" + bSubscribed.ToString());
        }

        /// <summary>
        /// Called once from the constructor, before the subclass constructor body runs.
        /// </summary>
        protected virtual bool SubscribeToMessengerEvents()
        {
            return true;
        }
    }
}
