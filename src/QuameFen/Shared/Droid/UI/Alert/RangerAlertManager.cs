using System;

using Android.App;
using Android.Widget;

using Xamarin.Essentials;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.Alert;

using QuameFen.Shared.Core.Models.AppAlerts;
using QuameFen.Shared.Core.UI.Alert;

namespace QuameFen.Shared.Droid.UI.Alert
{
    /// <summary>
    /// Shows the app's alerts on the current screen: a Timed alert as a toast (TimedAndLogged is
    /// also kept in the app alerts list), any other alert as a dialog the user closes with OK.
    /// High and Highest priorities keep a toast up longer.
    /// </summary>
    public class RangerAlertManager : IAlertManager<RangerAlertType>
    {
        #region Constructors

        public RangerAlertManager()
        {
            Logger.Trace("[RangerAlertManager:RangerAlertManager]");
        }

        #endregion

        #region IAlertManager

        /// <summary>
        /// Nothing is held between alerts, so there is nothing to refresh.
        /// </summary>
        public bool Refresh()
        {
            Logger.Trace("[RangerAlertManager:Refresh]");
            return true;
        }

        public bool Notify(string sTitle, string sMessage, RangerAlertType eNavigation, AlertPriority ePriority)
        {
            return Notify(sTitle, sMessage, eNavigation, ePriority, false);
        }

        /// <summary>
        /// Returns false when there is no screen to show the alert on. bAudible is only traced:
        /// no sound is played.
        /// </summary>
        public bool Notify(string sTitle, string sMessage, RangerAlertType eNavigation, AlertPriority ePriority, bool bAudible)
        {
            Logger.Trace("[RangerAlertManager:Notify] sTitle=" + sTitle + " eNavigation=" + eNavigation.ToString() + " ePriority=" + ePriority.ToString() + " bAudible=" + bAudible.ToString());

            bool bTimed = (eNavigation == RangerAlertType.Timed) || (eNavigation == RangerAlertType.TimedAndLogged);

            if (eNavigation == RangerAlertType.TimedAndLogged)
            {
                // Kept for the app alerts screen; the toast does not wait for it
                new AppAlertModel().Add(sTitle, sMessage).ContinueWith(oTask => Logger.Trace("[RangerAlertManager:Notify] Logged=" + (oTask.IsCompletedSuccessfully && oTask.Result).ToString()));
            }

            Activity oActivity = Platform.CurrentActivity;
            if (!bTimed && (oActivity == null))
            {
                Logger.Trace("[RangerAlertManager:Notify] No activity to show the dialog on");
                return false;
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (bTimed)
                    {
                        ToastLength eLength = (ePriority >= AlertPriority.High) ? ToastLength.Long : ToastLength.Short;
                        Toast.MakeText(oActivity ?? Application.Context, sTitle + "\n" + sMessage, eLength).Show();
                    }
                    else
                    {
                        new AlertDialog.Builder(oActivity)
                            .SetTitle(sTitle)
                            .SetMessage(sMessage)
                            .SetPositiveButton("OK", (sender, e) => {
                                Logger.Trace("[RangerAlertManager:Notify] OK Pressed");
                            })
                            .Show();
                    }
                }
                catch (Exception E)
                {
                    Logger.Trace("[RangerAlertManager:Notify] EXCEPTION E=" + E.ToString());
                }
            });

            return true;
        }

        #endregion
    }
}
