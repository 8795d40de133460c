// Stand-in of the Android host: Android.Views (View, ViewGroup, menus, touch events, inflaters that
// read the app's resource XML), Android.Views.InputMethods, Android.Util and the framework's own
// Android.Resource ids.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android
{
	/// <summary>The framework's own resources (android.R) the app names.</summary>
	public static class Resource
	{
		public static class Id
		{
			public const int Content = 0x01020002;
			public const int Text1 = 0x01020014;
			public const int Text2 = 0x01020015;
		}

		public static class Layout
		{
			public const int SimpleListItem1 = 0x01090003;
			public const int SimpleListItem2 = 0x01090004;
			public const int SimpleListItemMultipleChoice = 0x01090010;
			public const int SimpleListItemSingleChoice = 0x0109000f;
			public const int SimpleSpinnerItem = 0x01090008;
			public const int SimpleSpinnerDropDownItem = 0x01090009;
		}

		public static class Attribute
		{
			public const int EditTextStyle = 0x0101006e;
		}

		internal static int FrameworkId(string type, string name)
		{
			if (type == "id" && name == "content") return Id.Content;
			if (type == "id" && name == "text1") return Id.Text1;
			if (type == "id" && name == "text2") return Id.Text2;
			return 0;
		}
	}
}

namespace Android.Util
{
	public interface IAttributeSet
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceUri, string name);
	}

	/// <summary>The attributes of one layout XML element (names without their prefix, "android:" ones and app ones alike).</summary>
	public sealed class XmlAttributeSet : IAttributeSet
	{
		public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
		private readonly List<XAttribute> m_oAttributes;

		public XmlAttributeSet(XElement element)
		{
			Element = element;
			m_oAttributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
		}

		public XElement Element { get; private set; }
		public int AttributeCount { get { return m_oAttributes.Count; } }
		public string GetAttributeName(int index) { return m_oAttributes[index].Name.LocalName; }
		public string GetAttributeValue(int index) { return m_oAttributes[index].Value; }

		public string GetAttributeValue(string namespaceUri, string name)
		{
			XAttribute a = namespaceUri == null ? m_oAttributes.FirstOrDefault(o => o.Name.LocalName == name && o.Name.Namespace == XNamespace.None) : Element.Attribute(XName.Get(name, namespaceUri));
			return a?.Value;
		}

		/// <summary>The android:NAME attribute (or NAME without namespace).</summary>
		public string Get(string name)
		{
			return GetAttributeValue(AndroidNamespace, name) ?? GetAttributeValue(null, name);
		}
	}

	public class SparseBooleanArray : Java.Lang.Object
	{
		private readonly SortedDictionary<int, bool> m_oValues = new SortedDictionary<int, bool>();

		public int Size() { return m_oValues.Count; }
		public int KeyAt(int index) { return m_oValues.Keys.ElementAt(index); }
		public bool ValueAt(int index) { return m_oValues.Values.ElementAt(index); }
		public bool Get(int key) { return m_oValues.TryGetValue(key, out bool b) && b; }
		public void Put(int key, bool value) { m_oValues[key] = value; }
		public void Delete(int key) { m_oValues.Remove(key); }
		public void Clear() { m_oValues.Clear(); }
	}
}

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	[Flags]
	public enum SoftInput
	{
		StateUnspecified = 0,
		AdjustResize = 0x10,
		AdjustPan = 0x20,
		StateHidden = 0x2,
		StateAlwaysHidden = 0x3
	}

	public enum FocusSearchDirection
	{
		Backward = 1,
		Forward = 2,
		Left = 17,
		Up = 33,
		Right = 66,
		Down = 130
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		Outside = 4
	}

	public enum Keycode
	{
		Back = 4,
		Enter = 66
	}

	public interface IViewParent
	{
	}

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; private set; }
		public Keycode KeyCode { get; private set; }
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1
	}

	/// <summary>A touch event at a point of a view (with the points of a stroke since the last event as history).</summary>
	public sealed class MotionEvent : Java.Lang.Object
	{
		private readonly List<PointF> m_oHistory = new List<PointF>();
		private float m_fX;
		private float m_fY;

		public MotionEventActions Action { get; private set; }
		public MotionEventActions ActionMasked { get { return Action; } }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public int HistorySize { get { return m_oHistory.Count; } }
		/// <summary>
		/// RawX and RawY return the same values as GetX and GetY in this stub, whereas on Android
		/// the raw values are screen coordinates and GetX/GetY are relative to the view.
		/// </summary>
		public float RawX { get { return m_fX; } }
		public float RawY { get { return m_fY; } }

		public float GetX() { return m_fX; }
		public float GetY() { return m_fY; }
		public float GetHistoricalX(int pos) { return m_oHistory[pos].X; }
		public float GetHistoricalY(int pos) { return m_oHistory[pos].Y; }

		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, m_fX = x, m_fY = y };
		}

		/// <summary>Adds an earlier point of a move (a batched stroke point), as Android batches moves.</summary>
		public void AddBatch(float x, float y)
		{
			m_oHistory.Add(new PointF(m_fX, m_fY));
			m_fX = x;
			m_fY = y;
		}

		/// <summary>
		/// Recycle does nothing in this stub, whereas Android returns the event to a shared pool.
		/// </summary>
		public void Recycle()
		{
		}
	}

	/// <summary>A view: a plain object holding its state; nothing is drawn.</summary>
	public class View : Java.Lang.Object
	{
		public interface IOnTouchListener
		{
			bool OnTouch(View v, MotionEvent e);
		}

		public interface IOnClickListener
		{
			void OnClick(View v);
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }
			public MotionEvent Event { get; private set; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus)
			{
				HasFocus = hasFocus;
			}

			public bool HasFocus { get; private set; }
		}

		private IOnTouchListener m_oTouchListener;
		private IOnClickListener m_oClickListener;
		private int m_iWidth = -1;
		private int m_iHeight = -1;

		public View(Context context)
		{
			Context = context;
		}

		public View(Context context, IAttributeSet attrs) : this(context, attrs, 0)
		{
		}

		public View(Context context, IAttributeSet attrs, int defStyleAttr)
		{
			Context = context;
			if (attrs is XmlAttributeSet oXml) ApplyAttributes(oXml);
		}

		public Context Context { get; private set; }
		public int Id { get; set; } = -1;
		public Java.Lang.Object Tag { get; set; }
		public ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public bool Focusable { get; set; } = true;
		public bool Clickable { get; set; }
		public bool IsFocused { get; private set; }
		public bool DrawingCacheEnabled { get; set; }
		public IViewParent Parent { get; internal set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public Color BackgroundColor { get; private set; }
		public int BackgroundResource { get; private set; }

		/// <summary>The view's size (from layout_width/height in dp or px; 480 when the layout sizes it).</summary>
		public int Width { get { return m_iWidth > 0 ? m_iWidth : DefaultWidth; } }
		public int Height { get { return m_iHeight > 0 ? m_iHeight : DefaultHeight; } }
		/// <summary>
		/// Until Layout runs or the XML gives a size, Width and Height report 480 in this stub;
		/// Android reports 0 for a view that has not been laid out.
		/// </summary>
		protected virtual int DefaultWidth { get { return 480; } }
		protected virtual int DefaultHeight { get { return 480; } }

		/// <summary>
		/// In this stub the token is never null and falls back to one shared token; on Android it
		/// is null while the view is not attached to a window.
		/// </summary>
		public IBinder WindowToken { get { return Context as IBinder ?? s_oToken; } }
		private static readonly IBinder s_oToken = new Token();
		private sealed class Token : IBinder { }

		/// <summary>A snapshot of the view's drawing (drawn by OnDraw into a bitmap of the view's size).</summary>
		public Bitmap DrawingCache
		{
			// Each read draws a fresh bitmap whatever DrawingCacheEnabled says, whereas Android
			// only builds the cache when it is enabled.
			get
			{
				Bitmap oBitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
				Draw(new Canvas(oBitmap));
				return oBitmap;
			}
		}

		/// <summary>Sets the view's size, as layout does.</summary>
		public void Layout(int l, int t, int r, int b)
		{
			// Only the size is kept in this stub; Android also records the left and top position.
			m_iWidth = r - l;
			m_iHeight = b - t;
		}

		public event EventHandler Click;
		public event EventHandler LongClick;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public void SetOnClickListener(IOnClickListener l) { m_oClickListener = l; Clickable = true; }
		public void SetOnTouchListener(IOnTouchListener l) { m_oTouchListener = l; }

		public virtual bool PerformClick()
		{
			if (m_oClickListener == null && Click == null) return false;
			m_oClickListener?.OnClick(this);
			Click?.Invoke(this, EventArgs.Empty);
			return true;
		}

		public bool PerformLongClick()
		{
			if (LongClick == null) return false;
			LongClick(this, EventArgs.Empty);
			return true;
		}

		/// <summary>A touch reaches the view: its touch listener or Touch handlers, else OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (m_oTouchListener != null && Enabled && m_oTouchListener.OnTouch(this, e)) return true;
			if (Touch != null && Enabled)
			{
				var oArgs = new TouchEventArgs(true, e);
				Touch(this, oArgs);
				if (oArgs.Handled) return true;
			}
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!Enabled) return Clickable;
			// A click fires on any Up while the view is clickable, with no check for an earlier
			// Down or for the bounds, unlike Android, which needs a press that began on the view.
			if (e.Action == MotionEventActions.Up && (Clickable || Click != null)) PerformClick();
			return Clickable || Click != null;
		}

		public bool RequestFocus()
		{
			if (!Focusable) return false;
			ClearFocusIn(RootView, this);
			SetFocused(true, FocusSearchDirection.Down);
			return true;
		}

		public void ClearFocus()
		{
			if (IsFocused) SetFocused(false, FocusSearchDirection.Down);
		}

		private static void ClearFocusIn(View root, View except)
		{
			if (root != except) root.ClearFocus();
			if (root is ViewGroup oGroup) foreach (View v in oGroup.Children) ClearFocusIn(v, except);
		}

		private void SetFocused(bool focused, FocusSearchDirection direction)
		{
			if (IsFocused == focused) return;
			IsFocused = focused;
			OnFocusChanged(focused, direction, null);
			FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
		}

		protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
		}

		public View RootView
		{
			get
			{
				View v = this;
				while (v.Parent is View p) v = p;
				return v;
			}
		}

		public void SetBackgroundColor(Color color) { BackgroundColor = color; }
		public void SetBackgroundResource(int resid) { BackgroundResource = resid; }

		/// <summary>
		/// These calls schedule nothing here, whereas on Android they request a redraw.
		/// </summary>
		public void Invalidate() { }
		public void Invalidate(int l, int t, int r, int b) { }
		public void PostInvalidate() { }

		/// <summary>
		/// In this stub only the background colour and OnDraw are painted: a background resource is
		/// ignored and a ViewGroup's children are not drawn, whereas Android also draws the
		/// background drawable and dispatches drawing to the children.
		/// </summary>
		public void Draw(Canvas canvas)
		{
			// As on Android: the background first, then the view's own drawing.
			if (BackgroundColor.A != 0) canvas.DrawColor(BackgroundColor);
			OnDraw(canvas);
		}

		protected virtual void OnDraw(Canvas canvas)
		{
		}

		public View FindViewById(int id)
		{
			if (id == -1) return null;
			return FindViewTraversal(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewById(id);
		}

		internal virtual View FindViewTraversal(int id)
		{
			return Id == id ? this : null;
		}

		/// <summary>Reads the standard attributes of a layout element (the constructor with an attribute set calls it).</summary>
		protected internal virtual void ApplyAttributes(XmlAttributeSet a)
		{
			int iId = ResourceRegistry.ResolveId(a.Get("id"));
			if (iId != 0) Id = iId;
			switch (a.Get("visibility"))
			{
				case "gone": Visibility = ViewStates.Gone; break;
				case "invisible": Visibility = ViewStates.Invisible; break;
			}
			if (a.Get("enabled") == "false") Enabled = false;
			if (a.Get("clickable") == "true") Clickable = true;
			string sTag = a.Get("tag");
			if (sTag != null) Tag = ResourceRegistry.ResolveText(sTag);
			m_iWidth = Dimension(a.Get("layout_width"));
			m_iHeight = Dimension(a.Get("layout_height"));
		}

		/// <summary>
		/// Digits are read up to the unit, so "48dp" and "48px" both give 48, while match_parent
		/// and wrap_content give -1 and fall back to the default size; Android scales dp by the
		/// screen density.
		/// </summary>
		private static int Dimension(string value)
		{
			if (string.IsNullOrEmpty(value)) return -1;
			string sDigits = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
			return double.TryParse(sDigits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (int)d : -1;
		}

		public override string ToString()
		{
			string sId = ResourceRegistry.TryGetName(Id, out string sType, out string sName) ? sName : Id.ToString();
			return GetType().Name + "#" + sId;
		}
	}

	public class ViewGroup : View, IViewParent
	{
		private readonly List<View> m_oChildren = new List<View>();

		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			/// <summary>
			/// The margins are discarded in this stub, whereas Android stores them on the
			/// parameters.
			/// </summary>
			public void SetMargins(int left, int top, int right, int bottom) { }
		}

		/// <summary>The child views, in order.</summary>
		public IList<View> Children { get { return m_oChildren.ToList(); } }
		public int ChildCount { get { return m_oChildren.Count; } }

		public View GetChildAt(int index)
		{
			return index >= 0 && index < m_oChildren.Count ? m_oChildren[index] : null;
		}

		public int IndexOfChild(View child) { return m_oChildren.IndexOf(child); }

		/// <summary>As on Android, a touch goes first to the topmost shown child under the point; if none takes it, to the group.</summary>
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			for (int i = m_oChildren.Count - 1; i >= 0; i--)
			{
				View oChild = m_oChildren[i];
				// The hit test compares the event's coordinates with each child's size as if every
				// child sat at the origin, and passes the event on unchanged; Android offsets by
				// the child's position and translates the event into the child's coordinates.
				if (oChild.Visibility == ViewStates.Visible && e.GetX() >= 0 && e.GetY() >= 0 && e.GetX() < oChild.Width && e.GetY() < oChild.Height && oChild.DispatchTouchEvent(e)) return true;
			}
			return base.DispatchTouchEvent(e);
		}

		public virtual void AddView(View child) { AddView(child, -1); }
		public void AddView(View child, LayoutParams @params) { child.LayoutParameters = @params; AddView(child, -1); }
		public void AddView(View child, int index, LayoutParams @params) { child.LayoutParameters = @params; AddView(child, index); }

		public virtual void AddView(View child, int index)
		{
			if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			if (index < 0 || index > m_oChildren.Count) m_oChildren.Add(child);
			else m_oChildren.Insert(index, child);
			child.Parent = this;
		}

		public virtual void RemoveView(View view)
		{
			if (m_oChildren.Remove(view)) view.Parent = null;
		}

		public void RemoveViewAt(int index)
		{
			RemoveView(m_oChildren[index]);
		}

		public virtual void RemoveAllViews()
		{
			foreach (View v in m_oChildren) v.Parent = null;
			m_oChildren.Clear();
		}

		internal override View FindViewTraversal(int id)
		{
			if (Id == id) return this;
			foreach (View v in m_oChildren)
			{
				View oFound = v.FindViewTraversal(id);
				if (oFound != null) return oFound;
			}
			return null;
		}
	}

	public interface IMenuItem
	{
		int ItemId { get; }
		int GroupId { get; }
		string Title { get; }
		bool IsVisible { get; }
		bool IsEnabled { get; }
		bool IsChecked { get; }
		IMenuItem SetVisible(bool visible);
		IMenuItem SetEnabled(bool enabled);
		IMenuItem SetChecked(bool @checked);
		IMenuItem SetTitle(string title);
		IMenuItem SetIcon(int iconRes);
	}

	public interface IMenu
	{
		int Size();
		IMenuItem GetItem(int index);
		IMenuItem FindItem(int id);
		IMenuItem Add(string title);
		IMenuItem Add(int groupId, int itemId, int order, string title);
		void RemoveItem(int id);
		void Clear();
	}

	public class MenuItem : Java.Lang.Object, IMenuItem
	{
		public int ItemId { get; internal set; }
		public int GroupId { get; internal set; }
		public string Title { get; private set; }
		public int IconResource { get; private set; }
		public bool IsVisible { get; private set; } = true;
		public bool IsEnabled { get; private set; } = true;
		public bool IsChecked { get; private set; }

		public event EventHandler<MenuItemClickEventArgs> Click;

		public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
		public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
		public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
		public IMenuItem SetTitle(string title) { Title = title; return this; }
		public IMenuItem SetIcon(int iconRes) { IconResource = iconRes; return this; }

		internal bool InvokeClick()
		{
			if (Click == null) return false;
			var oArgs = new MenuItemClickEventArgs(this);
			Click(this, oArgs);
			return oArgs.Handled;
		}

		public class MenuItemClickEventArgs : EventArgs
		{
			public MenuItemClickEventArgs(IMenuItem item) { Item = item; Handled = true; }
			public IMenuItem Item { get; private set; }
			public bool Handled { get; set; }
		}

		public override string ToString() { return Title; }
	}

	public class Menu : Java.Lang.Object, IMenu
	{
		private readonly List<MenuItem> m_oItems = new List<MenuItem>();

		public int Size() { return m_oItems.Count; }
		public IMenuItem GetItem(int index) { return m_oItems[index]; }
		public IMenuItem FindItem(int id) { return m_oItems.FirstOrDefault(o => o.ItemId == id); }
		public IMenuItem Add(string title) { return Add(0, 0, 0, title); }

		/// <summary>
		/// The order argument is ignored and items stay in insertion order, whereas Android sorts
		/// items by order.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var oItem = new MenuItem { GroupId = groupId, ItemId = itemId };
			oItem.SetTitle(title);
			m_oItems.Add(oItem);
			return oItem;
		}

		public void RemoveItem(int id) { m_oItems.RemoveAll(o => o.ItemId == id); }
		public void Clear() { m_oItems.Clear(); }
	}

	/// <summary>Reads res/menu/NAME.xml into menu items (id, title, visible, enabled, icon).</summary>
	public class MenuInflater : Java.Lang.Object
	{
		public MenuInflater(Context context)
		{
		}

		public void Inflate(int menuRes, IMenu menu)
		{
			string sName = ResourceRegistry.NameOf(menuRes, "menu");
			string sFile = ResourceRegistry.FindFile("menu", sName) ?? throw new Resources.NotFoundException("No menu file for " + sName);
			AddItems(XDocument.Load(sFile).Root, menu);
		}

		private static void AddItems(XElement parent, IMenu menu)
		{
			foreach (XElement oElement in parent.Elements())
			{
				if (oElement.Name.LocalName == "group")
				{
					// Items inside a group are added with group id 0, and the checkable and
					// checked attributes are not read, whereas Android applies the group's id and
					// these attributes.
					AddItems(oElement, menu);
					continue;
				}
				if (oElement.Name.LocalName != "item") continue;
				var a = new XmlAttributeSet(oElement);
				IMenuItem oItem = menu.Add(0, ResourceRegistry.ResolveId(a.Get("id")), 0, ResourceRegistry.ResolveText(a.Get("title")) ?? string.Empty);
				if (a.Get("visible") == "false") oItem.SetVisible(false);
				if (a.Get("enabled") == "false") oItem.SetEnabled(false);
				int iIcon = ResourceRegistry.ResolveId(a.Get("icon"));
				if (iIcon != 0) oItem.SetIcon(iIcon);
			}
		}
	}

	/// <summary>
	/// Reads res/layout/NAME.xml into stand-in views: element names are widget classes (Android.Widget,
	/// Android.Views, AndroidX, or a custom view's full name), &lt;fragment class="..."&gt; creates the
	/// fragment, &lt;include layout&gt; and &lt;merge&gt; work as on Android.
	/// </summary>
	public class LayoutInflater : Java.Lang.Object
	{
		private static readonly Dictionary<string, Type> s_oTypeCache = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

		protected LayoutInflater(Context context)
		{
			Context = context;
		}

		public Context Context { get; private set; }

		public static LayoutInflater From(Context context)
		{
			return new LayoutInflater(context);
		}

		public View Inflate(int resource, ViewGroup root)
		{
			return Inflate(resource, root, root != null);
		}

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			XElement oRoot = LoadLayout(resource);
			if (oRoot == null)
			{
				View oFramework = FrameworkLayout(resource);
				if (attachToRoot && root != null)
				{
					root.AddView(oFramework);
					return root;
				}
				return oFramework;
			}
			if (oRoot.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot) throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				InflateChildren(oRoot, root);
				return root;
			}
			View oView = CreateView(oRoot, root);
			if (oView is ViewGroup oGroup) InflateChildren(oRoot, oGroup);
			if (attachToRoot && root != null)
			{
				root.AddView(oView);
				return root;
			}
			return oView;
		}

		private static XElement LoadLayout(int resource)
		{
			if (!ResourceRegistry.TryGetName(resource, out string sType, out string sName)) return null;
			string sFile = ResourceRegistry.FindFile("layout", sName) ?? throw new Resources.NotFoundException("No layout file for " + sName);
			return XDocument.Load(sFile).Root;
		}

		private View FrameworkLayout(int resource)
		{
			switch (resource)
			{
				case Android.Resource.Layout.SimpleListItemMultipleChoice:
				case Android.Resource.Layout.SimpleListItemSingleChoice:
					return new CheckedTextView(Context) { Id = Android.Resource.Id.Text1 };
				case Android.Resource.Layout.SimpleListItem1:
				case Android.Resource.Layout.SimpleSpinnerItem:
				case Android.Resource.Layout.SimpleSpinnerDropDownItem:
					return new TextView(Context) { Id = Android.Resource.Id.Text1 };
				case Android.Resource.Layout.SimpleListItem2:
					var oLayout = new LinearLayout(Context);
					oLayout.AddView(new TextView(Context) { Id = Android.Resource.Id.Text1 });
					oLayout.AddView(new TextView(Context) { Id = Android.Resource.Id.Text2 });
					return oLayout;
			}
			throw new Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
		}

		private void InflateChildren(XElement parentElement, ViewGroup parent)
		{
			foreach (XElement oElement in parentElement.Elements())
			{
				string sName = oElement.Name.LocalName;
				// A requestFocus element is skipped in this stub, whereas Android gives focus to
				// the enclosing view.
				if (sName == "requestFocus" || sName == "tag") continue;
				if (sName == "include")
				{
					int iLayout = ResourceRegistry.ResolveId((string)oElement.Attribute("layout"));
					int iCount = parent.ChildCount;
					Inflate(iLayout, parent, true);
					var a = new XmlAttributeSet(oElement);
					int iId = ResourceRegistry.ResolveId(a.Get("id"));
					View oIncluded = parent.GetChildAt(iCount);
					if (oIncluded != null && iId != 0 && parent.ChildCount == iCount + 1) oIncluded.Id = iId;
					if (oIncluded != null && a.Get("visibility") == "gone") oIncluded.Visibility = ViewStates.Gone;
					continue;
				}
				if (sName == "fragment" || sName == "androidx.fragment.app.FragmentContainerView")
				{
					View oFragmentView = AndroidX.Fragment.App.FragmentManager.InflateFragment(Context, new XmlAttributeSet(oElement), parent, this);
					if (oFragmentView != null) parent.AddView(oFragmentView);
					continue;
				}
				View oView = CreateView(oElement, parent);
				if (oView is ViewGroup oGroup) InflateChildren(oElement, oGroup);
				parent.AddView(oView);
			}
		}

		private View CreateView(XElement element, ViewGroup parent)
		{
			string sName = element.Name.LocalName;
			if (sName == "view") sName = (string)element.Attribute("class") ?? "View";
			var oAttrs = new XmlAttributeSet(element);
			Type oType = FindViewType(sName, element.HasElements);
			ConstructorInfo oCtor = oType.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
			if (oCtor != null) return (View)oCtor.Invoke(new object[] { Context, oAttrs });
			oCtor = oType.GetConstructor(new[] { typeof(Context) }) ?? throw new InvalidOperationException("Cannot inflate " + sName + ": no (Context) or (Context, IAttributeSet) constructor");
			var oView = (View)oCtor.Invoke(new object[] { Context });
			oView.ApplyAttributes(oAttrs);
			return oView;
		}

		private static Type FindViewType(string name, bool hasChildren)
		{
			lock (s_oTypeCache)
			{
				if (s_oTypeCache.TryGetValue(name, out Type oCached)) return oCached;
				Type oType = null;
				if (!name.Contains('.'))
				{
					foreach (string sNs in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
					{
						oType = typeof(View).Assembly.GetType(sNs + name);
						if (oType != null) break;
					}
				}
				else
				{
					foreach (Assembly oAssembly in AppDomain.CurrentDomain.GetAssemblies())
					{
						oType = AndroidHost.LoadableTypes(oAssembly).FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));
						if (oType != null) break;
					}
					if (oType == null)
					{
						// A library class without a stand-in (e.g. a design-library layout): by its short name, else a plain group.
						string sShort = name.Substring(name.LastIndexOf('.') + 1);
						oType = typeof(View).Assembly.GetType("Android.Widget." + sShort);
					}
				}
				// A class name that matches no type becomes a FrameLayout, or a plain View when
				// the element has no children; Android throws an InflateException instead.
				oType = oType ?? (hasChildren ? typeof(FrameLayout) : typeof(View));
				s_oTypeCache[name] = oType;
				return oType;
			}
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction
	{
		Unspecified = 0,
		None = 1,
		Go = 2,
		Search = 3,
		Send = 4,
		Next = 5,
		Done = 6,
		Previous = 7
	}

	[Flags]
	public enum HideSoftInputFlags
	{
		None = 0,
		ImplicitOnly = 1,
		NotAlways = 2
	}

	public class InputMethodManager : Java.Lang.Object
	{
		/// <summary>
		/// These methods do nothing and always return true in this stub; Android returns whether
		/// the request took effect.
		/// </summary>
		public bool HideSoftInputFromWindow(IBinder windowToken, int flags) { return true; }
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { return true; }
		public bool ShowSoftInput(View view, int flags) { return true; }
	}
}
