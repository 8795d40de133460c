/*
 * Shows the signature-capture screen. On initialization it sets the action bar title from the
 * string resource and loads the Signature layout, while the populate, pause and cleanup steps only
 * write trace lines. The activity attribute declares that it handles orientation and screen-size
 * changes itself, so rotating the device does not recreate it and the loaded layout and its
 * contents stay in place.
 */
using System.Threading.Tasks;
/////////////////////////////////////////////////////////////////////
/// Android Base
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.Database;
using TinyIoC;
using BririDex.Shared.SignatureCapture;

namespace QuameFen.LotManager.Droid.UI.Signature
{
	[Activity(Label = "@string/signature_capture_activity_title", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]			
	public class SignatureActivity : BaseFragmentActivity
	{
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[SignatureActivity:UfInitializeScreen]");
            this.ActionBar.Title = this.Resources.GetString(Resource.String.signature_capture_activity_title);
            this.SetContentView(Resource.Layout.Signature);
        }

        /// <summary>
        /// Contains no await, so the returned task is already complete when the method returns.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[SignatureActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[SignatureActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[SignatureActivity:UfCleanupScreen]");
        }
	}
}
