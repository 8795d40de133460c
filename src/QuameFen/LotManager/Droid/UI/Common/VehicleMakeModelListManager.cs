/*
 * Fills two linked Android spinners, vehicle makes and the models of the chosen make, from
 * VehicleMakeModelModel, with a blank placeholder entry passed in for each list. Populate loads
 * the make list once and selects the requested make, then loads that make's models and selects the
 * requested model. The make spinner's selection handler is attached only after the first load and
 * skips the first event it gets, so that event does not reload the models and drop the requested
 * model. After that, each make change reloads the models. The selected-value getters turn a
 * placeholder back into an empty string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using BririDex.Shared.Droid.UI.Lists;

using QuameFen.Shared.Core.Models.LotManager;

namespace QuameFen.LotManager.Droid.UI.Common
{
	public class VehicleMakeModelListManager : BaseMasterDetailSpinnerManager<string, string>
	{
		/// <summary>
		/// Placeholder entries handed to the model for the top of each list; the getters compare
		/// against them, so they must match exactly.
		/// </summary>
		protected const string MASTER_BLANK_SELECTION = " <Make> ";
		protected const string DETAIL_BLANK_SELECTION = " <Model> ";

	    /// <summary>
	    /// Starts true so the first make selection event is ignored; it is cleared by that event
	    /// and never set again.
	    /// </summary>
	    protected bool bFirstItemChanged = true;

		//Initialization
		public VehicleMakeModelListManager(FragmentActivity oActivity, Spinner oMakeSpinner, Spinner oModelSpinner) : base(oActivity, oMakeSpinner, oModelSpinner)
		{
			Logger.Trace("[VehicleMakeModelListManager:VehicleMakeModelListManager]");
		}

		//Adapters...
		protected class MakeAdapter : BaseListCollectionAdapter<string>
		{
			/// <summary>
			/// Both adapters report the same layout resource id as their single view type.
			/// </summary>
			public override int GetItemViewType(int position)
			{
				return Resource.Layout.lm_master_item;
			}

			public override View PopulateView(int iPosition, View oView, ViewGroup parent)
			{
				Logger.Trace("[VehicleMakeModelListManager:MakeAdapter:PopulateView] m_oItems[iPosition]=" + StringUtilities.ForceString(this[iPosition]));
				TextView oTextView = oView.FindViewById<TextView>(Resource.Id.lm_master_label_text);
				if (oTextView != null)
				{
					oTextView.Text = StringUtilities.ForceString(this[iPosition]);
				}

				return oView;
			}
		}

		protected class ModelAdapter : BaseListCollectionAdapter<string>
		{
			public override int GetItemViewType(int position)
			{
				return Resource.Layout.lm_master_item;
			}

			public override View PopulateView(int iPosition, View oView, ViewGroup parent)
			{
				Logger.Trace("[VehicleMakeModelListManager:ModelAdapter:PopulateView] m_oItems[iPosition]=" + StringUtilities.ForceString(this[iPosition]));
				TextView oTextView = oView.FindViewById<TextView>(Resource.Id.lm_master_label_text);
				if (oTextView != null)
				{
					oTextView.Text = StringUtilities.ForceString(this[iPosition]);
				}

				return oView;
			}
		}

		//Events...
		private async void SpinnerMaster_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
            Logger.Trace("[VehicleMakeModelListManager:SpinnerMaster_ItemSelected] e.Position=" + e.Position);
            if (bFirstItemChanged)
            {
                bFirstItemChanged = false;
                Logger.Trace("[VehicleMakeModelListManager:SpinnerMaster_ItemSelected] IGNORED!");
                return;
            }

            // Loads the models for the newly picked make with no model to match, so the model
            // spinner starts at its first entry.
            await PopulateDetail(MasterData[e.Position], null);
		}

        //Populate - This method is invoked externally...
        public override async Task<bool> Populate(string sMake, string sModel)
        {
            bool bResult = false;

            // PopulateMaster returns false once MasterData is loaded, so a second call to Populate
            // loads nothing and returns false.
            if (await PopulateMaster(sMake, sModel))
            {
                bResult = await PopulateDetail(sMake, sModel);
            }

            return bResult;
        }

		protected async Task<bool> PopulateMaster(string sMake, string sModel)
		{
			bool bResult = false;

			Logger.Trace("[VehicleMakeModelListManager:PopulateMaster]");

			// The make list is loaded only on the first call, which also keeps the selection
			// handler from being attached twice.
			if (MasterData == null)
			{
				//Populate it...
				VehicleMakeModelModel oVehicleMakeModelModel = new VehicleMakeModelModel();
				MasterData = await oVehicleMakeModelModel.GetMakes(new List<string>() { MASTER_BLANK_SELECTION });

                Logger.Trace("[VehicleMakeModelListManager:PopulateMaster] this.MasterData.Count=" + MasterData.Count);

				int iSelection = 0;
				if (sMake != null)
				{
					// Exact, case-sensitive match; FindIndex gives -1 when nothing matches, which
					// leaves the selection at 0.
					int iMatch = MasterData.FindIndex(make => make.Equals(sMake));
                    Logger.Trace("[VehicleMakeModelListManager:PopulateMaster] iMatch=" + iMatch);
                    if (iMatch >= 0)
					{
						iSelection = iMatch;
					}
				}

				Logger.Trace("[VehicleMakeModelListManager:PopulateMaster] Update the UI");
				MakeAdapter oAdapter = new MakeAdapter() { AdapterData = MasterData, AdapterContext = Activity };
				MasterSpinner.Adapter = oAdapter;
				// Index 0 is already the new adapter's default position, so only a real match
				// needs SetSelection.
				if (iSelection > 0)
				{
				    MasterSpinner.SetSelection(iSelection);
				}
                // Attached after the initial selection is set, so the first event it gets is the
                // one bFirstItemChanged skips.
                MasterSpinner.ItemSelected += SpinnerMaster_ItemSelected;
    
				bResult = true;
			}

            Logger.Trace("[VehicleMakeModelListManager:PopulateMaster] Done");

            return bResult;
		}

		protected async Task<bool> PopulateDetail(string sMake, string sModel)
		{
            bool bResult = false;

			Logger.Trace("[VehicleMakeModelListManager:PopulateDetail] sMake=" + StringUtilities.ForceString(sMake));
			Logger.Trace("[VehicleMakeModelListManager:PopulateDetail] sModel=" + StringUtilities.ForceString(sModel));

			//Populate it...
			VehicleMakeModelModel oVehicleMakeModelModel = new VehicleMakeModelModel();
			// Unlike the make list, the model list is reloaded on every call, replacing the model
			// spinner's adapter.
			DetailData = await oVehicleMakeModelModel.GetModels(sMake, new List<string>() { DETAIL_BLANK_SELECTION });

            Logger.Trace("[VehicleMakeModelListManager:PopulateDetail] this.DetailData.Count=" + DetailData.Count);

			int iSelection = 0;
			if (sModel != null)
			{
				// For example, if sModel is not in the list, iMatch is -1 and the spinner stays on
				// its first entry.
				int iMatch = DetailData.FindIndex(model => model.Equals(sModel));
                Logger.Trace("[VehicleMakeModelListManager:PopulateDetail] iMatch=" + iMatch);
				if (iMatch >= 0)
				{
					iSelection = iMatch;
				}
			}

			Logger.Trace("[VehicleMakeModelListManager:PopulateDetail] Update the UI");
			MakeAdapter oAdapter = new MakeAdapter() { AdapterData = DetailData, AdapterContext = Activity };
			DetailSpinner.Adapter = oAdapter;
			if (iSelection > 0)
			{
				DetailSpinner.SetSelection(iSelection);
			}

		    bResult = true;

			Logger.Trace("[VehicleMakeModelListManager:PopulateDetail] Done");

            return bResult;
		}

		//Public Methods...
		public override string GetMasterSelected()
		{
			string sResult = base.GetMasterSelected();
			// Selecting the " <Make> " placeholder gives an empty string, so callers need not know
			// the placeholder text.
			if (sResult.Equals(MASTER_BLANK_SELECTION))
			{
				sResult = string.Empty;
			}

			return sResult;
		}

		public override string GetDetailSelected()
		{
			string sResult = base.GetDetailSelected();
			// Same mapping for the " <Model> " placeholder.
			if (sResult.Equals(DETAIL_BLANK_SELECTION))
			{
				sResult = string.Empty;
			}

			return sResult;
		}
	}
}
