using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database.VehicleMakesModels;
using QuameFen.Shared.Core.Models.Common;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// Vehicle makes and models for the make/model spinners, from the local table the login fills
    /// from the host (VehicleMakeModelDataModel).
    /// </summary>
    public class VehicleMakeModelModel : RangerModel
    {
        public VehicleMakeModelModel()
            : base()
        {
            Logger.Trace("[VehicleMakeModelModel:VehicleMakeModelModel]");
        }

        /// <summary>
        /// The items of oPrefix, then every make; sMake (the vehicle's own make) is added at the
        /// end when it is not in the table.
        /// </summary>
        public async Task<List<string>> GetMakes(List<string> oPrefix, string sMake = null)
        {
            Logger.Trace("[VehicleMakeModelModel:GetMakes]");

            VehicleMakeModelDataModel oDataModel = TinyIoCContainer.Current.Resolve<VehicleMakeModelDataModel>();
            List<VehicleMakeModel> oMakes = await oDataModel.QueryMakes();

            return Compose(oPrefix, oMakes.Select(m => m.Make), sMake);
        }

        /// <summary>
        /// The items of oPrefix, then every model of sMake; sModel is added at the end when it is
        /// not among them.
        /// </summary>
        public async Task<List<string>> GetModels(string sMake, List<string> oPrefix, string sModel = null)
        {
            Logger.Trace("[VehicleMakeModelModel:GetModels] sMake=" + (sMake ?? "NULL"));

            IEnumerable<string> oModels = new List<string>();
            if (!string.IsNullOrWhiteSpace(sMake))
            {
                VehicleMakeModelDataModel oDataModel = TinyIoCContainer.Current.Resolve<VehicleMakeModelDataModel>();
                oModels = (await oDataModel.QueryModels(sMake.Trim())).Select(m => m.Model);
            }

            return Compose(oPrefix, oModels, sModel);
        }

        protected static List<string> Compose(List<string> oPrefix, IEnumerable<string> oValues, string sExtra)
        {
            List<string> oResult = new List<string>();
            if (oPrefix != null)
            {
                oResult.AddRange(oPrefix);
            }

            List<string> oList = oValues.Where(v => !string.IsNullOrWhiteSpace(v)).Distinct().ToList();
            if (!string.IsNullOrWhiteSpace(sExtra) && !oList.Any(v => v.Trim().Equals(sExtra.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                oList.Add(sExtra.Trim());
            }
            oResult.AddRange(oList);

            Logger.Trace("[VehicleMakeModelModel:Compose] oResult.Count=" + oResult.Count);

            return oResult;
        }
    }
}
