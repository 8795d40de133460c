/*
 * Copies a code table into a spinner once, picks the row whose Code matches a given element, and
 * binds each row through a nested adapter that writes the element's Display into one TextView of a
 * layout supplied by the caller. Populate builds Data and the selected index on the calling
 * thread, then hands adapter creation and selection to the UI thread. GetSelected in the base
 * class later maps the spinner position back into Data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.UI.Lists
{
    /// <summary>
    /// Fills a spinner with the elements of a code table, showing each Display in the given row
    /// layout; a match is found by Code.
    /// </summary>
    public class CodeTableSpinnerManager<D, C> : BaseSpinnerManager<CodeTableElement<D, C>>
    {
        #region Members
        /// <summary>
        /// The elements to show.
        /// </summary>
        protected CodeTable<D, C> m_oCodeTable;

        /// <summary>
        /// The row layout and the TextView in it that shows the Display.
        /// </summary>
        protected int m_iItemLayoutResourceId;
        protected int m_iItemTextViewResourceId;
        #endregion

        #region Construction
        public CodeTableSpinnerManager(FragmentActivity oActivity, Spinner oSpinner, CodeTable<D, C> oCodeTable, int iItemLayoutResourceId, int iItemTextViewResourceId) : base(oActivity, oSpinner)
        {
            Logger.Trace("[CodeTableSpinnerManager:CodeTableSpinnerManager]");

            m_oCodeTable = oCodeTable;
            m_iItemLayoutResourceId = iItemLayoutResourceId;
            m_iItemTextViewResourceId = iItemTextViewResourceId;
        }
        #endregion

        #region BaseSpinnerManager
        /// <summary>
        /// Loads the code table once and selects the element whose Code equals oMatch.Code.
        /// Returns false when already loaded.
        /// </summary>
        public override async Task<bool> Populate(CodeTableElement<D, C> oMatch)
        {
            bool bSuccess = false;

            Logger.Trace("[CodeTableSpinnerManager:Populate]");

            // Data doubles as the loaded flag: a second call leaves the spinner unchanged and
            // returns false, and setting Data to null allows a reload.
            if (Data == null)
            {
                // A separate list, so the spinner positions stay fixed even if the code table
                // changes afterwards.
                Data = new List<CodeTableElement<D, C>>(m_oCodeTable);

                int iSelected = 0;
                if ((oMatch != null) && (oMatch.Code != null))
                {
                    // The first element with an equal Code wins: with codes A, B and C and a match
                    // coded B, iMatch is 1. No match gives -1 and leaves row 0.
                    int iMatch = Data.FindIndex(element => (element.Code != null) && element.Code.Equals(oMatch.Code));

                    Logger.Trace("[CodeTableSpinnerManager:Populate] iMatch=" + iMatch);
                    if (iMatch >= 0)
                    {
                        iSelected = iMatch;
                    }
                }

                // RunOnUiThread runs at once on the UI thread and is posted from any other thread,
                // so true may be returned before the adapter is set.
                Activity.RunOnUiThread(() =>
                {
                    Spinner.Adapter = new CodeTableAdapter()
                    {
                        AdapterData = Data,
                        AdapterContext = Activity,
                        ItemLayoutResourceId = m_iItemLayoutResourceId,
                        ItemTextViewResourceId = m_iItemTextViewResourceId
                    };
                    // A new adapter shows row 0 first, so only a later row needs SetSelection.
                    if (iSelected > 0)
                    {
                        Spinner.SetSelection(iSelected);
                    }
                });

                bSuccess = true;
            }

            return bSuccess;
        }
        #endregion

        #region CodeTableAdapter : BaseListCollectionAdapter<T>
        protected class CodeTableAdapter : BaseListCollectionAdapter<CodeTableElement<D, C>>
        {
            public int ItemLayoutResourceId { get; set; }
            public int ItemTextViewResourceId { get; set; }

            public override int GetItemViewType(int position)
            {
                // The layout id serves as the view type, which the base GetView inflates when no
                // row view is recycled.
                return ItemLayoutResourceId;
            }

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                TextView oTextView = oView.FindViewById<TextView>(ItemTextViewResourceId);
                if (oTextView != null)
                {
                    // A null element gives "", and so does a null Display through ForceString.
                    oTextView.Text = (this[iPosition] != null) ? StringUtilities.ForceString(this[iPosition].Display) : "";
                }

                return oView;
            }
        }
        #endregion
    }
}
