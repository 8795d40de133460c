/*
 * Abstract FragmentActivity base that drives the IUnifiedFrameworkScreen hooks from the Android
 * lifecycle. OnCreate ends with UfInitializeScreen; OnResume awaits UfPopulateScreen and then,
 * once per instance, CheckPermissions; OnPause calls UfPauseScreen and OnDestroy calls
 * UfCleanupScreen. It keeps a list of (Id, Guid) pairs that BaseFragment adds in OnViewCreated and
 * removes in OnDestroyView. UfRefreshScreen repopulates the screen, then each listed fragment that
 * is still present with a matching Guid. Back presses pass through an event limiter and
 * BackButtonEnabled into NavigateUp, where Home and Exit reopen the static HomeActivity with
 * ClearTop and an exit flag that OnCreate reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using BririDex.Shared.Core.Platform;
using Shared.Legacy.Merged.Droid.Services.PermissionManager;
using Xamarin.Essentials;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.App;
using BririDex.Shared.Core.UI.UnifiedFramework;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.UI.EventLimiter;
using BririDex.Shared.Droid.UI.ViewCoordination;
using TinyIoC;

namespace BririDex.Shared.Droid.UI
{
	[Activity(Label = "BaseFragmentActivity")]
	public abstract class BaseFragmentActivity : FragmentActivity, IUnifiedFrameworkScreen
	{
		// Constants
		public enum NavigateUpTypeEnum
		{
			/// <summary>
			/// Normal only finishes this activity; Home also reopens HomeActivity, clearing the
			/// activities above it; Exit does the same and makes HomeActivity finish as well.
			/// </summary>
			Normal, Home, Exit
		};

		/// <summary>
		/// Key of the boolean intent extra that NavigateUp writes and OnCreate reads.
		/// </summary>
		protected const string IntentFlagExitApplication = "ExitApp";
		protected const int MENU_NONE = 0;

		// Properties
		protected NavigateUpTypeEnum NavigateUpType { get; set; }
		/// <summary>
		/// When false, hardware back presses are logged and otherwise ignored.
		/// </summary>
		public bool BackButtonEnabled { get; set; }
		/// <summary>
		/// Static, so one value is shared by every activity derived from this class; it must hold
		/// an activity type before Home or Exit navigation builds its intent.
		/// </summary>
		protected static Type HomeActivity { get; set; }
		/// <summary>
		/// Each pair is a fragment's Id and its per-instance Guid. The Guid lets a refresh skip a
		/// stale entry when FindFragmentById now returns a different instance under the same Id.
		/// The list is created in OnCreate; register and unregister do nothing while it is null.
		/// </summary>
		protected List<(int, Guid)> ChildFragmentIDs { get; set; }
		/// <summary>
		/// Per instance, so a recreated activity runs CheckPermissions again on its first resume.
		/// </summary>
		protected bool HaveCheckedPermissions { get; set; } = false;

		// Attributes
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
		/// <summary>
		/// Default-constructed, unlike the fragment's 600 ms limiter; back presses are tracked
		/// under the key object below.
		/// </summary>
		protected EventLimiter m_oEventLimiter = new EventLimiter();
		/// <summary>
		/// Used only as an identity key: its reference is what the limiter tracks for back presses.
		/// </summary>
		protected object m_oBackHardwareButton = new object();

		// Static
		protected static bool c_bApplicationInitialized = false;

		//-------------------------------------------------------------------
		// OnCreate
		//-------------------------------------------------------------------
		protected override void OnCreate(Bundle oBundle)
		{
			if (Application is BaseApplication baseApplication)
            {
				// When the application reports its root activity as not initialized and this
				// activity is not the root of its task, the activity is finished. Finish only
				// schedules closing, so the rest of OnCreate still runs.
				if (!baseApplication.IsRootActivityInitialized && !IsTaskRoot)
                {
					Logger.Trace("[BaseFragmentActivity:OnCreate] KILLING THE ACTIVITY");
					Finish();
                }
            }

			base.OnCreate(oBundle);

			// Xamarin.Essentials needs the current activity for its permission requests and other
			// platform calls; this must run before CheckAndRequestPermission is used.
			Xamarin.Essentials.Platform.Init(this, oBundle);

			Logger.Trace("[BaseFragmentActivity:OnCreate] Type=" + GetType().FullName);

			// Determine if the appliction should exit.
			if (Intent.GetBooleanExtra(BaseFragmentActivity.IntentFlagExitApplication, false) == true)
			{
				// Reached when NavigateUp(Exit) reopened HomeActivity with the flag set to true;
				// an activity launched without the extra reads the default false.
				Logger.Trace("[BaseFragmentActivity:OnCreate] EXITING THE APPLICATION");
				Finish();
			}

			// Initialize navigation
			NavigateUpType = NavigateUpTypeEnum.Normal;
			BackButtonEnabled = true;
			// Created before UfInitializeScreen, so fragments whose views are built during it can
			// already register; a recreated activity starts with an empty list.
			ChildFragmentIDs = new List<(int, Guid)>();

			// Calls the limiter once with the back-button key at creation and discards the result;
			// OnBackPressed later checks the same key.
			m_oEventLimiter.IsEventTooSoon(m_oBackHardwareButton);

			// Init Coordinator.
			m_oViewCoordinator.PlatformNavigation = new BririDex.Shared.Droid.UI.ViewCoordination.AndroidNavigation()
			{
				Activity = this,
			};

			// Runs last, after navigation and the coordinator are set up, so subclass
			// initialization can rely on them.
			UfInitializeScreen(oBundle);

			Logger.Trace("[BaseFragmentActivity:OnCreate] Complete");
		}


		//-------------------------------------------------------------------
		// CheckPermissions
		//-------------------------------------------------------------------
		protected virtual Task<bool> CheckPermissions()
		{
			// The base reports success without asking for anything; overrides request what the
			// screen needs, and OnResume does not use the result.
			return Task.FromResult(true);
		}


		//-------------------------------------------------------------------
		// OnRequestPermissionsResult
		//-------------------------------------------------------------------
		public override void OnRequestPermissionsResult(
			int requestCode,
			string[] permissions,
			[global::Android.Runtime.GeneratedEnum] Permission[] grantResults)
		{
			// Forwarding to Xamarin.Essentials lets its pending permission requests complete;
			// without it, an awaited CheckAndRequestPermission would not receive the user's
			// answer.
			Logger.Trace("[BaseFragmentActivity:OnRequestPermissionsResult]");

			// Pass to important utility!
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			// The rest of the codes
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		//-------------------------------------------------------------------
		// OnResume
		//-------------------------------------------------------------------
		protected async override void OnResume()
		{
			base.OnResume();

			Logger.Trace("[BaseFragmentActivity:OnResume] Type=" + GetType().FullName);

			// The screen is populated on every resume, before the first-resume permission check.
			await UfPopulateScreen();

			if (!HaveCheckedPermissions)
            {
				// The flag is set before the await, because a permission dialog pauses and resumes
				// the activity; the resume that follows does not start a second check.
				HaveCheckedPermissions = true;

				await CheckPermissions();
            }
		}


		//-------------------------------------------------------------------
		// OnPause
		//-------------------------------------------------------------------
		protected override void OnPause()
		{
			base.OnPause();

			Logger.Trace("[BaseFragmentActivity:OnPause] Type=" + GetType().FullName);

			UfPauseScreen();
		}


		//-------------------------------------------------------------------
		// OnStop
		//-------------------------------------------------------------------
		protected override void OnStop()
		{
			base.OnStop();

			Logger.Trace("[BaseFragmentActivity:OnStop] Type=" + GetType().FullName);
		}


		//-------------------------------------------------------------------
		// OnDestroy
		//-------------------------------------------------------------------
		protected override void OnDestroy()
		{
			// Subclass cleanup runs before base.OnDestroy, while the activity is still intact.
			UfCleanupScreen();

			base.OnDestroy();

			Logger.Trace("[BaseFragmentActivity:OnDestroy] Type=" + GetType().FullName);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// Handles when back hardware button is pressed.
		/// </summary>
		//-------------------------------------------------------------------
		public override void OnBackPressed()
		{
			// A press that comes too soon after the previous one is dropped before any other
			// check.
			if (m_oEventLimiter.IsEventTooSoon(m_oBackHardwareButton) == false)
			{
				if (BackButtonEnabled == true)
				{
					Logger.Trace("[BaseFragmentActivity:OnBackPressed] NavigateUpType=" + NavigateUpType.ToString());
					// The base OnBackPressed is never called, so NavigateUp, which always ends in
					// Finish, decides what back does.
					NavigateUp(NavigateUpType);
				}
				else
				{
					Logger.Trace("[BaseFragmentActivity:OnBackPressed] DISABLED");
				}
			}
			else
			{
				Logger.Trace("[BaseFragmentActivity:OnBackPressed] Event too soon");
			}
		}

		// Permissions Helpers
		#region PermissionChecks
		public async Task<bool> CheckCameraPermission()
		{
			// Shorthand for the generic check, using the Essentials camera permission and no
			// rationale.
			var hasCameraPermission = await CheckAndRequestPermission<Xamarin.Essentials.Permissions.Camera>();

			return hasCameraPermission;
		}

		/// <summary>
		/// The rationale pair defaults to (null, null). The result is true only for
		/// PermissionStatus.Granted; any other status gives false, as does a container without an
		/// IPermissionManagerService. Call it from the main thread, because elsewhere it throws
		/// before asking anything.
		/// </summary>
		protected async Task<bool> CheckAndRequestPermission<TPermission>((string title, string message) rationale = default)
			where TPermission : Xamarin.Essentials.Permissions.BasePermission, new()
		{
			var hasPermission = false;

			Logger.Trace("[BaseFragmentActivity:CheckAndRequestPermission] TPermission=" + typeof(TPermission).Name);
			Logger.Trace($"[BaseFragmentActivity:CheckAndRequestPermission] rationale={rationale}");

			if (MainThread.IsMainThread)
			{
				// If TryResolve finds no registration, hasPermission stays false, so a missing
				// service is reported as not granted rather than as an error.
				IPermissionManagerService oPermissionsManagerService;

				// Attempt to resolve.
				if (TinyIoCContainer.Current.TryResolve(out oPermissionsManagerService) == true)
				{
					// Check and request if for the permission.
					hasPermission = await oPermissionsManagerService.CheckAndRequestPermission<TPermission>(rationale) == Xamarin.Essentials.PermissionStatus.Granted;
				}
			}
			else
			{
				// Off the main thread the call is rejected with an exception instead of returning
				// false.
				Logger.Trace("[BaseFragmentActivity:CheckAndRequestPermission] ERROR - NOT ON MAIN THREAD");
				throw new Exception("[BaseFragmentActivity:CheckAndRequestPermission] ERROR - NOT ON MAIN THREAD");
			}

			Logger.Trace($"[BaseFragmentActivity:CheckAndRequestPermission] success={hasPermission}");

			return hasPermission;
		}
		#endregion

		#region ActionBarMenu
		//-------------------------------------------------------------------
		// OnCreateOptionsMenu
		//
		// Override this method and return a menu resource to have an option
		// menu 
		//
		//-------------------------------------------------------------------
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			// Subclasses choose a menu by returning a resource id from ShowActionBarMenu;
			// MENU_NONE inflates nothing, and only the base result is returned.
			int iOptionMenu = ShowActionBarMenu();

			if (iOptionMenu != BaseFragmentActivity.MENU_NONE)
			{
				MenuInflater.Inflate(iOptionMenu, menu);
			}

			return base.OnCreateOptionsMenu(menu);
		}

		//-------------------------------------------------------------------
		// ShowActionBarMenu
		//
		// Override this
		//-------------------------------------------------------------------
		protected virtual int ShowActionBarMenu()
		{
			return BaseFragmentActivity.MENU_NONE;
		}

		//-------------------------------------------------------------------
		// HandleActionBarMenu
		//
		// Override this
		//-------------------------------------------------------------------
		protected virtual bool HandleActionBarMenu(int iItemId)
		{
			return false;
		}

		//-------------------------------------------------------------------
		// OnOptionsItemSelected
		//-------------------------------------------------------------------
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// Only the item id reaches the subclass hook; ids it does not handle fall through to
			// the base.
			bool bHandled = HandleActionBarMenu(item.ItemId);

			// Delegate if not hadled.
			if (bHandled == false) bHandled = base.OnOptionsItemSelected(item);

			return bHandled;
		}
		#endregion

		#region INTERFACE IUnifiedFrameworkScreen
		//-------------------------------------------------------------------
		// UfInitializeScreen
		//-------------------------------------------------------------------
		public virtual void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[BaseFragmentActivity:UfInitializeScreen]");
		}

		//-------------------------------------------------------------------
		// UfPopulateScreen
		//-------------------------------------------------------------------
		public virtual async Task UfPopulateScreen()
		{
			Logger.Trace("[BaseFragmentActivity:UfPopulateScreen]");
			// An already completed delay, so the base implementation does no work and finishes
			// synchronously.
			await Task.Delay(0);
		}

		//-------------------------------------------------------------------
		// UfPauseScreen
		//-------------------------------------------------------------------
		public virtual void UfPauseScreen()
		{
			Logger.Trace("[BaseFragmentActivity:UfPauseScreen]");
		}

		//-------------------------------------------------------------------
		// UfCleanupScreen
		//-------------------------------------------------------------------
		public virtual void UfCleanupScreen()
		{
			Logger.Trace("[BaseFragmentActivity:UfCleanupScreen]");
		}

		//-------------------------------------------------------------------
		// UfRefreshScreen
		//-------------------------------------------------------------------
		public virtual async Task UfRefreshScreen()
		{
			Logger.Trace("[BaseFragmentActivity:UfRefreshScreen]");
			// The screen comes first, then the fragments one after another in registration order,
			// each awaited before the next.
			await UfPopulateScreen();
			await RefreshFragments();
		}

		//-------------------------------------------------------------------
		// DumpRegisteredFragments
		//-------------------------------------------------------------------
		public void DumpRegisteredFragments()
		{
			Logger.Trace("[BaseFragmentActivity:DumpRegisteredFragments] Refresh");

			foreach ((int, Guid) childFragment in ChildFragmentIDs)
			{
				Logger.Trace($"[BaseFragmentActivity:DumpRegisteredFragments] Refresh childFragment={childFragment}");
			}
		}

		//-------------------------------------------------------------------
		// RegisterFragmentForRefresh
		//-------------------------------------------------------------------
		public bool RegisterFragmentForRefresh(BaseFragment oFragment)
		{
			bool bSuccess = false;

			if (oFragment != null)
			{
				// A null fragment returns false without touching the list.
				bSuccess = RegisterFragmentForRefresh(oFragment.Id, oFragment.Guid);
			}

			return bSuccess;
		}

		//-------------------------------------------------------------------
		// RegisterFragmentForRefresh
		//-------------------------------------------------------------------
		public bool RegisterFragmentForRefresh(int fragmentId, Guid fragmentGuid)
		{
			bool bSuccess = false;

			if (ChildFragmentIDs != null)
			{
				// Duplicate pairs are rejected, so each pair appears in the list at most once.
				// Example: registering (5, G1) returns true, repeating it returns false, and a new
				// instance (5, G2) is added alongside it.
				if (ChildFragmentIDs.Contains((fragmentId, fragmentGuid)) == false)
				{
					ChildFragmentIDs.Add((fragmentId, fragmentGuid));
					bSuccess = true;
				}
			}

			Logger.Trace($"[BaseFragmentActivity:RegisterFragmentForRefresh] fragmentId={fragmentId}, fragmentGuid={fragmentGuid}");
			Logger.Trace($"[BaseFragmentActivity:RegisterFragmentForRefresh] bSuccess={bSuccess}");

			// Every change is followed by a trace of the full list.
			DumpRegisteredFragments();

			return bSuccess;
		}


		//-------------------------------------------------------------------
		// UnregisterFragmentForRefresh
		//-------------------------------------------------------------------
		public bool UnregisterFragmentForRefresh(BaseFragment oFragment)
		{
			bool bSuccess = false;

			if (oFragment != null)
			{
				bSuccess = UnregisterFragmentForRefresh(oFragment.Id, oFragment.Guid);
			}

			return bSuccess;
		}

		//-------------------------------------------------------------------
		// UnregisterFragmentForRefresh
		//-------------------------------------------------------------------
		public bool UnregisterFragmentForRefresh(int fragmentId, Guid fragmentGuid)
		{
			bool bSuccess = false;

			if (ChildFragmentIDs != null)
			{
				// Because registration rejects duplicates, Remove deletes the only matching pair.
				// The result is false when the pair is absent or the list is null.
				if (ChildFragmentIDs.Contains((fragmentId, fragmentGuid)) == true)
				{
					bSuccess = ChildFragmentIDs.Remove((fragmentId, fragmentGuid));
				}
			}

			Logger.Trace($"[BaseFragmentActivity:UnregisterFragmentForRefresh] fragmentId={fragmentId}, fragmentGuid={fragmentGuid}");
			Logger.Trace($"[BaseFragmentActivity:UnregisterFragmentForRefresh] bSuccess={bSuccess}");

			DumpRegisteredFragments();

			return bSuccess;
		}

		//-------------------------------------------------------------------
		// RefreshFragments
		//-------------------------------------------------------------------
		protected virtual async Task<bool> RefreshFragments()
		{
			return await RefreshFragments(ChildFragmentIDs);
		}

		//-------------------------------------------------------------------
		// RefreshFragments
		//-------------------------------------------------------------------
		protected virtual async Task<bool> RefreshFragments(List<(int, Guid)> oFragmentIDs)
		{
			bool bSuccess = false;
			int iExpectedCount = 0;
			int iActualCount = 0;

			Logger.Trace("[BaseFragmentActivity:RefreshFragments]");

			if (oFragmentIDs != null)
			{
				iExpectedCount = oFragmentIDs.Count;

				foreach ((int, Guid) oFragmentPair in oFragmentIDs)
				{
					int iFragmentID = oFragmentPair.Item1;
					Guid oFragmentGuid = oFragmentPair.Item2;

					Logger.Trace($"[BaseFragmentActivity:RefreshFragments] Refresh fragmentId={iFragmentID}, fragmentGuid={oFragmentGuid}");

					// FindFragmentById returns whatever fragment is now held under that id, which
					// may be another instance or not a BaseFragment. Only a BaseFragment with the
					// same Guid is repopulated; any other entry is skipped silently.
					BaseFragment oBaseFragment = SupportFragmentManager.FindFragmentById(iFragmentID) as BaseFragment;

					if (oBaseFragment != null)
					{
						bool bIsMatch = oBaseFragment.Guid == oFragmentGuid;
						Logger.Trace($"[BaseFragmentActivity:RefreshFragments] Refresh isGuidMatch={bIsMatch}");

						if (bIsMatch == true)
						{
							// Fragments are awaited one at a time, so a slow populate delays the
							// rest.
							await oBaseFragment.UfPopulateForm();

							iActualCount++;
						}
					}
				}
			}

			Logger.Trace($"[BaseFragmentActivity:RefreshFragments] iExpectedCount={iExpectedCount}");
			Logger.Trace($"[BaseFragmentActivity:RefreshFragments] iActualCount={iActualCount}");
			// The expected and actual counts only feed the trace: for example, three registered
			// pairs with one stale Guid give 3 against 2.
			bSuccess = iExpectedCount == iActualCount;
			Logger.Trace("[BaseFragmentActivity:RefreshFragments] bSuccess=" + bSuccess.ToString());

			return true;
		}

		#endregion

		#region EDITORACTIONHANDLER
		//-------------------------------------------------------------------
		// HandleEditorAction
		//-------------------------------------------------------------------
		protected void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			Logger.Trace("[BaseFragmentActivity:HandleEditorAction] e.ActionId=" + e.ActionId.ToString());

			// Reports the action as unconsumed, so the editor's default handling still runs.
			e.Handled = false;

			if (e.ActionId == ImeAction.Go)
			{
				Logger.Trace("[BaseFragmentActivity:HandleEditorAction] Send!");

				EditText oSelectedEditText = sender as EditText;

				var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
				// The keyboard is hidden from the field's window before KeyboardGo, so overrides
				// start with it closed; actions other than Go skip all of this.
				imm.HideSoftInputFromWindow(oSelectedEditText.WindowToken, 0);

				KeyboardGo(oSelectedEditText);
			}
		}

		//-------------------------------------------------------------------
		// KeyboardGo
		//-------------------------------------------------------------------
		protected virtual void KeyboardGo(View oView)
		{
			Logger.Trace("[BaseFragmentActivity:KeyboardGo]");
		}
		#endregion

		#region NAVIGATION
		//-------------------------------------------------------------------
		// NavigateDown
		//-------------------------------------------------------------------
		protected void NavigateDown(Type oActivityType)
		{
			NavigateDown(oActivityType, null);
		}

		private void NavigateDown(Type oActivityType, IParcelable oParameter)
		{
			// When a parameter is present, it travels as a Parcelable extra under the key
			// "parameter"; request code 0 is used for every launch.
			var intent = new Intent(this, oActivityType);

			if (oParameter != null)
			{
				intent.PutExtra("parameter", oParameter);
			}

			StartActivityForResult(intent, 0);
		}

		public void NavigateExit()
		{
			NavigateUp(NavigateUpTypeEnum.Exit);
		}

		public void NavigateUp()
		{
			NavigateUp(NavigateUpTypeEnum.Normal);
		}

		public void NavigateUp(NavigateUpTypeEnum eNavigateUpType)
		{
			Logger.Trace("[BaseFragmentActivity:NavigateUp] eNavigateUpType=" + eNavigateUpType.ToString());

			if (eNavigateUpType == NavigateUpTypeEnum.Home || eNavigateUpType == NavigateUpTypeEnum.Exit)
			{
				// ClearTop clears the activities above HomeActivity in the task. The extra is true
				// only for Exit, which tells HomeActivity to finish in its OnCreate.
				var intent = new Intent(ApplicationContext, HomeActivity);
				intent.AddFlags(ActivityFlags.ClearTop);
				intent.PutExtra(BaseFragmentActivity.IntentFlagExitApplication, (eNavigateUpType == NavigateUpTypeEnum.Exit));
				StartActivity(intent);
			}

			// Every mode finishes this activity; for Normal this is the only effect.
			Finish();
		}
		#endregion

		#region ALERT HANDLING
		protected void ShowErrorAlert(string sErrorMessage, string sErrorCode)
		{
			// Example: ("Timeout", null) yields the title Error and a message of "Message:
			// Timeout", a blank line, then "Id:Unknown"; a null message likewise becomes Unknown.
			string sTitle = "Error";
			var oMessageBuilder = new StringBuilder("Message: ");

			if (sErrorMessage != null)
			{
				oMessageBuilder.Append(sErrorMessage);
			}
			else
			{
				oMessageBuilder.Append("Unknown");
			}

			oMessageBuilder.Append("\n\n");
			oMessageBuilder.Append("Id:");

			if (sErrorCode != null)
			{
				oMessageBuilder.Append(sErrorCode);
			}
			else
			{
				oMessageBuilder.Append("Unknown");
			}

			ShowAlert(sTitle, oMessageBuilder.ToString());
		}

		protected void ShowAlert(string sTitle, string sMessage)
		{
			// Not cancelable, so back or a tap outside cannot close it; only the OK button does,
			// and its handler does nothing beyond the dialog's own dismissal.
			var alert = new AlertDialog.Builder(this);
			alert.SetTitle(sTitle)
			   .SetMessage(sMessage)
			   .SetCancelable(false)
			   .SetPositiveButton("OK", delegate { return; });

			alert.Create().Show();
		}
		#endregion

		#region VIEW & KEYBOARD HELPERS

		//-------------------------------------------------------------------
		// GetUtilities
		//-------------------------------------------------------------------
		protected virtual BaseUiUtilities GetUtilities()
		{
			// A new utilities object per call; override this to supply a subclass.
			return new BaseUiUtilities();
		}

		//-------------------------------------------------------------------
		// GetTextViewValue
		//-------------------------------------------------------------------
		protected string GetTextViewValue(int iResourceID, string sDefault, bool onlyIfShown = false)
		{
			// The content frame's first child is the layout given to SetContentView; before a
			// layout is set there is no such child, so call these helpers only after the layout is
			// set.
			global::Android.Views.View rootView = ((ViewGroup)FindViewById(global::Android.Resource.Id.Content)).GetChildAt(0);

			return GetUtilities().GetTextViewValue(rootView, iResourceID, sDefault, onlyIfShown);
		}

		//-------------------------------------------------------------------
		// SetTextViewValue
		//-------------------------------------------------------------------
		protected bool SetTextViewValue(int iResourceID, string sValue, bool bCursorAtEnd = false)
		{
			global::Android.Views.View rootView = ((ViewGroup)FindViewById(global::Android.Resource.Id.Content)).GetChildAt(0);

			return GetUtilities().SetTextViewValue(rootView, iResourceID, sValue, bCursorAtEnd);
		}

		//-------------------------------------------------------------------
		// ClearEditTextValues
		//-------------------------------------------------------------------
		protected int ClearEditTextValues(ViewGroup oRootView)
		{
			// Takes its root explicitly, unlike the lookups beside it.
			return GetUtilities().ClearEditTextValues(oRootView);
		}

		//-------------------------------------------------------------------
		// SetEditTextCursorPosition
		//-------------------------------------------------------------------	
		public bool SetEditTextCursorPosition(int iResourceID, bool bCursorAtEnd = false)
		{
			global::Android.Views.View rootView = ((ViewGroup)FindViewById(global::Android.Resource.Id.Content)).GetChildAt(0);

			return GetUtilities().SetEditTextCursorPosition(rootView, iResourceID, bCursorAtEnd);
		}

		//-------------------------------------------------------------------
		// SetFocus
		//-------------------------------------------------------------------	
		public bool SetFocus(int iResourceID)
		{
			global::Android.Views.View rootView = ((ViewGroup)FindViewById(global::Android.Resource.Id.Content)).GetChildAt(0);

			return GetUtilities().SetFocus(rootView, iResourceID);
		}

		//-------------------------------------------------------------------
		// HideKeyboard
		//-------------------------------------------------------------------
		protected bool HideKeyboard()
		{
			// Passes this activity itself as the context.
			return GetUtilities().HideKeyboard(this);
		}

		#endregion
	}
}
