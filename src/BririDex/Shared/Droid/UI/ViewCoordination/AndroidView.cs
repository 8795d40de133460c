using Android.Views;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace BririDex.Shared.Droid.UI.ViewCoordination
{
    /// <summary>
    /// An Android view as a member of a coordinated view group: shown is Visible, hidden is Gone.
    /// </summary>
    public class AndroidView : IPlatformView
    {
        public View View { get; set; }

        public bool Show()
        {
            if (View == null) return false;

            View.Visibility = ViewStates.Visible;
            return true;
        }

        public bool Hide()
        {
            if (View == null) return false;

            View.Visibility = ViewStates.Gone;
            return true;
        }

        /// <summary>
        /// True when both wrap the same Android view, so a view shared by several groups stays shown.
        /// </summary>
        public bool SamePlatformView(IPlatformView oView)
        {
            AndroidView oAndroidView = oView as AndroidView;

            return (oAndroidView != null) && (View != null) && ReferenceEquals(View, oAndroidView.View);
        }
    }
}
