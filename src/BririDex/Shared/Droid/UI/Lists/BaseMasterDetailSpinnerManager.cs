using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Widget;
using AndroidX.Fragment.App;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.UI.Lists
{
    /// <summary>
    /// Fills two linked spinners: a master list (M) and the detail list (D) of the master chosen.
    /// Spinner positions index MasterData and DetailData directly.
    /// </summary>
    public abstract class BaseMasterDetailSpinnerManager<M, D>
    {
        #region Members
        public FragmentActivity Activity { get; protected set; }
        public Spinner MasterSpinner { get; protected set; }
        public Spinner DetailSpinner { get; protected set; }

        /// <summary>
        /// The master items, in spinner order; null until populated.
        /// </summary>
        public List<M> MasterData { get; set; }

        /// <summary>
        /// The detail items of the current master, in spinner order.
        /// </summary>
        public List<D> DetailData { get; set; }
        #endregion

        #region Construction
        public BaseMasterDetailSpinnerManager(FragmentActivity oActivity, Spinner oMasterSpinner, Spinner oDetailSpinner)
        {
            Logger.Trace("[BaseMasterDetailSpinnerManager:BaseMasterDetailSpinnerManager]");

            Activity = oActivity;
            MasterSpinner = oMasterSpinner;
            DetailSpinner = oDetailSpinner;
        }
        #endregion

        #region Population
        /// <summary>
        /// Populates both spinners with nothing to select.
        /// </summary>
        public Task<bool> Populate()
        {
            return Populate(default(M), default(D));
        }

        /// <summary>
        /// Populates both spinners, selecting the master and detail that match, if any.
        /// </summary>
        public abstract Task<bool> Populate(M oMaster, D oDetail);

        /// <summary>
        /// The master item at the master spinner's selected position; default(M) when none.
        /// </summary>
        public virtual M GetMasterSelected()
        {
            int iPosition = (MasterSpinner != null) ? MasterSpinner.SelectedItemPosition : -1;

            return ((MasterData != null) && (iPosition >= 0) && (iPosition < MasterData.Count)) ? MasterData[iPosition] : default(M);
        }

        /// <summary>
        /// The detail item at the detail spinner's selected position; default(D) when none.
        /// </summary>
        public virtual D GetDetailSelected()
        {
            int iPosition = (DetailSpinner != null) ? DetailSpinner.SelectedItemPosition : -1;

            return ((DetailData != null) && (iPosition >= 0) && (iPosition < DetailData.Count)) ? DetailData[iPosition] : default(D);
        }
        #endregion
    }
}
