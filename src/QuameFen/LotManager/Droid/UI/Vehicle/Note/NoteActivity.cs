/*
 * Hosts the vehicle notes screen: it sets the action bar title and loads the notes layout, and the
 * rest of the screen's behavior comes from that layout's contents. Its populate, pause and cleanup
 * hooks only write trace entries.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Note
{
    [Activity(Label = "@string/vehicle_note_activity_title", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class NoteActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle? oBundle)
        {
            Logger.Trace("[NoteActivity:UfInitializeScreen]");
            // ActionBar is assumed present, so this line throws under a theme with no action bar.
            // The title is set before the layout is loaded.
            ActionBar!.Title = Resources!.GetString(Resource.String.title_vehicle_notes);
            SetContentView(Resource.Layout.vehicle_note_screen);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[NoteActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[NoteActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[NoteActivity:UfCleanupScreen]");
        }
    }
}
