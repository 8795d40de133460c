/////////////////////////////////////////////////////////////////////
/// Android Base
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views; //for View
using Android.Widget;
using BririDex.Shared.Droid.UI;

namespace QuameFen.LotManager.Droid.UI.Preference
{
    /// <summary>
    /// Preference screen for Lot Manager; all behaviour comes from BasePreferenceActivity, and the
    /// attribute gives Android the label it shows.
    /// </summary>
    [Activity(Label = "LotManagerPreferenceActivity")]
    public class LotManagerPreferenceActivity : BasePreferenceActivity
    {
        public LotManagerPreferenceActivity() : base()
        {
        }
    }
}
