using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Droid.Integration.Camera;
using System;
using System.Threading.Tasks;

namespace QuameFen.Shared.Droid.UI.Common.Pictures
{
    public class RangerPictureGridActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerPictureGridActivity:UfInitializeScreen]");

            this.ActionBar.Title = this.Resources.GetString(Resource.String.PictureGridActivityTitle);
            this.SetContentView(Resource.Layout.PictureGridActivity);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerPictureGridActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerPictureGridActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerPictureGridActivity:UfCleanupScreen]");
        }

        /// <summary>
        /// Camera results come back to this activity and are handed to the shared camera helper.
        /// </summary>
        protected override void OnActivityResult(int iRequestCode, [GeneratedEnum] Result oResultCode, Intent data)
        {
            bool bHandled = false;

            Logger.Trace("[RangerPictureGridActivity:OnActivityResult] iRequestCode=" + iRequestCode);
            Logger.Trace("[RangerPictureGridActivity:OnActivityResult] oResultCode=" + oResultCode + "  (OK=" + (int)Result.Ok + ", Canceled=" + (int)Result.Canceled + ")");

            // The base handler runs first so its own result handling is not skipped when the
            // camera claims the request.
            base.OnActivityResult(iRequestCode, oResultCode, data);

            // Notes: To help defend against scalability issues, because of how we
            // use our little camera singleton, that uses a global container, we
            // do not have recycling of existing instances of our camera, across
            // multiple activities. Therefore, it is possible for a given camera
            // instance to be tied to an activity that was destroyed before the
            // camera call returned. Because of this, we need to let the camera
            // singleton know about UI events, to perform some assignments.
            AndroidCamera oCamera = global::TinyIoC.TinyIoCContainer.Current.Resolve<AndroidCamera>();
            if (oCamera != null)
            {
                // The helper decides from the request code whether this result is a camera result;
                // bHandled is only logged and never changes the flow.
                bHandled = oCamera.OnActivityResult(iRequestCode, oResultCode, data);
            }

            Logger.Trace("[RangerPictureGridActivity:OnActivityResult] bHandled=" + bHandled);
        }
    }
}
