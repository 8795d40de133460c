/*
 * Turns a web-service error code into a forced logout. When the code is the session-closed value,
 * Handled starts LogoutActivity on the UI thread and returns true, so the caller can skip its own
 * alert.
 */
using System;

using Android.App;

using BririDex.Shared.Core.Diagnostics;
using QuameFen.LotManager.Droid.UI.Logout;


namespace QuameFen.LotManager.Droid.UI.Common
{
    public class WebServiceErrorHandler
    {
        public  const int ERROR_SESSION_CLOSED = -100;

        public static bool Handled(Activity oActivity, int iErrorCode)
        {
            bool bResult = false;

            Logger.Trace("[WebServiceErrorHandler:Handled] iErrorCode=" + iErrorCode);

            // Every other case returns false and starts nothing. For example, -100 with an
            // activity returns true, while -100 with a null activity returns false.
            if (iErrorCode == ERROR_SESSION_CLOSED && oActivity != null)
            {
                oActivity.RunOnUiThread(new Action(() => {
                    Android.Content.Intent intent = new Android.Content.Intent(oActivity, typeof(LogoutActivity));
                    intent.PutExtra("ForcedLogout", true);
                    oActivity.StartActivity(intent);
                    })            
                );
                bResult = true;
            }
            
            return bResult;
        }
    }
}
