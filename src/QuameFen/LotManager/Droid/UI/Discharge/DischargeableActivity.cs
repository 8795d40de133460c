/*
 * Hosts the discharge screen as a fragment activity. The base class drives the screen lifecycle
 * through the Uf* overrides. Only initialization does real work: it sets the action bar title and
 * inflates the layout. Populate, pause and cleanup only write trace entries.
 */
using System;
using System.Threading.Tasks;

using TinyIoC;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Runtime;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models.Types;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Common.NumericKeypad;
using BririDex.Shared.Droid.UI.Common.PromptUser;
using BririDex.Shared.Droid.UI.Graphics;

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Dialogs;
using QuameFen.Shared.Core.FileSystem;
using QuameFen.Shared.Core.Models.LotManager.Discharge;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Core.Settings;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Dropbox;
using QuameFen.LotManager.Droid.Services;
using QuameFen.LotManager.Droid.Utilities;
using QuameFen.LotManager.Droid.UI.Custom;
using QuameFen.LotManager.Droid.UI.Vehicle;
using QuameFen.LotManager.Droid.UI.Settings;
using QuameFen.LotManager.Droid.UI.Signature;
using QuameFen.LotManager.Droid.UI.Barcode;
using BririDex.Shared.Droid.UI.Common.Barcode;
using QuameFen.Shared.Core.Messenger;


namespace QuameFen.LotManager.Droid.UI.Discharge
{
  /// <summary>
  /// Because Orientation and ScreenSize are listed in ConfigurationChanges, rotating the device
  /// does not destroy and recreate the activity, so UfInitializeScreen is not rerun on a turn.
  /// </summary>
  [Activity(Label = "@string/discharge_dischargable_activity_title"
    , ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize
     )]
  public class DischargeableActivity : BaseFragmentActivity
  {
    public override void UfInitializeScreen(Bundle oBundle)
    {
      Logger.Trace("[DischargeableActivity:UfInitializeScreen]");

      // The title comes from the same string resource that the Activity attribute uses as its
      // label.
      ActionBar.Title = Resources.GetString(Resource.String.discharge_dischargable_activity_title);

      // All content comes from this layout resource; the activity itself creates no views.
      SetContentView(Resource.Layout.DischargableActivity);
    }

    /// <summary>
    /// Declared async but awaits nothing, so it completes at once; nothing is loaded for this
    /// screen here.
    /// </summary>
    public override async Task UfPopulateScreen()
    {
      Logger.Trace("[DischargeableActivity:UfPopulateScreen]");
    }

    public override void UfPauseScreen()
    {
      Logger.Trace("[DischargeableActivity:UfPauseScreen]");
    }

    public override void UfCleanupScreen()
    {
      Logger.Trace("[DischargeableActivity:UfCleanupScreen]");
    }
  }
}
