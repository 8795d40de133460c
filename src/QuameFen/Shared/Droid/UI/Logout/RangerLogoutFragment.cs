/*
 * Runs the logout on its own screen. The form starts with a busy indicator showing, performs the
 * logout once, then swaps to a content view with a message and an Exit button. Initialization must
 * run before population because it creates the session model the logout uses. A forced logout,
 * flagged by an intent extra, awaits a host logout directly. An ordinary one runs the session
 * logout on a thread-pool thread and branches to success or failure. Success closes the session's
 * screen handling, calls an overridable hook and shows the content. Failure shows a dialog unless
 * a shared error handler claims the error code.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.UI.ViewCoordination;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;

namespace QuameFen.Shared.Droid.UI.Logout
{
    public class RangerLogoutFragment : BririDex.Shared.Droid.UI.BaseFragment

    {
        /// <summary>
        /// Switches which of the two registered groups is visible, the content layout or the busy
        /// indicator; it is wired up in UfInitializeForm.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        protected SessionModel m_oSessionModel;
        /// <summary>
        /// Set after the first population, so later calls to UfPopulateForm do not start another
        /// logout.
        /// </summary>
        protected bool m_bLogoutInitiated;


        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerLogoutFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.ranger_fragment_logout, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerLogoutFragment:UfInitializeForm]");

            // Created here rather than at construction, so UfPopulateForm and the logout methods
            // depend on this method having run first.
            m_oSessionModel = new SessionModel();
            m_oSessionModel.UIOpenScreenHandler();

            // Base platform requirement
            new RangerActivityIndicatorBuilder(View)
                .SetTopLabel("Logging Out")
                .SetBottomLabel("Please Wait...");

            m_oViewCoordinator.PlatformNavigation = new BririDex.Shared.Droid.UI.ViewCoordination.AndroidNavigation()
            {
                Activity = (BririDex.Shared.Droid.UI.BaseFragmentActivity)Activity
            };
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content,
                new BririDex.Shared.Droid.UI.ViewCoordination.AndroidView() { View = View.FindViewById(Resource.Id.id_layout_content) },
                true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity,
                new BririDex.Shared.Droid.UI.ViewCoordination.AndroidView() { View = View.FindViewById(Resource.Id.activityIndicatorSmoke) },
                false));
            // The busy indicator is shown first. The content with the message and the Exit button
            // stays hidden until LogoutSuccess switches groups.
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

            TextView textView = view.FindViewById<TextView>(Resource.Id.textViewMessage);
            if (textView != null)
            {
                // The same intent extra that chooses the logout path also picks the message: the
                // forced text for a forced logout, the standard text otherwise.
                bool bForcedLogout = (((BririDex.Shared.Droid.UI.BaseFragmentActivity)Activity).Intent.GetBooleanExtra(RangerLogoutActivity.INTENT_FORCED_LOGOUT, false));
                if (bForcedLogout)
                {
                    textView.Text = Resources.GetString(Resource.String.ranger_logout_forced_content);
                }
                else
                {
                    // Standard Login Logout Button
                    textView.Text = Resources.GetString(Resource.String.ranger_logout_content);
                }
            }

            var buttonExit = View.FindViewById<Button>(Resource.Id.buttonExit);
            if (buttonExit != null)
            {
                buttonExit.Click += delegate {
                    // EventLimiter filters taps on this button that it judges too soon after an
                    // earlier one, so rapid repeated taps do not each request navigation.
                    if (!EventLimiter.IsEventTooSoon(buttonExit))
                    {
                        BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerLogoutFragment:UfInitializeForm:Click] Exit Clicked!");

                        // Return to previous screen (e.g. Login)
                        ((BririDex.Shared.Droid.UI.BaseFragmentActivity)Activity).NavigateUp(BririDex.Shared.Droid.UI.BaseFragmentActivity.NavigateUpTypeEnum.Exit);
                        
                        BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerLogoutFragment:UfInitializeForm:Click] Exit Requested");
                    }
                };
            }
        }

        public override async Task UfPopulateForm()
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerLogoutFragment:UfPopulateForm]");

            if (!m_bLogoutInitiated)
            {
                bool bForcedLogout = (((BririDex.Shared.Droid.UI.BaseFragmentActivity)Activity).Intent.GetBooleanExtra(RangerLogoutActivity.INTENT_FORCED_LOGOUT, false));
                if (bForcedLogout)
                {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerLogoutFragment:UfPopulateForm] Forced Logout");
                    // The forced path awaits the host logout and then reports success
                    // unconditionally; it has no failure branch.
                    await m_oSessionModel.HostLogout();
                    LogoutSuccess();
                }
                else
                {
                    // The ordinary path runs on a thread-pool thread. This is why LogoutSuccess
                    // and LogoutFailure switch their view changes back with RunOnUiThread.
                    System.Threading.ThreadPool.QueueUserWorkItem(o => { LogoutExecute(); });
                }

                m_bLogoutInitiated = true;
            }
        }

        protected void PerformLogout()
        {
            // LogoutPrepare as written always returns true, so the indicator is always shown and
            // the logout always queued.
            if (LogoutPrepare())
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

                System.Threading.ThreadPool.QueueUserWorkItem(o => { LogoutExecute(); });
            }
        }

        protected bool LogoutPrepare()
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerLogoutFragment:LogoutPrepare] Done");

            return true;
        }

        protected async Task LogoutExecute()
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace($"[RangerLogoutFragment:PerformLogin] ===============================================================");
            BririDex.Shared.Core.Diagnostics.Logger.Trace($"[RangerLogoutFragment:PerformLogin] Execute Logout...");

            ExecuteResult oResult = await m_oSessionModel.ExecuteLogout();

            BririDex.Shared.Core.Diagnostics.Logger.Trace($"[RangerLogoutFragment:PerformLogin] ...Logout Complete!!");
            BririDex.Shared.Core.Diagnostics.Logger.Trace($"[RangerLogoutFragment:PerformLogin] ===============================================================");
            BririDex.Shared.Core.Diagnostics.Logger.Trace($"[RangerLogoutFragment:PerformLogin] oResult= " + oResult);

            // The result decides the outcome. Success moves to the content view; otherwise the
            // error code and message go to LogoutFailure.
            if (oResult.Success)
            {
                LogoutSuccess();    
            }
            else
            {
                LogoutFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
        }

        protected void LogoutSuccess()
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace($"[RangerLogoutFragment:LogoutSuccess]");

            m_oSessionModel.UICloseScreenHandler();

            // The subclass hook runs before the content group is shown, on whichever thread called
            // LogoutSuccess. For an ordinary logout that is a thread-pool thread.
            HandleLogoutSuccess();

            Activity.RunOnUiThread(() =>
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            });

        }

        protected void LogoutFailure(int iErrorCode, string sErrorMessage)
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace($"[RangerLogoutFragment:LogoutFailure]");

            // When the shared error handler recognises the code, it takes over and no dialog is
            // shown here.
            if (!RangerWebServiceErrorHandler.Handled(Activity, iErrorCode))
            {
                Activity.RunOnUiThread(() => { 
                    
                    // Default Message
                    if (sErrorMessage == null || sErrorMessage.Length == 0)
                    {
                        sErrorMessage = GetString(Resource.String.ranger_logout_failure_message);
                    }

                    // The dialog is not cancelable, so OK is the only way out, and pressing it
                    // finishes the activity.
                    new Android.App.AlertDialog.Builder(Activity)
                    .SetTitle(Resource.String.ranger_logout_failure_title)
                    .SetMessage(sErrorMessage)
                    .SetCancelable(false)
                    .SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerLogoutFragment:LoginFailure] OK Pressed");
                        Activity.Finish();
                    }).Show();
                } );
            }

        }

        /// <summary>
        /// Overridable hook for subclasses to react to a completed logout; the base version only
        /// traces.
        /// </summary>
        protected virtual void HandleLogoutSuccess()
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace("[RangerLogoutFragment:HandleLogoutSuccess]");
        }

    }

}
