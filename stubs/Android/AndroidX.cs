// Stand-in of the Android host: AndroidX (FragmentActivity, Fragment, FragmentManager and its
// transactions, ViewPager) and the old support library's FragmentActivity.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Fragment.App
{
	/// <summary>An activity with a fragment manager whose fragments follow the activity's life cycle.</summary>
	public class FragmentActivity : Activity
	{
		private FragmentManager m_oFragments;

		public FragmentManager SupportFragmentManager
		{
			get { return m_oFragments ?? (m_oFragments = new FragmentManager(this)); }
		}

		public override void OnBackPressed()
		{
			if (SupportFragmentManager.PopBackStackImmediate()) return;
			base.OnBackPressed();
		}

		internal override void DispatchFragmentState(int state)
		{
			SupportFragmentManager.MoveToState(state);
		}

		internal override bool DispatchCreateOptionsMenu(IMenu menu)
		{
			bool bShow = false;
			foreach (Fragment f in SupportFragmentManager.Fragments)
			{
				if (f.HasOptionsMenu && f.View != null && !f.IsHidden)
				{
					f.OnCreateOptionsMenu(menu, MenuInflater);
					bShow = true;
				}
			}
			return bShow;
		}

		internal override bool DispatchOptionsItemSelected(IMenuItem item)
		{
			foreach (Fragment f in SupportFragmentManager.Fragments)
			{
				if (f.HasOptionsMenu && f.View != null && f.OnOptionsItemSelected(item)) return true;
			}
			return false;
		}
	}

	public class Fragment : Java.Lang.Object
	{
		internal int State;
		internal bool InLayout;
		internal int ContainerId;
		internal ViewGroup Container;

		public FragmentActivity Activity { get; internal set; }
		public Context Context { get { return Activity; } }
		public View View { get; private set; }
		public int Id { get; internal set; }
		public string Tag { get; internal set; }
		public Bundle Arguments { get; set; }
		public bool HasOptionsMenu { get; set; }
		public bool IsAdded { get { return Activity != null && State > 0; } }
		public bool IsResumed { get { return State >= 4; } }
		public bool IsHidden { get; internal set; }
		public bool IsVisible { get { return IsAdded && !IsHidden && View != null; } }
		public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Instance; } }
		public FragmentManager FragmentManager { get { return Activity?.SupportFragmentManager; } }
		public FragmentManager ParentFragmentManager { get { return FragmentManager; } }

		public string GetString(int resId) { return Resources.GetString(resId); }
		public FragmentActivity RequireActivity() { return Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to an activity."); }
		public void StartActivity(Intent intent) { RequireActivity().StartActivity(intent); }
		public void StartActivityForResult(Intent intent, int requestCode) { RequireActivity().StartActivityForResult(intent, requestCode); }
		public void SetHasOptionsMenu(bool hasMenu) { HasOptionsMenu = hasMenu; }

		#region Life cycle (overridden by the app)

		public virtual void OnAttach(Context context) { OnAttach(context as Activity); }
		public virtual void OnAttach(Activity activity) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
		public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnDetach() { }
		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
		public virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data) { }

		#endregion

		/// <summary>States: 0 none, 1 created, 2 view created and activity created, 3 started, 4 resumed.</summary>
		internal void MoveTo(int target)
		{
			while (State < target)
			{
				switch (State)
				{
					case 0:
						OnAttach((Context)Activity);
						// Every Bundle passed to a fragment here is null, whereas Android passes
						// OnCreate, OnViewCreated and OnActivityCreated the state saved before the
						// fragment was recreated.
						OnCreate(null);
						State = 1;
						break;
					case 1:
						if (View == null) CreateView(Container);
						OnActivityCreated(null);
						State = 2;
						break;
					case 2:
						OnStart();
						State = 3;
						break;
					case 3:
						OnResume();
						State = 4;
						break;
				}
			}
			while (State > target)
			{
				switch (State)
				{
					case 4: OnPause(); State = 3; break;
					case 3: OnStop(); State = 2; break;
					case 2:
						if (View != null)
						{
							OnDestroyView();
							if (!InLayout) (View.Parent as ViewGroup)?.RemoveView(View);
							if (!InLayout) View = null;
						}
						State = 1;
						break;
					case 1:
						OnDestroy();
						OnDetach();
						State = 0;
						break;
				}
			}
		}

		/// <summary>OnCreateView and OnViewCreated; the view goes into the container unless it came from a layout tag.</summary>
		internal View CreateView(ViewGroup container)
		{
			View oView = OnCreateView(LayoutInflater.From(Activity), container, null);
			View = oView;
			if (oView != null)
			{
				if (!InLayout && container != null) container.AddView(oView);
				OnViewCreated(oView, null);
			}
			return oView;
		}
	}

	/// <summary>The activity's fragments: added by transactions or by &lt;fragment&gt; tags, moved with the activity's state.</summary>
	public class FragmentManager : Java.Lang.Object
	{
		private readonly FragmentActivity m_oActivity;
		private readonly List<Fragment> m_oFragments = new List<Fragment>();
		private readonly Stack<List<Action>> m_oBackStack = new Stack<List<Action>>();
		private int m_iState = 1;

		internal FragmentManager(FragmentActivity activity)
		{
			m_oActivity = activity;
		}

		public IList<Fragment> Fragments { get { return m_oFragments.ToList(); } }
		public int BackStackEntryCount { get { return m_oBackStack.Count; } }

		public FragmentTransaction BeginTransaction()
		{
			return new FragmentTransaction(this);
		}

		public Fragment FindFragmentById(int id)
		{
			return m_oFragments.LastOrDefault(f => f.Id == id) ?? m_oFragments.LastOrDefault(f => f.ContainerId == id);
		}

		public Fragment FindFragmentByTag(string tag)
		{
			return m_oFragments.LastOrDefault(f => f.Tag == tag);
		}

		/// <summary>
		/// Runs nothing and returns false in this stub; Android runs every committed transaction
		/// that has not yet run and returns true when there was one.
		/// </summary>
		public bool ExecutePendingTransactions()
		{
			return false;
		}

		public bool PopBackStackImmediate()
		{
			if (m_oBackStack.Count == 0) return false;
			foreach (Action a in m_oBackStack.Pop()) a();
			return true;
		}

		public void PopBackStack()
		{
			UiThread.Post(() => PopBackStackImmediate());
		}

		internal void MoveToState(int state)
		{
			m_iState = state;
			foreach (Fragment f in m_oFragments.ToList()) f.MoveTo(state);
		}

		internal void AddFragment(Fragment fragment, int containerId, string tag)
		{
			fragment.Activity = m_oActivity;
			fragment.ContainerId = containerId;
			if (fragment.Id == 0) fragment.Id = containerId;
			fragment.Tag = tag ?? fragment.Tag;
			fragment.Container = containerId != 0 ? m_oActivity.FindViewById(containerId) as ViewGroup : null;
			if (containerId != 0 && fragment.Container == null) throw new ArgumentException("No view found for id 0x" + containerId.ToString("x") + " for fragment " + fragment.GetType().Name);
			m_oFragments.Add(fragment);
			fragment.MoveTo(m_iState);
			m_oActivity.InvalidateOptionsMenu();
		}

		internal void RemoveFragment(Fragment fragment)
		{
			fragment.MoveTo(0);
			m_oFragments.Remove(fragment);
			fragment.Activity = null;
			m_oActivity.InvalidateOptionsMenu();
		}

		internal void PushBackStack(List<Action> undo)
		{
			m_oBackStack.Push(undo);
		}

		/// <summary>A &lt;fragment class="..."&gt; tag met while inflating: creates the fragment and its view now, as Android does.</summary>
		internal static View InflateFragment(Context context, XmlAttributeSet attrs, ViewGroup parent, LayoutInflater inflater)
		{
			string sClass = attrs.GetAttributeValue(null, "class") ?? attrs.Get("name");
			var oActivity = context as FragmentActivity ?? throw new InvalidOperationException("<fragment> needs a FragmentActivity, not " + context);
			Type oType = FindFragmentType(sClass) ?? throw new InvalidOperationException("Fragment class not found: " + sClass);
			var oFragment = (Fragment)Activator.CreateInstance(oType);
			int iId = Android.Content.Res.ResourceRegistry.ResolveId(attrs.Get("id"));
			FragmentManager oManager = oActivity.SupportFragmentManager;
			oFragment.Activity = oActivity;
			oFragment.InLayout = true;
			oFragment.Id = iId != 0 ? iId : parent?.Id ?? 0;
			oFragment.Tag = attrs.Get("tag");
			oManager.m_oFragments.Add(oFragment);
			oFragment.MoveTo(1);
			View oView = oFragment.CreateView(parent);
			if (oView == null) throw new InvalidOperationException("Fragment " + sClass + " did not create a view.");
			if (oView.Id == -1 && iId != 0) oView.Id = iId;
			if (oManager.m_iState > 1) UiThread.Post(() => { if (oManager.m_oFragments.Contains(oFragment)) oFragment.MoveTo(oManager.m_iState); });
			return oView;
		}

		private static Type FindFragmentType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			foreach (System.Reflection.Assembly oAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type oType = AndroidHost.LoadableTypes(oAssembly).FirstOrDefault(t => typeof(Fragment).IsAssignableFrom(t) && (t.FullName == name || string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)));
				if (oType != null) return oType;
			}
			return null;
		}
	}

	/// <summary>A set of fragment changes; Commit runs them on the UI thread's next turn, as Android does.</summary>
	public class FragmentTransaction : Java.Lang.Object
	{
		private readonly FragmentManager m_oManager;
		private readonly List<Action> m_oOps = new List<Action>();
		private readonly List<Action> m_oUndo = new List<Action>();
		private bool m_bBackStack;

		internal FragmentTransaction(FragmentManager manager)
		{
			m_oManager = manager;
		}

		public FragmentTransaction Add(int containerViewId, Fragment fragment) { return Add(containerViewId, fragment, null); }

		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
		{
			m_oOps.Add(() =>
			{
				m_oManager.AddFragment(fragment, containerViewId, tag);
				m_oUndo.Insert(0, () => m_oManager.RemoveFragment(fragment));
			});
			return this;
		}

		public FragmentTransaction Replace(int containerViewId, Fragment fragment) { return Replace(containerViewId, fragment, null); }

		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
		{
			m_oOps.Add(() =>
			{
				foreach (Fragment f in m_oManager.Fragments.Where(f => f.ContainerId == containerViewId && !f.InLayout))
				{
					m_oManager.RemoveFragment(f);
					m_oUndo.Insert(0, () => m_oManager.AddFragment(f, containerViewId, f.Tag));
				}
				m_oManager.AddFragment(fragment, containerViewId, tag);
				m_oUndo.Insert(0, () => m_oManager.RemoveFragment(fragment));
			});
			return this;
		}

		public FragmentTransaction Remove(Fragment fragment)
		{
			m_oOps.Add(() =>
			{
				int iContainer = fragment.ContainerId;
				m_oManager.RemoveFragment(fragment);
				m_oUndo.Insert(0, () => m_oManager.AddFragment(fragment, iContainer, fragment.Tag));
			});
			return this;
		}

		/// <summary>
		/// The name is dropped here; Android keeps it on the back stack entry, where
		/// PopBackStack(name, flags) can find it.
		/// </summary>
		public FragmentTransaction AddToBackStack(string name)
		{
			m_bBackStack = true;
			return this;
		}

		/// <summary>
		/// Always 0 here; Android returns the back stack entry's identifier when AddToBackStack was
		/// called, and a negative number otherwise.
		/// </summary>
		public int Commit()
		{
			UiThread.Post(Run);
			return 0;
		}

		public int CommitAllowingStateLoss()
		{
			return Commit();
		}

		public void CommitNow()
		{
			// Here CommitNow accepts a transaction marked with AddToBackStack and pushes it;
			// Android throws IllegalStateException for that.
			UiThread.Run(Run);
		}

		private void Run()
		{
			foreach (Action a in m_oOps) a();
			if (m_bBackStack) m_oManager.PushBackStack(m_oUndo);
		}
	}
}

