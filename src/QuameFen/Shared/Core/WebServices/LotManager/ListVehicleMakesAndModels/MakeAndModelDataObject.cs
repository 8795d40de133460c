using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels
{
    /// <summary>
    /// One vehicle make and model pair; neither may be null.
    /// </summary>
    public class MakeAndModelDataObject : BaseJsonObject
    {
        public string Make { get; set; }
        public string Model { get; set; }


        public MakeAndModelDataObject()
            : base()
        {
            Logger.Trace("[MakeAndModelDataObject:MakeAndModelDataObject]");
        }
    }
}
