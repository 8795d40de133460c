using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// A vehicle's condition items and summary. Registered as a singleton by LotManagerApplication.
    /// </summary>
    public class VehicleConditionModel
    {
        public VehicleConditionModel()
        {
            Logger.Trace("[VehicleConditionModel:VehicleConditionModel]");
        }
    }
}
