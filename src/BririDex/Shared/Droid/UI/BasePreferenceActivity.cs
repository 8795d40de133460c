using Android.OS;
using Android.Preferences;

using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Droid;

namespace BririDex.Shared.Droid.UI
{
    /// <summary>
    /// The shared preference screen: shows the preferences of res/xml/preferences.xml. An app
    /// subclasses it so its manifest has a concrete activity for the screen.
    /// </summary>
    public class BasePreferenceActivity : PreferenceActivity
    {
        public BasePreferenceActivity() : base()
        {
            Logger.Trace("[BasePreferenceActivity:BasePreferenceActivity]");
        }

        protected override void OnCreate(Bundle oBundle)
        {
            base.OnCreate(oBundle);

            Logger.Trace("[BasePreferenceActivity:OnCreate] Type=" + GetType().FullName);

            ActionBar.Title = Resources.GetString(Resource.String.preferences_activity_title);

            AddPreferencesFromResource(Resource.Xml.preferences);
        }
    }
}