namespace Android.Support.V4.App
{
	/// <summary>The old support library's FragmentActivity (named by one old file); the AndroidX one underneath.</summary>
	public class FragmentActivity : AndroidX.Fragment.App.FragmentActivity
	{
	}
}

namespace AndroidX.ViewPager.Widget
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1;
		public const int PositionNone = -2;

		public abstract int Count { get; }
		public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) { throw new NotSupportedException("Required method instantiateItem was not overridden"); }
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { throw new NotSupportedException("Required method destroyItem was not overridden"); }
		public virtual void RestoreState(IParcelable state, Java.Lang.ClassLoader loader) { }
		public virtual IParcelable SaveState() { return null; }
		public virtual int GetItemPosition(Java.Lang.Object @object) { return PositionUnchanged; }
		public void NotifyDataSetChanged() { Changed?.Invoke(); }
		internal event Action Changed;
	}

	/// <summary>Pages: the current one and one on each side are instantiated, as with the default offscreen limit.</summary>
	public class ViewPager : ViewGroup
	{
		private PagerAdapter m_oAdapter;
		private int m_iCurrent;
		private readonly Dictionary<int, Java.Lang.Object> m_oPages = new Dictionary<int, Java.Lang.Object>();

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public PagerAdapter Adapter
		{
			get { return m_oAdapter; }
			set
			{
				if (m_oAdapter != null)
				{
					foreach (var o in m_oPages) m_oAdapter.DestroyItem(this, o.Key, o.Value);
					m_oAdapter.Changed -= Populate;
				}
				m_oPages.Clear();
				m_oAdapter = value;
				m_iCurrent = 0;
				if (m_oAdapter != null) m_oAdapter.Changed += Populate;
				Populate();
			}
		}

		public int CurrentItem
		{
			get { return m_iCurrent; }
			set
			{
				int iCount = m_oAdapter?.Count ?? 0;
				m_iCurrent = iCount == 0 ? 0 : Math.Max(0, Math.Min(value, iCount - 1));
				Populate();
			}
		}

		/// <summary>The view of the current page.</summary>
		public View CurrentPageView
		{
			get { return m_oPages.TryGetValue(m_iCurrent, out var o) ? Children.FirstOrDefault(v => m_oAdapter.IsViewFromObject(v, o)) : null; }
		}

		/// <summary>
		/// GetItemPosition is never called here, so NotifyDataSetChanged keeps every page it
		/// already holds in range. ViewPager asks GetItemPosition for each held item and destroys
		/// those that answer PositionNone.
		/// </summary>
		private void Populate()
		{
			if (m_oAdapter == null) return;
			int iCount = m_oAdapter.Count;
			foreach (int i in m_oPages.Keys.ToList())
			{
				if (i < m_iCurrent - 1 || i > m_iCurrent + 1 || i >= iCount)
				{
					m_oAdapter.DestroyItem(this, i, m_oPages[i]);
					m_oPages.Remove(i);
				}
			}
			for (int i = Math.Max(0, m_iCurrent - 1); i <= Math.Min(iCount - 1, m_iCurrent + 1); i++)
			{
				if (!m_oPages.ContainsKey(i)) m_oPages[i] = m_oAdapter.InstantiateItem(this, i);
			}
		}
	}
}
