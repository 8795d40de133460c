/*
 * UfPrepareForm inflates the layout, and UfInitializeForm then wires the controls and a view
 * coordinator that switches between the form (Content) and the indicator (Activity). The Login
 * button and the keyboard's Go both reach PerformLogin, which reads and checks the fields on the
 * UI thread before handing LoginExecute to a pool thread. LoginExecute awaits
 * SessionModel.ExecuteLogin and routes to LoginSuccess or LoginFailure. Both of those go back
 * through RunOnUiThread before they touch any view. The session model is created in
 * UfInitializeForm, so a log-in can only start after the form has been initialized.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;

namespace QuameFen.Shared.Droid.UI.Login
{
    /// <summary>
    /// The login form: user name, password and a Login button. The log-in runs on a pool thread
    /// behind the activity indicator; a problem is shown in the form's message line, and a
    /// successful log-in calls HandleLoginSuccess.
    /// </summary>
    public class RangerLoginFragment : BaseFragment
    {
        /// <summary>
        /// Holds the two view groups registered in UfInitializeForm; ShowGroup switches the screen
        /// between the form and the indicator.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        /// <summary>
        /// Created in UfInitializeForm, not here; LoginExecute uses it, so the form must be
        /// initialized before any log-in starts.
        /// </summary>
        protected SessionModel m_oSessionModel;

        /// <summary>
        /// Sent to the host with the credentials; set by the app's subclass.
        /// </summary>
        public SessionClientType ClientType { get; set; }

        /// <summary>
        /// In this class it is only written to the trace; the layout does not vary with it.
        /// </summary>
        public LoginViewType LoginType { get; set; }

        /// <summary>
        /// Passing false leaves oContainer untouched: the inflated view is only returned.
        /// </summary>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerLoginFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.ranger_fragment_login, oContainer, false);
        }

        /// <summary>
        /// Controls are found through the fragment's View property, not the view argument, so the
        /// inflated form must already be the fragment's view.
        /// </summary>
        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerLoginFragment:UfInitializeForm] LoginType=" + LoginType.ToString());

            m_oSessionModel = new SessionModel();

            // The builder is not kept once the two texts are set.
            new RangerActivityIndicatorBuilder(View)
                .SetTopLabel("Logging In")
                .SetBottomLabel("Please Wait...");

            // The explicit cast throws InvalidCastException if the host activity is not a
            // BaseFragmentActivity.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation()
            {
                Activity = (BaseFragmentActivity)Activity
            };
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content,
                new AndroidView() { View = View.FindViewById(Resource.Id.id_layout_content) },
                true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity,
                new AndroidView() { View = View.FindViewById(Resource.Id.activityIndicatorSmoke) },
                false));
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            // Hides the message line until there is something to report.
            ShowMessage(null);

            // Go on the password keyboard logs in, as the button does.
            EditText editTextPassword = View.FindViewById<EditText>(Resource.Id.editTextPassword);
            if (editTextPassword != null)
            {
                editTextPassword.EditorAction += HandleEditorAction;
            }

            Button buttonLogin = View.FindViewById<Button>(Resource.Id.buttonLogin);
            if (buttonLogin != null)
            {
                buttonLogin.Click += delegate
                {
                    // Clicks that the limiter reports as too soon are dropped, so they never reach
                    // PerformLogin.
                    if (!EventLimiter.IsEventTooSoon(buttonLogin))
                    {
                        Logger.Trace("[RangerLoginFragment:UfInitializeForm:Click] Login Clicked!");
                        PerformLogin();
                    }
                };
            }
        }

        /// <summary>
        /// Unlike the button, this path does not go through EventLimiter.
        /// </summary>
        protected override void KeyboardGo(View oView)
        {
            Logger.Trace("[RangerLoginFragment:KeyboardGo]");
            PerformLogin();
        }

        protected void PerformLogin()
        {
            // Only the user name is trimmed: spaces in a password are kept, and a password made
            // only of spaces passes the empty check.
            string sUserName = GetTextViewValue(Resource.Id.editTextUserName, "").Trim();
            string sPassword = GetTextViewValue(Resource.Id.editTextPassword, "");

            if (LoginPrepare(sUserName, sPassword))
            {
                ShowMessage(null);
                // The indicator replaces the form before the work is queued, so the form cannot be
                // used while the log-in runs.
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

                // The callback is an async void lambda: the work item ends at the first await, and
                // the rest of LoginExecute continues on whatever thread completes ExecuteLogin.
                System.Threading.ThreadPool.QueueUserWorkItem(async o => { await LoginExecute(sUserName, sPassword); });
            }
        }

        /// <summary>
        /// False, with the reason shown in the form, when a field is empty.
        /// </summary>
        protected bool LoginPrepare(string sUserName, string sPassword)
        {
            // Only the first problem is reported; for example, an empty user name together with an
            // empty password shows only the missing user name message.
            bool bReady = true;

            if (sUserName.Length == 0)
            {
                ShowMessage(GetString(Resource.String.ranger_login_missing_username));
                bReady = false;
            }
            else if (sPassword.Length == 0)
            {
                ShowMessage(GetString(Resource.String.ranger_login_missing_password));
                bReady = false;
            }

            Logger.Trace("[RangerLoginFragment:LoginPrepare] bReady=" + bReady);

            return bReady;
        }

        protected async Task LoginExecute(string sUserName, string sPassword)
        {
            Logger.Trace("[RangerLoginFragment:LoginExecute] Execute Login... sUserName=" + sUserName);

            // ClientType is read at this point, so it has to be set before the log-in starts.
            ExecuteResult oResult = await m_oSessionModel.ExecuteLogin(sUserName, sPassword, ClientType);

            Logger.Trace("[RangerLoginFragment:LoginExecute] oResult=" + oResult);

            if (oResult.Success)
            {
                LoginSuccess();
            }
            else
            {
                LoginFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
        }

        protected void LoginSuccess()
        {
            Logger.Trace("[RangerLoginFragment:LoginSuccess]");

            // LoginExecute can finish off the UI thread, so every view change goes through
            // RunOnUiThread.
            Activity.RunOnUiThread(() =>
            {
                // The password is not left in the form under the main screen.
                SetTextViewValue(Resource.Id.editTextPassword, "");
                // The form is shown again before HandleLoginSuccess runs, so a subclass that stays
                // on this screen finds it ready for another log-in.
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

                HandleLoginSuccess();
            });
        }

        protected void LoginFailure(int iErrorCode, string sErrorMessage)
        {
            // The error code is only traced; the message alone decides what the user sees.
            Logger.Trace("[RangerLoginFragment:LoginFailure] iErrorCode=" + iErrorCode);

            Activity.RunOnUiThread(() =>
            {
                // A failure without text falls back to the generic failure string, so the user
                // still sees a reason.
                if (string.IsNullOrEmpty(sErrorMessage))
                {
                    sErrorMessage = GetString(Resource.String.ranger_login_failure_message);
                }

                ShowMessage(sErrorMessage);
                // The fields are left as typed, so the user can correct them and try again.
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            });
        }

        /// <summary>
        /// Shows sMessage in the form's message line; null or empty hides the line.
        /// </summary>
        protected void ShowMessage(string sMessage)
        {
            // The null-conditional makes this do nothing when the fragment has no view, and a
            // layout without the message line is tolerated too.
            TextView textViewMessage = View?.FindViewById<TextView>(Resource.Id.textViewLoginMessage);
            if (textViewMessage != null)
            {
                textViewMessage.Text = sMessage ?? "";
                // Gone, rather than Invisible, means the hidden line takes up no space in the
                // layout.
                textViewMessage.Visibility = string.IsNullOrEmpty(sMessage) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Override to move on after a successful log-in; runs on the UI thread.
        /// </summary>
        protected virtual void HandleLoginSuccess()
        {
            // The default only traces, so the form simply stays on screen unless a subclass
            // overrides this.
            Logger.Trace("[RangerLoginFragment:HandleLoginSuccess]");
        }
    }
}
