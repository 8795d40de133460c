using Android.App;
using Android.Content;
using Android.Runtime;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Droid.UI.Logout;

namespace QuameFen.Shared.Droid.UI.Common
{
    /// <summary>
    /// Maps web service error codes to app-wide actions.
    /// </summary>
    public class RangerWebServiceErrorHandler
    {
        /// <summary>
        /// To be used when a DTO result indicates an error.
        /// </summary>
        public const int ERROR_SESSION_CLOSED = -100;


        public RangerWebServiceErrorHandler()
        {
        }


        /// <summary>
        /// Given an activity and an error code/DTO, handle the error, as needed.
        /// </summary>
        /// <param name="oActivity">Activity.</param>
        /// <param name="iErrorCode">Error code.</param>
        /// <returns><c>true</c>, if the DTO error code was handled, otherwise <c>false</c></returns>
        public static bool Handled(Activity oActivity, int iErrorCode)
        {
            bool bHandled = false;     // Default outcome.

            Logger.Trace("[RangerWebServiceErrorHandler:Handled] iErrorCode=" + iErrorCode);
            if (iErrorCode == ERROR_SESSION_CLOSED)
            {
                // Without an activity nothing can be started, so the error is reported as
                // unhandled and the caller must deal with it.
                if (oActivity != null)
                {
                    // The navigation is posted to the UI thread, so this method may be called from
                    // a background thread. It returns true before the logout screen has started.
                    oActivity.RunOnUiThread(delegate()
                    {
                        // Start the logout activity, forcing a logout.
                        Intent oIntent = new Intent(oActivity, typeof(RangerLogoutActivity));
                        // Tells the logout screen that the logout was forced rather than chosen by
                        // the user.
                        oIntent.PutExtra("ForcedLogout", true);
                        oActivity.StartActivity(oIntent);
                    });

                    bHandled = true;
                }
            }

            return bHandled;
        }
    }
}
