using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// The condition item being edited: the list screen fills it and the item editor reads it.
    /// Registered as a singleton by LotManagerApplication. An empty ID means a new item.
    /// </summary>
    public class VehicleConditionModel
    {
        #region Properties
        public string ID { get; set; }
        public string Section { get; set; }
        public string DamageLevel { get; set; }
        public string Notes { get; set; }
        #endregion Properties

        public VehicleConditionModel()
        {
            Logger.Trace("[VehicleConditionModel:VehicleConditionModel]");
        }
    }
}
