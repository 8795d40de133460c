/*
 * Abstract AndroidX fragment base that maps the fragment lifecycle onto the IUnifiedFrameworkForm
 * hooks. OnCreateView returns the view from UfPrepareForm, OnViewCreated runs UfInitializeForm
 * once per created view, and every OnResume awaits UfPopulateForm. While its view exists, the
 * fragment is registered by its Id and Guid with a hosting BaseFragmentActivity, whose refresh
 * path can call UfPopulateForm again. OnDestroyView unregisters it and clears the initialized
 * flag, so a recreated view is set up afresh. Subclasses opt into an options menu through three
 * action-bar hooks, and the view helpers forward to a BaseUiUtilities instance using the
 * fragment's root view.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Linq;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.EventLimiter;
using BririDex.Shared.Core.UI.UnifiedFramework;

using AndroidX.Fragment.App;

namespace BririDex.Shared.Droid.UI
{
	public abstract class BaseFragment : AndroidX.Fragment.App.Fragment, IUnifiedFrameworkForm
	{
		// Attributes
		public Guid Guid { get; } = Guid.NewGuid();

		// Constants
		protected const int MENU_NONE = 0;

		// Private properties
		protected EventLimiter EventLimiter { get; private set; }
		/// <summary>
		/// True from the end of the first OnViewCreated until OnDestroyView; it keeps registration
		/// and UfInitializeForm to once per created view.
		/// </summary>
		protected bool m_bInitialized = false;

		//-------------------------------------------------------------------
		// OnCreate
		//-------------------------------------------------------------------
		public override void OnCreate(Bundle savedInstanceState)
		{
			Logger.Trace("[BaseFragment:OnCreate]");

			EventLimiter = new EventLimiter(new TimeSpan(0, 0, 0, 0, 600));
			// HasActionBarMenu is a virtual call made during OnCreate, so overrides must not
			// depend on state that is set up later, such as views.
			HasOptionsMenu = HasActionBarMenu();

			base.OnCreate(savedInstanceState);
		}

		//-------------------------------------------------------------------
		// OnResume
		//-------------------------------------------------------------------
		public override async void OnResume()
		{
			Logger.Trace("[BaseFragment:OnResume]");

			// The base call runs synchronously before the first await, as Android requires it
			// within OnResume. Population then continues asynchronously, and the framework may get
			// control back before it finishes.
			base.OnResume();

			await UfPopulateForm();
		}

		//-------------------------------------------------------------------
		// OnCreateView
		//-------------------------------------------------------------------
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			Logger.Trace("[BaseFragment:OnCreateView]");
			// The base UfPrepareForm returns null, which Android treats as a fragment without a
			// view. In that case OnViewCreated, and with it refresh registration and
			// UfInitializeForm, never run unless a subclass overrides it.
			return UfPrepareForm(inflater, container, savedInstanceState);
		}

		//-------------------------------------------------------------------
		// OnViewCreated
		//
		// Declares what layout is to be used 
		// Gets view elements by ids
		// Sets event handlers
		//
		// This method is triggered after 
		// the fragment has been created from OnResume() call 
		// and before OnStart()
		//-------------------------------------------------------------------
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[BaseFragment:OnViewCreated]");

			base.OnViewCreated(view, savedInstanceState);

			// Guarded so that a second OnViewCreated without an OnDestroyView in between does not
			// register twice or rerun UfInitializeForm.
			if (m_bInitialized == false)
			{
				BaseFragmentActivity oBaseFragmentActivity = Activity as BaseFragmentActivity;

				if (oBaseFragmentActivity != null)
				{
					// Registration only happens under a BaseFragmentActivity; under any other host
					// the fragment is still initialized but is never refreshed by the activity.
					// The result is false when the (Id, Guid) pair is already listed.
					var bRegisteredForRefresh = oBaseFragmentActivity.RegisterFragmentForRefresh(this);
					Logger.Trace("[BaseFragment:OnViewCreated] bRegisteredForRefresh=" + bRegisteredForRefresh.ToString());
				}

				// Registration comes first, so the fragment is already in the activity's refresh
				// list while subclass initialization runs.
				UfInitializeForm(view, savedInstanceState);

				m_bInitialized = true;
			}

			Logger.Trace("[BaseFragment:OnViewCreated] Complete");
		}

		//-------------------------------------------------------------------
		// OnCreateOptionsMenu
		//-------------------------------------------------------------------
		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			Logger.Trace("[BaseFragment:OnCreateOptionsMenu]");

			// Both hooks must agree: a fragment that reports a menu but returns MENU_NONE falls
			// through to the base implementation and adds nothing. GetActionBarMenu is called
			// twice, so it should return the same value each time.
			if (HasActionBarMenu() == true && GetActionBarMenu() != BaseFragment.MENU_NONE)
			{
				inflater.Inflate(GetActionBarMenu(), menu);
			}
			else
			{
				base.OnCreateOptionsMenu(menu, inflater);
			}
		}

		//-------------------------------------------------------------------
		// OnOptionsItemSelected
		//-------------------------------------------------------------------
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Logger.Trace("[BaseFragment:OnOptionsItemSelected]");
			// The subclass hook sees the item first; the base only receives it when
			// HandleActionBarMenu returns false.
			return HandleActionBarMenu(item) || base.OnOptionsItemSelected(item);
		}

		//-------------------------------------------------------------------
		// OnDestroyView
		//-------------------------------------------------------------------
		public override void OnDestroyView()
		{
			base.OnDestroyView();
			Logger.Trace("[BaseFragment:OnDestroyView] View must be reinitiailized to be reused");

			// Mirrors the registration in OnViewCreated; the result is false when this pair was
			// not registered.
			BaseFragmentActivity oBaseFragmentActivity = Activity as BaseFragmentActivity;

			if (oBaseFragmentActivity != null)
			{
				var bRegisteredForRefresh = oBaseFragmentActivity.UnregisterFragmentForRefresh(this);
				Logger.Trace("[BaseFragment:OnDestroyView] bUnregisteredForRefresh=" + bRegisteredForRefresh.ToString());
			}

			// Resetting the flag lets the next OnViewCreated, for a rebuilt view, register again
			// and rerun UfInitializeForm.
			m_bInitialized = false;
		}

		//-------------------------------------------------------------------
		// HasActionBarMenu - return true if the form has an action bar menu
		//-------------------------------------------------------------------
		protected virtual bool HasActionBarMenu()
		{
			return false;
		}

		//-------------------------------------------------------------------
		// GetActionBarMenu - return action bar menu resource
		//-------------------------------------------------------------------
		protected virtual int GetActionBarMenu()
		{
			return BaseFragment.MENU_NONE;
		}

		//-------------------------------------------------------------------
		// HandleActionBarMenu - respond to action bar menu
		//-------------------------------------------------------------------
		protected virtual bool HandleActionBarMenu(IMenuItem oItem)
		{
			return false;
		}

		//-------------------------------------------------------------------
		// UfPrepareForm
		//-------------------------------------------------------------------
		public virtual View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[BaseFragment:UfPrepareForm]");

			return null;
		}

		//-------------------------------------------------------------------
		// UfInitializeForm
		//-------------------------------------------------------------------
		public virtual void UfInitializeForm(View oView, Bundle oBundle)
		{
			Logger.Trace("[BaseFragment:UfInitializeForm]");
		}

		//-------------------------------------------------------------------
		// UfPopulateForm
		//-------------------------------------------------------------------
		public async virtual Task UfPopulateForm()
		{
			Logger.Trace("[BaseFragment:UfPopulateForm]");
			// Task.Delay(0) returns an already completed task, so the base implementation finishes
			// synchronously. Overrides load their data here, because this runs on every resume and
			// on each activity refresh.
			await Task.Delay(0);
		}

		//-------------------------------------------------------------------
		// UfRefreshForm
		//-------------------------------------------------------------------
		public async virtual Task UfRefreshForm()
		{
			Logger.Trace("[BaseFragment:UfRefreshForm]");
			// Refresh and populate share one path, so overriding UfPopulateForm also changes what
			// a refresh does.
			await UfPopulateForm();
		}

		//-------------------------------------------------------------------
		// HandleEditorAction
		//-------------------------------------------------------------------
		protected void HandleEditorAction(object sender, Android.Widget.TextView.EditorActionEventArgs e)
		{
			Logger.Trace("[BaseFragment:HandleEditorAction] e.ActionId=" + e.ActionId.ToString());

			// Leaving Handled false reports the action as unconsumed, so the editor's own default
			// handling still runs after this.
			e.Handled = false;

			// Only the Go action hides the keyboard and calls KeyboardGo; Done, Next, Send and the
			// other actions pass through untouched.
			if (e.ActionId == ImeAction.Go)
			{
				Logger.Trace("[BaseFragment:HandleEditorAction] Send!");

				EditText oSelectedEditText = sender as EditText;

				var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
				imm.HideSoftInputFromWindow(oSelectedEditText.WindowToken, 0);

				// KeyboardGo runs after the keyboard is hidden and receives the field that fired
				// the action.
				KeyboardGo(oSelectedEditText);
			}
		}

		//-------------------------------------------------------------------
		// KeyboardGo
		//-------------------------------------------------------------------
		protected virtual void KeyboardGo(View oView)
		{
			Logger.Trace("[BaseFragment:KeyboardGo]");
		}

		//-------------------------------------------------------------------
		// GetUtilities
		//-------------------------------------------------------------------
		protected virtual BaseUiUtilities GetUtilities()
		{
			// A new utilities object is built on every helper call; override this to return a
			// subclass with extra behaviour.
			return new BaseUiUtilities();
		}

		//-------------------------------------------------------------------
		// GetTextViewValue
		//-------------------------------------------------------------------
		protected string GetTextViewValue(int iResourceID, string sDefault = "", bool onlyIfShown = false)
		{
			// View is the fragment's current root view, so these helpers look up resource ids only
			// inside this fragment and only while its view exists.
			return GetUtilities().GetTextViewValue(View, iResourceID, sDefault, onlyIfShown);
		}

		//-------------------------------------------------------------------
		// SetTextViewValue
		//-------------------------------------------------------------------
		protected bool SetTextViewValue(int iResourceID, string sValue, bool bCursorAtEnd = false)
		{
			return GetUtilities().SetTextViewValue(View, iResourceID, sValue, bCursorAtEnd);
		}

		//-------------------------------------------------------------------
		// ClearEditTextValues
		//-------------------------------------------------------------------
		protected int ClearEditTextValues(ViewGroup oRootView)
		{
			// Unlike the other helpers, this one takes its root explicitly, so it can clear a
			// sub-tree or another view.
			return GetUtilities().ClearEditTextValues(oRootView);
		}

		//-------------------------------------------------------------------
		// SetEditTextCursorPosition
		//-------------------------------------------------------------------	
		public bool SetEditTextCursorPosition(int iResourceID, bool bCursorAtEnd = false)
		{
			return GetUtilities().SetEditTextCursorPosition(View, iResourceID, bCursorAtEnd);
		}

		//-------------------------------------------------------------------
		// SetFocus
		//-------------------------------------------------------------------	
		public bool SetFocus(int iResourceID)
		{
			return GetUtilities().SetFocus(View, iResourceID);
		}

		//-------------------------------------------------------------------
		// GetSwitchValue
		//-------------------------------------------------------------------
		public bool GetSwitchValue(int iResourceID, bool bDefault)
		{
			return GetUtilities().GetSwitchValue(View, iResourceID, bDefault);
		}

		//-------------------------------------------------------------------
		// SetSwitchValue
		//-------------------------------------------------------------------
		public bool SetSwitchValue(int iResourceID, bool bValue, bool bDisabled = false)
		{
			return GetUtilities().SetSwitchValue(View, iResourceID, bValue, bDisabled);
		}

		//-------------------------------------------------------------------
		// HideKeyboard
		//-------------------------------------------------------------------
		protected bool HideKeyboard()
		{
			// Uses the host Activity rather than the fragment's view.
			return GetUtilities().HideKeyboard(Activity);
		}
	}
}
