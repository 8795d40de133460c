using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Models
{
    /// <summary>
    /// Base of the models that own a background task.
    /// </summary>
    public class BaseBackgroundModel
    {
        public BaseBackgroundModel()
        {
            Logger.Trace("[BaseBackgroundModel:BaseBackgroundModel]");
        }
    }
}
