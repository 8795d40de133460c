using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Widget;
using AndroidX.Fragment.App;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.UI.Lists
{
    /// <summary>
    /// Fills one spinner with a list of T; the spinner position indexes Data directly.
    /// </summary>
    public abstract class BaseSpinnerManager<T>
    {
        #region Members
        /// <summary>
        /// The activity the spinner lives in.
        /// </summary>
        public FragmentActivity Activity { get; protected set; }

        /// <summary>
        /// The spinner being filled.
        /// </summary>
        public Spinner Spinner { get; protected set; }

        /// <summary>
        /// The items shown, in spinner order; null until populated.
        /// </summary>
        public List<T> Data { get; set; }
        #endregion

        #region Construction
        public BaseSpinnerManager(FragmentActivity oActivity, Spinner oSpinner)
        {
            Logger.Trace("[BaseSpinnerManager:BaseSpinnerManager]");

            Activity = oActivity;
            Spinner = oSpinner;
        }
        #endregion

        #region Population
        /// <summary>
        /// Populates with nothing to select (the first item stays selected).
        /// </summary>
        public Task<bool> Populate()
        {
            return Populate(default(T));
        }

        /// <summary>
        /// Populates the spinner and selects the item matching oMatch, if any.
        /// </summary>
        public abstract Task<bool> Populate(T oMatch);

        /// <summary>
        /// The item at the spinner's selected position; default(T) when none.
        /// </summary>
        public virtual T GetSelected()
        {
            T oResult = default(T);

            int iPosition = (Spinner != null) ? Spinner.SelectedItemPosition : -1;
            if ((Data != null) && (iPosition >= 0) && (iPosition < Data.Count))
            {
                oResult = Data[iPosition];
            }

            return oResult;
        }
        #endregion
    }
}
