using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager.InventoryCheck
{
    /// <summary>
    /// Inventory checks. Registered as a singleton by LotManagerApplication.
    /// </summary>
    public class InventoryCheckModel
    {
        public InventoryCheckModel()
        {
            Logger.Trace("[InventoryCheckModel:InventoryCheckModel]");
        }
    }
}
