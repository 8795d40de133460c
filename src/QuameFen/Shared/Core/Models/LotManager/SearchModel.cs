using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.Search;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// Vehicle search. Registered as a singleton by LotManagerApplication: the query, the results
    /// and the vehicle picked from them are shared by the search and vehicle screens.
    /// </summary>
    public class SearchModel : RangerModel
    {
        #region Members
        /// <summary>
        /// The vehicle picked from the results, or handed on from the pending or dischargeable list;
        /// every vehicle screen works on it.
        /// </summary>
        protected StorageJobSummary m_oSelectedVehicle;

        /// <summary>
        /// Set when a vehicle screen changed the selected vehicle, so the results search again.
        /// </summary>
        protected bool m_bSelectedVehicleInvalidated;

        public SearchQuery SearchQuery { get; set; }
        #endregion

        public SearchModel()
            : base()
        {
            Logger.Trace("[SearchModel:SearchModel]");
        }

        #region UI Handlers

        /// <summary>
        /// Remembers the vehicle picked from the results (also as the configuration's StorageJobID)
        /// and announces it (JobEvent.Selected), so that files taken now are stored against it.
        /// </summary>
        public async Task UISearchResultSelectedHandler(StorageJobSummary oSelected)
        {
            Logger.Trace("[SearchModel:UISearchResultSelectedHandler] oSelected=" + StringUtilities.ForceString(oSelected));

            m_oSelectedVehicle = oSelected;
            if (oSelected != null)
            {
                await SetConfigurationValue<long>(ConfigurationDataModel.STORAGE_JOB_ID, oSelected.JobID);

                JobEventMessage oMessage = new JobEventMessage();
                oMessage.JobEvent = JobEvent.Selected;
                oMessage.StorageJobID = oSelected.JobID;
                oMessage.Publish();
            }
        }

        /// <summary>
        /// The vehicle picked from the results; null when none.
        /// </summary>
        public Task<StorageJobSummary> GetSelectedVehicle()
        {
            Logger.Trace("[SearchModel:GetSelectedVehicle]");

            return Task.FromResult(m_oSelectedVehicle);
        }

        /// <summary>
        /// Marks the selected vehicle as changed, so the results search again.
        /// </summary>
        public void InvalidateSelectedVehicle()
        {
            Logger.Trace("[SearchModel:InvalidateSelectedVehicle]");

            m_bSelectedVehicleInvalidated = true;
        }

        /// <summary>
        /// True when the selected vehicle was changed since the last ask with bReset.
        /// </summary>
        public bool IsSelectedVehicleInvalidated(bool bReset)
        {
            bool bInvalidated = m_bSelectedVehicleInvalidated;
            if (bReset)
            {
                m_bSelectedVehicleInvalidated = false;
            }
            Logger.Trace("[SearchModel:IsSelectedVehicleInvalidated] bInvalidated=" + bInvalidated);

            return bInvalidated;
        }

        #endregion

        #region Search

        /// <summary>
        /// The stored vehicles that match SearchQuery.
        /// </summary>
        public async Task<ExecuteResult<List<StorageJobSummary>>> ExecuteSearch()
        {
            Logger.Trace("[SearchModel:ExecuteSearch] SearchQuery=" + StringUtilities.ForceString(SearchQuery));

            return await Search(SearchQuery ?? new SearchQuery(), 0);
        }

        /// <summary>
        /// Reads the selected vehicle again from the host, after a vehicle screen saved a change.
        /// </summary>
        public async Task<ExecuteResult<bool>> ExecuteRefresh()
        {
            ExecuteResult<bool> oResult = new ExecuteResult<bool>();
            Logger.Trace("[SearchModel:ExecuteRefresh]");

            if (m_oSelectedVehicle == null)
            {
                oResult.Success = true;
                return oResult;
            }

            ExecuteResult<List<StorageJobSummary>> oSearch = await Search(new SearchQuery(), m_oSelectedVehicle.JobID);
            oResult.Success = oSearch.Success;
            oResult.ErrorCode = oSearch.ErrorCode;
            oResult.ErrorMessage = oSearch.ErrorMessage;
            StorageJobSummary oVehicle = oSearch.Result?.FirstOrDefault();
            if (oSearch.Success && oVehicle != null)
            {
                m_oSelectedVehicle = oVehicle;
                oResult.Result = true;
            }
            Logger.Trace("[SearchModel:ExecuteRefresh] oResult=" + oResult.ToString());

            return oResult;
        }

        protected async Task<ExecuteResult<List<StorageJobSummary>>> Search(SearchQuery oQuery, long lJobID)
        {
            ExecuteResult<List<StorageJobSummary>> oResult = new ExecuteResult<List<StorageJobSummary>>();

            try
            {
                SearchRequestPayload oRequestPayload = new SearchRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                oRequestPayload.JobID = lJobID;
                oRequestPayload.ShowActive = oQuery.ShowActive;
                oRequestPayload.ShowPending = oQuery.ShowPending;
                oRequestPayload.VehicleBarcode = oQuery.VehicleBarcode;
                oRequestPayload.VehicleDescription = oQuery.VehicleDescription;
                oRequestPayload.VehicleLicense = oQuery.VehicleLicense;
                oRequestPayload.VehicleVINLast4 = oQuery.VehicleVINLast4;
                oRequestPayload.VehicleVIN = oQuery.VehicleVIN;

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<SearchRequest, SearchRequestPayload,
                    SearchResponse, SearchResponsePayload, SearchService, List<StorageJobSummary>>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        oExecuteResult.Result = oResponsePayload.Jobs ?? new List<StorageJobSummary>();
                        Logger.Trace("[SearchModel:Search:Success] Count=" + oExecuteResult.Result.Count);

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[SearchModel:Search] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[SearchModel:Search] oResult=" + oResult?.ToString());

            return oResult;
        }

        #endregion
    }
}
