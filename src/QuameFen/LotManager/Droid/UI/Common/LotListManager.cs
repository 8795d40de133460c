/*
 * Fills an Android Spinner with lots, once per manager. Populate fetches lots through a
 * ConfigurationModel, which can be seeded with one blank placeholder, and stores them in Data. It
 * then finds the index of a requested lot and binds a LotAdapter on the UI thread. Data is filled
 * only while it is null, so later calls leave the spinner alone and return false.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI.Lists;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.Types;

namespace QuameFen.LotManager.Droid.UI.Common
{
    public class LotListManager : BaseSpinnerManager<Lot>
    {
        #region Constants
        /// <summary>
        /// The text displayed when a blank selection is chosen.
        /// </summary>
        protected const String MASTER_BLANK_SELECTION = " <Lot> ";
        #endregion

        #region Members
        /// <summary>
        /// The value assoicated with an Invalid Lot Id.
        /// </summary>
        public const int INVALID_LOT_ID = 0;

        /// <summary>
        /// If blanks should be included.
        /// </summary>
        protected bool m_bIncludeBlank;
        #endregion

        #region BaseListManager<Lot>
        public LotListManager(FragmentActivity oActivity, Spinner oMainSpinner, bool bIncludeBlank) : base(oActivity, oMainSpinner)
        {
            Logger.Trace("[LotListManager:LotListManager]");

            m_bIncludeBlank = bIncludeBlank;
        }

        public override async System.Threading.Tasks.Task<bool> Populate(Lot oMatch)
        {
            bool blSuccess = false;

            Logger.Trace("[LotListManager:Populate]");

            // See if we have any data
            if (Data == null)
            {
                // Create default blank data
                List<Lot> oBlankData = null;
                if (m_bIncludeBlank)
                {
                    // The placeholder carries INVALID_LOT_ID and the MASTER_BLANK_SELECTION text;
                    // when bIncludeBlank is false, GetLots is given null instead of a list.
                    oBlankData = new List<Lot> { new Lot { Description = MASTER_BLANK_SELECTION, ID = INVALID_LOT_ID } };
                }

                // Get the Lots
                ConfigurationModel oModel = new ConfigurationModel();
                List<Lot> m_oMasterDataList = await oModel.GetLots(oBlankData);
                Data = m_oMasterDataList;

                Logger.Trace("[LotListManager:Populate] m_oMasterDataList.Count=" + Data.Count);

                // Determine Match
                int iSelected = 0;
                if (oMatch != null)
                {
                    // FindIndex compares IDs only, so any Lot object with the same ID matches; if
                    // that ID sits at index 3, iSelected becomes 3, while a missing ID gives -1
                    // and leaves iSelected at 0.
                    int iMatch = Data.FindIndex(lot => lot.ID == oMatch.ID);

                    Logger.Trace("[LotListManager:Populate] iMatch=" + iMatch);

                    if (iMatch >= 0)
                    {
                        iSelected = iMatch;
                    }
                }

                // Populate the Spinner
                Activity.RunOnUiThread(() =>
                {
                    Logger.Trace("[LotListManager:Populate] Upadate the UI");

                    // Adapter creation and selection are posted to the UI thread because spinner
                    // views may only be touched there; blSuccess is set before this posted work
                    // has run.
                    LotAdapter oAdapter = new LotAdapter()
                    {
                        AdapterData = Data,
                        AdapterContext = Activity,
                    };
                    Spinner.Adapter = oAdapter;

                    // Set the selected text (the Adapter will use when applicable)
                    if (iSelected > 0)
                    {
                        // Index 0 is the spinner's default after a new adapter, so only a non-zero
                        // match needs an explicit selection.
                        Spinner.SetSelection(iSelected);
                    }
                });

                blSuccess = true;
            }

            Logger.Trace("[LotListManager:Populate] Done");

            return blSuccess;
        }
        #endregion

        #region LotAdapter : BaseListCollectionAdapter<T>
        protected class LotAdapter : BaseListCollectionAdapter<Lot>
        {
            public override int GetItemViewType(int position)
            {
                // Every position reports the same layout id as its view type, so all rows are
                // treated as one kind.
                return Resource.Layout.lotmgr_list_spinner_item_textonly;
            }

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[LotListManager:LotAdapter:PopulateView] m_oItems[iPosition]=" + this[iPosition].ForceString());

                // Set the value
                TextView oTextView = oView.FindViewById<TextView>(Resource.Id.text1);
                if (oTextView != null)
                {
                    // A null entry at this position shows as empty text instead of throwing.
                    oTextView.Text = this[iPosition] != null ? this[iPosition].Description.ForceString() : "";
                }

                return oView;
            }
        }
        #endregion
    }
}
