using System.Collections.Generic;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.LotManager.Login;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// Values the login stored in the configuration, in the form the screens use.
    /// </summary>
    public class ConfigurationModel : RangerModel
    {
        public ConfigurationModel()
            : base()
        {
            Logger.Trace("[ConfigurationModel:ConfigurationModel]");
        }

        /// <summary>
        /// The company's lots (config LotList), headed by the items of oPrefix when given.
        /// </summary>
        public async Task<List<Lot>> GetLots(List<Lot> oPrefix)
        {
            List<Lot> oLots = new List<Lot>();
            if (oPrefix != null)
            {
                oLots.AddRange(oPrefix);
            }

            List<LotDataObject> oLotList = await GetConfigurationValue<List<LotDataObject>>(ConfigurationDataModel.LOT_LIST);
            if (oLotList != null)
            {
                foreach (LotDataObject oLot in oLotList)
                {
                    oLots.Add(new Lot { ID = oLot.ID, Description = oLot.Description });
                }
            }
            Logger.Trace("[ConfigurationModel:GetLots] oLots.Count=" + oLots.Count);

            return oLots;
        }
    }
}
