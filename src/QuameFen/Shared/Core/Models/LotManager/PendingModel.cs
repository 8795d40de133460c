using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// Pending tows awaiting admission. Registered as a singleton by LotManagerApplication.
    /// </summary>
    public class PendingModel
    {
        public PendingModel()
        {
            Logger.Trace("[PendingModel:PendingModel]");
        }
    }
}
