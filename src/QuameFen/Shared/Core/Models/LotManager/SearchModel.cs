using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// Vehicle search. Registered as a singleton by LotManagerApplication.
    /// </summary>
    public class SearchModel
    {
        public SearchModel()
        {
            Logger.Trace("[SearchModel:SearchModel]");
        }
    }
}
