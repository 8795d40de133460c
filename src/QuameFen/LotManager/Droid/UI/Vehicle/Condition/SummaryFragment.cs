using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.Types;
using TinyIoC;
using System.Threading.Tasks;
using QuameFen.Shared.Core.Utilities;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition
{
    /// <summary>
    /// A simple [Fragment] subclass.
    /// </summary>
    public class SummaryFragment : BririDex.Shared.Droid.UI.BaseFragment
    {
        // == Properties ==
        /// <summary>
        /// The <see cref="ViewCoordinator"/> instance.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

        /// <summary>
        /// Called to prepare the form for display.  Returns the view to use to display the form.
        /// </summary>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[SummaryFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.vehicle_condition_summary_data, oContainer, false);
        }

        /// <summary>
        /// Called to initialize the form after the activity is created, and view is returned from UfPrepareForm().
        /// </summary>
        /// <param name="view">The view returned by UfPrepareForm().</param>
        /// <param name="savedInstanceState">The saved instance state.</param>
        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[SummaryFragment:UfInitializeForm]");

            Button oButtonEdit = View.FindViewById<Button>(Resource.Id.buttonSummaryDataEdit);
            if (oButtonEdit != null)
            {
                oButtonEdit.Click += (a, c) =>
                {
                    // Rapid taps would otherwise open more than one edit activity on top of each
                    // other.
                    if(!EventLimiter.IsEventTooSoon(oButtonEdit))
                    {
                        Logger.Trace("[SummaryFragment:UfInitializeForm] Edit Clicked!");

                        // The edit screen reads the selected vehicle from SearchModel, so no
                        // extras are passed in the intent.
                        Intent oIntent = new Intent(Activity, typeof(EditSummaryActivity));
                        StartActivity(oIntent);
                    }
                };

            }

           
        }

        /// <summary>
        /// Called to populate the form once the form is initialized.
        /// </summary>
        public override async System.Threading.Tasks.Task UfPopulateForm()
        {
            Logger.Trace("[SummaryFragment:UfPopulateForm]");

            // Get the selected vehicle
            StorageJobSummary oSelectedVehicle = await TinyIoCContainer.Current.Resolve<SearchModel>().GetSelectedVehicle();
            // With no selected vehicle the three text boxes keep their layout defaults.
            if (oSelectedVehicle != null)
            {
                VehicleConditionSummaryAssessmentCodeTable oCodeTableAssessment = new VehicleConditionSummaryAssessmentCodeTable();
                // Any code-table lookup with no match shows an empty string instead of failing.
                CodeTableElement<string, bool> oAssessment = oCodeTableAssessment.Match(oSelectedVehicle.DetailedAssessmentCompleteFlag);
                string sAssessment = oAssessment == null ? "" : oAssessment.Display;

                VehicleConditionSummaryDrivableCodeTable oCodeTableDrivable = new VehicleConditionSummaryDrivableCodeTable();
                // The drivable code is upper-cased before matching; a null DrivableType has no
                // match.
                CodeTableElement<string, string> oDrivable = oSelectedVehicle.DrivableType == null ? null : oCodeTableDrivable.Match(oSelectedVehicle.DrivableType.ToUpper());
                string sDrivable = oDrivable == null ? "" : oDrivable.Display;

                VehicleOverallDamageLevelCodeTable oCodeTableDamageLevel = new VehicleOverallDamageLevelCodeTable();
                // The raw damage level is mapped first, because the code table is keyed by the
                // mapped long value.
                CodeTableElement<string, long> oDamageLevel = oCodeTableDamageLevel.Match(VehicleOverallDamageLevelCodeTable.MapOverallDamageLevel(oSelectedVehicle.OverallDamageLevel));
                string sDamageLevel = oDamageLevel == null ? "" : oDamageLevel.Display;

                SetTextViewValue(Resource.Id.textBoxSummaryDataAssessement, sAssessment);
                SetTextViewValue(Resource.Id.textBoxSummaryDataDrivable, sDrivable);
                SetTextViewValue(Resource.Id.textBoxSummaryDataDamageLevel, sDamageLevel);
            }

        }
    }
}
