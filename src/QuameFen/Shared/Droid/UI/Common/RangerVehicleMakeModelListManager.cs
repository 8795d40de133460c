/*
 * Drives a linked pair of spinners, vehicle make over vehicle model, with lists loaded from
 * VehicleMakeModelModel. Populate fills the make list first, but only while MasterData is still
 * null, and then fills the model list for whichever make the master spinner ended up selecting.
 * Each list is seeded with a padded placeholder entry, and the GetMasterSelected and
 * GetDetailSelected overrides report that placeholder, or a null, as an empty string. Once the
 * make list is shown, its ItemSelected handler reloads the model list each time another make is
 * picked, skipping the first event.
 */
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI.Lists;
using QuameFen.Shared.Core.Models.LotManager;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QuameFen.Shared.Droid.UI.Common
{
    public class RangerVehicleMakeModelListManager : BaseMasterDetailSpinnerManager<string, string>
    {
        /// <summary>
        /// Placeholder entries seeded into the lists handed to the model; the surrounding spaces
        /// and angle brackets matter, because the selection getters compare against these exact
        /// strings.
        /// </summary>
        protected const string MASTER_BLANK_SELECTION = " <Make> ";
        protected const string DETAIL_BLANK_SELECTION = " <Model> ";
        /// <summary>
        /// Starts true so the first master ItemSelected event is ignored; nothing in this class
        /// sets it back to true.
        /// </summary>
        protected bool        bFirstItemChanged = true;

        public RangerVehicleMakeModelListManager(FragmentActivity oActivity, Spinner oMakeSpinner, Spinner oModelSpinner) : base(oActivity, oMakeSpinner, oModelSpinner)
        {
            Logger.Trace("[RangerVehicleMakeModelListManager:VehicleMakeModelListManager]");
        }

        /// <summary>
        /// Called when a item in the master spinner is selected.
        /// </summary>
        /// <param name="sender">Object that is calling this method.</param>
        /// <param name="e">Data associated with this event.</param>
        private async void SpinnerMaster_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Logger.Trace("[RangerVehicleMakeModelListManager:SpinnerMaster_ItemSelected] e.Position=" + e.Position);
            // The first event matches the selection PopulateMaster just set up, whose models
            // Populate already loads with the requested sModel; handling it would reload the
            // models with a null model and lose that selection.
            if (bFirstItemChanged)
            {
                bFirstItemChanged = false;
                Logger.Trace("[RangerVehicleMakeModelListManager:SpinnerMaster_ItemSelected] IGNORED!");
            }
            else
            {
                // MasterData is the same list the adapter shows, so e.Position indexes it
                // directly; the model is passed as null, so nothing beyond the first entry is
                // preselected in the new model list.
                await PopulateDetail(MasterData[e.Position], null);
            }
        }


        /// <summary>
        /// Returns false, and leaves both spinners as they are, when MasterData is already set,
        /// because PopulateMaster then does nothing.
        /// </summary>
        public override async Task<bool> Populate(string sMake, string sModel)
        {
            bool bSuccess = false;

            if (await PopulateMaster(sMake, sModel))
            {
                // When sMake is null the master lookup is skipped and PopulateDetail is asked for
                // models with a null make.
                if (sMake != null)
                {
                    // It's possible that we filtered a list, causing the Make
                    // selected to not exist in our list.. Therefore, we want to
                    // use the updated master selected value.
                    sMake = GetMasterSelected();
                }

                bSuccess = await PopulateDetail(sMake, sModel);
            }

            return bSuccess;
        }


        protected async Task<bool> PopulateMaster(string sMake, string sModel)
        {
            bool bSuccess = false;

            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster]");
            if (MasterData == null)
            {
                VehicleMakeModelModel oModel = new VehicleMakeModelModel();
                List<string>          oList = await oModel.GetMakes(new List<string>() { MASTER_BLANK_SELECTION }, sMake);

                MasterData = oList;
                Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster] this.MasterData.Count=" + this.MasterData.Count);

                // Calculate our state.
                int iSelected = 0;

                if (sMake != null)
                {
                    // Find a match.
                    int iMatch = this.MasterData.FindIndex(delegate(string make) { return make.Trim().ToLower().Equals(sMake.Trim().ToLower()); });

                    Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster] iMatch=" + iMatch);
                    if (iMatch >= 0)
                    {
                        iSelected = iMatch;
                    }
                }

                // Build our adapter.
                MakeAdapter oAdapter = new MakeAdapter();
                oAdapter.AdapterData    = this.MasterData;
                oAdapter.AdapterContext = Activity;

                // Update the UI.
                Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster] Update the UI");
                this.MasterSpinner.Adapter = oAdapter;
                // Index 0 is left to the spinner's default, so SetSelection runs only for a match
                // past the first entry, for example iMatch 3 gives SetSelection(3).
                if (iSelected > 0)
                {
                    this.MasterSpinner.SetSelection(iSelected);
                }

                // The handler is attached after the adapter and selection are set, and only on
                // this path, which runs only while MasterData was null, so one Populate call adds
                // it once.
                this.MasterSpinner.ItemSelected += this.SpinnerMaster_ItemSelected;

                bSuccess = true;
            }

            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateMaster] Done");
            return bSuccess;
        }

        /// <summary>
        /// Populates the detail.
        /// </summary>
        protected async Task<bool> PopulateDetail(string sMake, string sModel)
        {
            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] sMake=" + StringUtilities.ForceString(sMake));
            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] sModel=" + StringUtilities.ForceString(sModel));

            VehicleMakeModelModel oModel = new VehicleMakeModelModel();
            List<string>          oList  = await oModel.GetModels(sMake, new List<string>() { DETAIL_BLANK_SELECTION }, sModel);

            // Unlike MasterData, DetailData is replaced on every call, so each make change
            // rebuilds the model list and its adapter.
            this.DetailData = oList;
            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] this.DetailData.Count=" + this.DetailData.Count);


            // Calculate our state.
            int iSelected = 0;

            // Same trimmed, case-insensitive lookup as for makes; a model missing from the new
            // list leaves the spinner on the first entry.
            if (sModel != null)
            {
                // Find a match.
                int iMatch = this.DetailData.FindIndex(delegate(string model)
                {
                    return model.Trim().ToLower().Equals(sModel.Trim().ToLower());
                });

                Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] iMatch=" + iMatch);
                if (iMatch >= 0)
                {
                    iSelected = iMatch;
                }
            }


            // Build our adapter.
            MakeAdapter oAdapter = new MakeAdapter();
            // The model list is also rendered with MakeAdapter, which draws each string the same
            // way as ModelAdapter.
            oAdapter.AdapterData    = this.DetailData;
            oAdapter.AdapterContext = Activity;

            // Update the UI.
            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] Update the UI");
            this.DetailSpinner.Adapter = oAdapter;
            if (iSelected > 0)
            {
                this.DetailSpinner.SetSelection(iSelected);
            }

            Logger.Trace("[RangerVehicleMakeModelListManager:PopulateDetail] Done");
            return true;
        }

        /// <summary>
        /// Gets the master selected.
        /// </summary>
        /// <returns>The master selected.</returns>
        public override string GetMasterSelected()
        {
            string sResult = base.GetMasterSelected();

            // The comparison is exact and case-sensitive, so only the untouched placeholder "
            // <Make> " or a null becomes "", letting callers treat "no make chosen" as an empty
            // string.
            if ((sResult == null) || (sResult.Equals(MASTER_BLANK_SELECTION)))
            {
                sResult = "";
            }

            return sResult;
        }

        /// <summary>
        /// Gets the detail selected.
        /// </summary>
        /// <returns>The detail selected.</returns>
        public override string GetDetailSelected()
        {
            string sResult = base.GetDetailSelected();

            // Same rule for the model spinner: " <Model> " or null is returned as "".
            if ((sResult == null) || (sResult.Equals(DETAIL_BLANK_SELECTION)))
            {
                sResult = "";
            }

            return sResult;
        }

        #region Adapters.

        /// <summary>
        /// Shows each string of the list in the txtValue TextView, reporting the ListItemBasic
        /// layout id as the view type for every position.
        /// </summary>
        protected class MakeAdapter : BaseListCollectionAdapter<string>
        {
            public override int GetItemViewType(int position)
            {
                return Resource.Layout.ListItemBasic;
            }

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerVehicleMakeModelListManager:MakeAdapter:PopulateView] m_oItems[iPosition]=" + StringUtilities.ForceString(this[iPosition]));
                // A row view without txtValue is returned unchanged, so the row simply shows no
                // text rather than failing.
                TextView oViewText = oView.FindViewById<TextView>(Resource.Id.txtValue);
                if (oViewText != null)
                {
                    oViewText.Text = StringUtilities.ForceString(this[iPosition]);
                }

                return oView;
            }
        }

        protected class ModelAdapter : BaseListCollectionAdapter<string>
        {
            public override int GetItemViewType(int position)
            {
                return Resource.Layout.ListItemBasic;
            }

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerVehicleMakeModelListManager:ModelAdapter:PopulateView] m_oItems[iPosition]=" + StringUtilities.ForceString(this[iPosition]));
                TextView oViewText = oView.FindViewById<TextView>(Resource.Id.txtValue);
                if (oViewText != null)
                {
                    oViewText.Text = StringUtilities.ForceString(this[iPosition]);
                }

                return oView;
            }
        }

        #endregion
    }
}
