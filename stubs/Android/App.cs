// Stand-in of the Android host: Android.App (Application, Activity and its stack, ActionBar,
// AlertDialog, the manifest attributes) and AndroidHost, the part the device drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
		public bool LargeHeap { get; set; }
		public bool Debuggable { get; set; }
		public bool AllowBackup { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Name { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public bool Exported { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1
	}

	public class Application : ContextWrapper
	{
		public Application()
		{
		}

		public Application(IntPtr javaReference, JniHandleOwnership transfer)
		{
		}

		/// <summary>The running application (Android's Application.Context).</summary>
		public static Context Context { get { return AndroidHost.Application; } }

		public virtual void OnCreate()
		{
		}
	}

	public class ActionBar : Java.Lang.Object
	{
		public string Title { get; set; }
		public string Subtitle { get; set; }
		public bool IsShowing { get; private set; } = true;
		public void Show() { IsShowing = true; }
		public void Hide() { IsShowing = false; }
		/// <summary>
		/// Does nothing in this stub; on Android it shows the up affordance next to the title.
		/// </summary>
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
	}

	/// <summary>An activity: a screen on the host's activity stack (see AndroidHost).</summary>
	public class Activity : ContextWrapper
	{
		internal enum State { None, Created, Started, Resumed, Destroyed }

		private readonly ActionBar m_oActionBar = new ActionBar();
		private FrameLayout m_oContent;
		private Menu m_oOptionsMenu;

		internal State LifeState = State.None;
		internal Activity ResultTarget;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal Intent ResultData;

		public Intent Intent { get; set; }
		public Application Application { get { return AndroidHost.Application; } }
		public ActionBar ActionBar { get { return m_oActionBar; } }
		public string Title { get { return m_oActionBar.Title; } set { m_oActionBar.Title = value; } }
		public bool IsFinishing { get; private set; }
		public bool IsDestroyed { get { return LifeState == State.Destroyed; } }
		public bool IsTaskRoot { get { return AndroidHost.Activities.FirstOrDefault() == this; } }
		public virtual MenuInflater MenuInflater { get { return new MenuInflater(this); } }
		public virtual LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }

		/// <summary>The content frame (android.R.id.content) holding the content view.</summary>
		public FrameLayout ContentFrame
		{
			get
			{
				if (m_oContent == null) m_oContent = new FrameLayout(this) { Id = Android.Resource.Id.Content };
				return m_oContent;
			}
		}

		#region Content

		public virtual void SetContentView(int layoutResID)
		{
			ContentFrame.RemoveAllViews();
			LayoutInflater.From(this).Inflate(layoutResID, ContentFrame, true);
		}

		public virtual void SetContentView(View view)
		{
			ContentFrame.RemoveAllViews();
			ContentFrame.AddView(view);
		}

		/// <summary>
		/// Only the content frame is searched here; Android searches the whole window, including
		/// views outside android.R.id.content.
		/// </summary>
		public View FindViewById(int id)
		{
			return ContentFrame.FindViewById(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewById(id);
		}

		public void RunOnUiThread(Action action)
		{
			if (UiThread.IsCurrent) action();
			else UiThread.Post(action);
		}

		#endregion

		#region Navigation

		public void StartActivityForResult(Intent intent, int requestCode)
		{
			AndroidHost.StartActivity(this, intent, requestCode);
		}

		public void StartActivityForResult(Type activityType, int requestCode)
		{
			StartActivityForResult(new Intent(this, activityType), requestCode);
		}

		public void SetResult(Result resultCode)
		{
			ResultCode = resultCode;
		}

		public void SetResult(Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish()
		{
			if (IsFinishing) return;
			IsFinishing = true;
			AndroidHost.FinishActivity(this);
		}

		public virtual void OnBackPressed()
		{
			Finish();
		}

		#endregion

		#region Life cycle (overridden by the app)

		/// <summary>
		/// These bodies are empty and nothing checks that overrides call them. Android throws
		/// SuperNotCalledException when an override of OnCreate, OnStart, OnResume, OnPause, OnStop
		/// or OnDestroy skips the base call.
		/// </summary>
		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPostResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
		public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
		public virtual bool OnPrepareOptionsMenu(IMenu menu) { return true; }
		public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }

		public void InvalidateOptionsMenu()
		{
			m_oOptionsMenu = null;
		}

		#endregion

		#region Driven by the host

		/// <summary>The options menu as the action bar shows it (built on first use, as Android does).</summary>
		public IMenu OptionsMenu
		{
			get
			{
				if (m_oOptionsMenu == null)
				{
					var oMenu = new Menu();
					bool bShow = OnCreateOptionsMenu(oMenu);
					bShow |= DispatchCreateOptionsMenu(oMenu);
					if (bShow) OnPrepareOptionsMenu(oMenu);
					m_oOptionsMenu = oMenu;
				}
				return m_oOptionsMenu;
			}
		}

		/// <summary>The user picks an options menu item: the item's click handler, the activity, then its fragments.</summary>
		public bool PerformOptionsItemSelected(IMenuItem item)
		{
			if (item is MenuItem oItem && oItem.InvokeClick()) return true;
			if (OnOptionsItemSelected(item)) return true;
			return DispatchOptionsItemSelected(item);
		}

		internal virtual bool DispatchCreateOptionsMenu(IMenu menu) { return false; }
		internal virtual bool DispatchOptionsItemSelected(IMenuItem item) { return false; }
		internal virtual void DispatchFragmentState(int state) { }

		internal void PerformCreate(Bundle bundle)
		{
			OnCreate(bundle);
			LifeState = State.Created;
			DispatchFragmentState(2);
		}

		internal void PerformStart(bool restart)
		{
			if (restart) OnRestart();
			OnStart();
			LifeState = State.Started;
			DispatchFragmentState(3);
		}

		internal void PerformResume()
		{
			OnResume();
			LifeState = State.Resumed;
			DispatchFragmentState(4);
			OnPostResume();
		}

		internal void PerformPause()
		{
			DispatchFragmentState(3);
			OnPause();
			LifeState = State.Started;
		}

		internal void PerformStop()
		{
			DispatchFragmentState(2);
			OnStop();
			LifeState = State.Created;
		}

		internal void PerformDestroy()
		{
			DispatchFragmentState(0);
			OnDestroy();
			LifeState = State.Destroyed;
		}

		internal void PerformNewIntent(Intent intent)
		{
			OnNewIntent(intent);
		}

		internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
		{
			OnActivityResult(requestCode, resultCode, data);
		}

		#endregion
	}

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		public Dialog(Context context)
		{
			Context = context;
		}

		public Context Context { get; private set; }
		public bool IsShowing { get; private set; }
		public bool Cancelable { get; set; } = true;

		/// <summary>Raised when the dialog is cancelled (back), not when a button closes it.</summary>
		public event EventHandler CancelEvent;

		public virtual void Show()
		{
			IsShowing = true;
			lock (AndroidHost.OpenDialogs) AndroidHost.OpenDialogs.Add(this);
		}

		public virtual void Dismiss()
		{
			IsShowing = false;
			lock (AndroidHost.OpenDialogs) AndroidHost.OpenDialogs.Remove(this);
		}

		public virtual void Cancel()
		{
			Dismiss();
			CancelEvent?.Invoke(this, EventArgs.Empty);
		}

		public void SetCancelable(bool flag)
		{
			Cancelable = flag;
		}
	}

	/// <summary>A dialog with title, message and up to three buttons; the device reads and presses them.</summary>
	public class AlertDialog : Dialog
	{
		private readonly Dictionary<DialogButtonType, (string Text, EventHandler<DialogClickEventArgs> Handler)> m_oButtons = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();

		protected AlertDialog(Context context) : base(context)
		{
		}

		public string Title { get; private set; }
		public string Message { get; private set; }

		/// <summary>The buttons' texts, positive first.</summary>
		public IList<string> ButtonTexts
		{
			get { return new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral }.Where(m_oButtons.ContainsKey).Select(o => m_oButtons[o].Text).ToList(); }
		}

		public void SetTitle(string title) { Title = title; }
		public void SetMessage(string message) { Message = message; }

		/// <summary>The user presses the button with this text (case-insensitive): its handler runs, then the dialog closes.</summary>
		public bool PressButton(string text)
		{
			foreach (var o in m_oButtons)
			{
				if (string.Equals(o.Value.Text, text, StringComparison.OrdinalIgnoreCase))
				{
					PressButton(o.Key);
					return true;
				}
			}
			return false;
		}

		public void PressButton(DialogButtonType which)
		{
			UiThread.Run(() =>
			{
				if (!m_oButtons.TryGetValue(which, out var oButton)) return;
				oButton.Handler?.Invoke(this, new DialogClickEventArgs((int)which));
				Dismiss();
			});
		}

		public class Builder : Java.Lang.Object
		{
			private readonly AlertDialog m_oDialog;

			public Builder(Context context)
			{
				m_oDialog = new AlertDialog(context);
			}

			public Context Context { get { return m_oDialog.Context; } }

			public Builder SetTitle(string title) { m_oDialog.Title = title; return this; }
			public Builder SetTitle(int titleId) { return SetTitle(Android.Content.Res.Resources.Instance.GetString(titleId)); }
			public Builder SetMessage(string message) { m_oDialog.Message = message; return this; }
			public Builder SetMessage(int messageId) { return SetMessage(Android.Content.Res.Resources.Instance.GetString(messageId)); }
			public Builder SetCancelable(bool cancelable) { m_oDialog.Cancelable = cancelable; return this; }

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { m_oDialog.m_oButtons[DialogButtonType.Positive] = (text, handler); return this; }
			public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetPositiveButton(Android.Content.Res.Resources.Instance.GetString(textId), handler); }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { m_oDialog.m_oButtons[DialogButtonType.Negative] = (text, handler); return this; }
			public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetNegativeButton(Android.Content.Res.Resources.Instance.GetString(textId), handler); }
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { m_oDialog.m_oButtons[DialogButtonType.Neutral] = (text, handler); return this; }

			/// <summary>
			/// Every call returns the same dialog in this stub, whereas Android's Create builds a
			/// new dialog each time it is called.
			/// </summary>
			public AlertDialog Create() { return m_oDialog; }

			public AlertDialog Show()
			{
				m_oDialog.Show();
				return m_oDialog;
			}
		}
	}

	/// <summary>
	/// The host side of the stand-in, driven by the device: boots the app's [Application], keeps the
	/// activity stack (start, finish, back, `start NAME`), and holds the open dialogs.
	/// Everything that touches activities runs on the UI thread (Android.OS.UiThread).
	/// </summary>
	public static class AndroidHost
	{
		private static readonly List<Activity> s_oStack = new List<Activity>();

		/// <summary>The app's private storage root (files/, sdcard/ below it).</summary>
		public static string DataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "android-standin");
		public static string PackageName { get; set; } = "app";
		public static string VersionName { get; set; } = "1.0";
		public static long VersionCode { get; set; } = 1;

		public static Assembly AppAssembly { get; private set; }
		public static Application Application { get; private set; }

		/// <summary>The dialogs on screen, oldest first.</summary>
		public static readonly List<Dialog> OpenDialogs = new List<Dialog>();

		/// <summary>The activity stack, bottom first.</summary>
		public static IList<Activity> Activities { get { lock (s_oStack) return s_oStack.ToList(); } }
		public static Activity TopActivity { get { lock (s_oStack) return s_oStack.LastOrDefault(); } }

		/// <summary>True once the last activity has finished (the app has left the screen).</summary>
		public static bool Exited { get; private set; }

		/// <summary>
		/// Starts the UI thread, registers the app's resources (every class named Resource with a nested
		/// Id class in the app assembly, unless one is given) and creates the [Application] class (OnCreate).
		/// </summary>
		public static Application Boot(Assembly appAssembly, string resourceDirectory, Type resourceClass = null)
		{
			AppAssembly = appAssembly;
			Directory.CreateDirectory(DataDirectory);
			UiThread.Start();
			Type[] aTypes = LoadableTypes(appAssembly);
			IEnumerable<Type> oResources = resourceClass != null ? new[] { resourceClass } : aTypes.Where(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
			foreach (Type t in oResources) Android.Content.Res.ResourceRegistry.Register(t, resourceDirectory);
			if (!oResources.Any()) Android.Content.Res.ResourceRegistry.Register(typeof(Android.Resource), resourceDirectory);

			Type oAppType = aTypes.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
			UiThread.Run(() =>
			{
				ConstructorInfo oCtor = oAppType.GetConstructor(new[] { typeof(IntPtr), typeof(JniHandleOwnership) });
				Application = oCtor != null ? (Application)oCtor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }) : (Application)Activator.CreateInstance(oAppType);
				Application.OnCreate();
			});
			return Application;
		}

		/// <summary>Starts the [Activity(MainLauncher = true)] activity, as the launcher does.</summary>
		public static void Launch()
		{
			Type oMain = LoadableTypes(AppAssembly).FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
				?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + AppAssembly);
			StartActivity(null, new Intent(Application, oMain).AddFlags(ActivityFlags.NewTask), -1);
		}

		/// <summary>The host starts an activity by class name (full or short name, or its [Activity(Name)]), as `am start` does.</summary>
		public static void Start(string activityName)
		{
			Type oType = FindActivity(activityName) ?? throw new ActivityNotFoundException("No activity " + activityName);
			StartActivity(null, new Intent(Application, oType).AddFlags(ActivityFlags.NewTask), -1);
		}

		/// <summary>The user presses Back: the open dialog is cancelled if cancelable, else the top activity gets OnBackPressed.</summary>
		public static void Back()
		{
			UiThread.Run(() =>
			{
				Dialog oDialog;
				lock (OpenDialogs) oDialog = OpenDialogs.LastOrDefault();
				if (oDialog != null)
				{
					if (oDialog.Cancelable) oDialog.Cancel();
					return;
				}
				TopActivity?.OnBackPressed();
			});
		}

		public static Type FindActivity(string name)
		{
			var oTypes = LoadableTypes(AppAssembly).Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract).ToList();
			return oTypes.FirstOrDefault(t => t.FullName == name)
				?? oTypes.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.Name == name)
				?? oTypes.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
				?? oTypes.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		internal static Type[] LoadableTypes(Assembly assembly)
		{
			if (assembly == null) return new Type[0];
			try { return assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
		}

		#region Activity stack

		internal static void StartActivity(Activity from, Intent intent, int requestCode)
		{
			Type oType = intent.ComponentType ?? (intent.ComponentName != null ? FindActivity(intent.ComponentName) : null);
			if (oType == null) throw new ActivityNotFoundException("No Activity found to handle " + (intent.ComponentName ?? intent.Action));
			UiThread.Post(() => DoStart(from, intent, oType, requestCode));
		}

		private static void DoStart(Activity from, Intent intent, Type type, int requestCode)
		{
			ActivityAttribute oAttr = type.GetCustomAttribute<ActivityAttribute>();
			LaunchMode eMode = oAttr?.LaunchMode ?? LaunchMode.Multiple;
			bool bSingleTop = (intent.Flags & ActivityFlags.SingleTop) != 0 || eMode == LaunchMode.SingleTop;
			var oToDestroy = new List<Activity>();
			Activity oPrev = TopActivity;

			if ((intent.Flags & ActivityFlags.ClearTask) != 0 && (intent.Flags & ActivityFlags.NewTask) != 0)
			{
				oToDestroy.AddRange(Activities);
			}
			else
			{
				Activity oExisting = Activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
				bool bClearTop = (intent.Flags & ActivityFlags.ClearTop) != 0 || eMode == LaunchMode.SingleTask || eMode == LaunchMode.SingleInstance;
				if (oExisting != null && bClearTop)
				{
					var oAbove = Activities.SkipWhile(a => a != oExisting).Skip(1).ToList();
					if (bSingleTop || eMode == LaunchMode.SingleTask || eMode == LaunchMode.SingleInstance)
					{
						oAbove.Reverse();
						foreach (Activity a in oAbove) DestroyNow(a);
						BringToFront(oExisting, intent);
						return;
					}
					oToDestroy.AddRange(oAbove);
					oToDestroy.Add(oExisting);
				}
				else if (oExisting != null && bSingleTop && oExisting == oPrev)
				{
					oExisting.PerformNewIntent(intent);
					return;
				}
			}

			if (oPrev != null && oPrev.LifeState == Activity.State.Resumed) oPrev.PerformPause();

			Exited = false;
			var oActivity = (Activity)Activator.CreateInstance(type);
			oActivity.Intent = intent;
			if (requestCode >= 0)
			{
				oActivity.ResultTarget = from;
				oActivity.RequestCode = requestCode;
			}
			lock (s_oStack) s_oStack.Add(oActivity);
			// The Bundle is always null here; Android passes the saved state back when it
			// recreates an activity.
			oActivity.PerformCreate(null);
			if (oActivity.IsFinishing) return; // finished in OnCreate: the queued finish takes it off and resumes the one below.
			oActivity.PerformStart(false);
			oActivity.PerformResume();

			oToDestroy.Reverse();
			foreach (Activity a in oToDestroy) DestroyNow(a);
			if (oPrev != null && !oToDestroy.Contains(oPrev) && oPrev.LifeState != Activity.State.Destroyed)
			{
				if (oPrev.LifeState == Activity.State.Started) oPrev.PerformStop();
				bool bNoHistory = oPrev.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true || (oPrev.Intent != null && (oPrev.Intent.Flags & ActivityFlags.NoHistory) != 0);
				if (bNoHistory) DestroyNow(oPrev);
			}
		}

		private static void BringToFront(Activity activity, Intent intent)
		{
			activity.PerformNewIntent(intent);
			if (activity.LifeState == Activity.State.Created) activity.PerformStart(true);
			if (activity.LifeState == Activity.State.Started) activity.PerformResume();
		}

		private static void DestroyNow(Activity activity)
		{
			if (activity.LifeState == Activity.State.Resumed) activity.PerformPause();
			if (activity.LifeState == Activity.State.Started) activity.PerformStop();
			if (activity.LifeState != Activity.State.Destroyed) activity.PerformDestroy();
			lock (s_oStack) s_oStack.Remove(activity);
		}

		internal static void FinishActivity(Activity activity)
		{
			UiThread.Post(() =>
			{
				bool bTop;
				lock (s_oStack)
				{
					if (!s_oStack.Contains(activity)) return;
					bTop = s_oStack.Last() == activity;
				}
				if (!bTop)
				{
					DestroyNow(activity);
					return;
				}
				if (activity.LifeState == Activity.State.Resumed) activity.PerformPause();
				lock (s_oStack) s_oStack.Remove(activity);
				Activity oBelow = TopActivity;
				if (oBelow != null)
				{
					// Here the result arrives before the activity below gets OnRestart and
					// OnStart. Android delivers it after that activity has restarted, just before
					// OnResume.
					if (activity.ResultTarget == oBelow) oBelow.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
					if (oBelow.LifeState == Activity.State.Created) oBelow.PerformStart(true);
					if (oBelow.LifeState == Activity.State.Started) oBelow.PerformResume();
				}
				DestroyNow(activity);
				lock (s_oStack) Exited = s_oStack.Count == 0;
			});
		}

		#endregion
	}
}

namespace Android.Content
{
	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}
}
