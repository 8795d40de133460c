// Stand-in of the Android host: Android.Widget (text fields, buttons, lists, spinners, adapters,
// layouts) as plain objects holding their state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	public class TextView : View
	{
		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
			{
				Handled = handled;
				ActionId = actionId;
				Event = e;
			}

			public bool Handled { get; set; }
			public ImeAction ActionId { get; private set; }
			public KeyEvent Event { get; private set; }
		}

		private readonly List<ITextWatcher> m_oWatchers = new List<ITextWatcher>();
		private string m_sText = string.Empty;

		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public string Hint { get; set; }
		public InputTypes InputType { get; set; }
		public ImeAction ImeOptions { get; set; }
		public int SelectionStart { get; private set; }
		public IInputFilter[] Filters { get; private set; } = new IInputFilter[0];

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		/// <summary>The text; setting it runs the filters (typing only), the watchers and the TextChanged handlers, as Android does.</summary>
		public string Text
		{
			get { return m_sText; }
			set { SetTextInternal(value ?? string.Empty); }
		}

		public Java.Lang.ICharSequence TextFormatted
		{
			get { return new Java.Lang.String(m_sText); }
			set { Text = value?.ToString(); }
		}

		public void SetText(string text) { Text = text; }
		public void SetText(int resid) { Text = Resources.Instance.GetString(resid); }
		public void SetTextColor(Color color) { TextColor = color; }
		public Color TextColor { get; private set; }
		public void SetHint(int resid) { Hint = Resources.Instance.GetString(resid); }
		public void SetFilters(IInputFilter[] filters) { Filters = filters ?? new IInputFilter[0]; }
		/// <summary>
		/// Any index is stored as given, whereas Android's EditText.setSelection throws
		/// IndexOutOfBoundsException for an index past the text's length.
		/// </summary>
		public void SetSelection(int index) { SelectionStart = index; }
		public void AddTextChangedListener(ITextWatcher watcher) { m_oWatchers.Add(watcher); }
		public void RemoveTextChangedListener(ITextWatcher watcher) { m_oWatchers.Remove(watcher); }

		private void SetTextInternal(string text)
		{
			string sOld = m_sText;
			var oWatchers = m_oWatchers.ToList();
			var oOld = new Java.Lang.String(sOld);
			foreach (ITextWatcher w in oWatchers) w.BeforeTextChanged(oOld, 0, sOld.Length, text.Length);
			BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(oOld, 0, sOld.Length, text.Length));
			m_sText = text;
			SelectionStart = text.Length;
			var oNew = new Java.Lang.String(text);
			foreach (ITextWatcher w in oWatchers) w.OnTextChanged(oNew, 0, sOld.Length, text.Length);
			TextChanged?.Invoke(this, new TextChangedEventArgs(oNew, 0, sOld.Length, text.Length));
			var oEditable = new Editable(this);
			foreach (ITextWatcher w in oWatchers) w.AfterTextChanged(oEditable);
			AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(oEditable));
		}

		/// <summary>The user types text into the field (replacing it): the input filters apply, then as Text.</summary>
		public void Type(string text)
		{
			Java.Lang.ICharSequence oText = new Java.Lang.String(text ?? string.Empty);
			foreach (IInputFilter f in Filters)
			{
				// Each filter gets an empty field as dest with a 0..0 range, whereas Android
				// passes the field's current text and the range being replaced, so a length filter
				// here always sees room for its full maximum.
				Java.Lang.ICharSequence oFiltered = f.FilterFormatted(oText, 0, oText.Length(), new Editable(""), 0, 0);
				if (oFiltered != null) oText = oFiltered;
			}
			Text = oText.ToString();
		}

		/// <summary>The user presses the keyboard's action key (Go, Done ...): the EditorAction handlers run.</summary>
		public bool OnEditorAction(ImeAction actionCode)
		{
			// With no handler this returns false and nothing else happens, whereas Android's
			// TextView then runs its default action, such as moving focus on Next or hiding the
			// keyboard on Done.
			if (EditorAction == null) return false;
			var oArgs = new EditorActionEventArgs(true, actionCode, null);
			EditorAction(this, oArgs);
			return oArgs.Handled;
		}

		protected internal override void ApplyAttributes(XmlAttributeSet a)
		{
			base.ApplyAttributes(a);
			string sText = a.Get("text");
			if (sText != null) m_sText = ResourceRegistry.ResolveText(sText);
			string sHint = a.Get("hint");
			if (sHint != null) Hint = ResourceRegistry.ResolveText(sHint);
			switch (a.Get("imeOptions"))
			{
				case "actionGo": ImeOptions = ImeAction.Go; break;
				case "actionDone": ImeOptions = ImeAction.Done; break;
				case "actionSearch": ImeOptions = ImeAction.Search; break;
				case "actionNext": ImeOptions = ImeAction.Next; break;
				case "actionSend": ImeOptions = ImeAction.Send; break;
			}
			string sMax = a.Get("maxLength");
			if (sMax != null && int.TryParse(sMax, out int iMax)) Filters = new IInputFilter[] { new InputFilterLengthFilter(iMax) };
			string sInput = a.Get("inputType");
			if (sInput != null)
			{
				InputTypes eType = 0;
				foreach (string s in sInput.Split('|'))
				{
					switch (s.Trim())
					{
						case "number": eType |= InputTypes.ClassNumber; break;
						case "numberDecimal": eType |= InputTypes.ClassNumber | InputTypes.NumberFlagDecimal; break;
						case "phone": eType |= InputTypes.ClassPhone; break;
						case "textPassword": eType |= InputTypes.ClassText | InputTypes.TextVariationPassword; break;
						case "textCapCharacters": eType |= InputTypes.ClassText | InputTypes.TextFlagCapCharacters; break;
						case "textMultiLine": eType |= InputTypes.ClassText | InputTypes.TextFlagMultiLine; break;
						default: eType |= InputTypes.ClassText; break;
					}
				}
				InputType = eType;
			}
		}

		public override string ToString()
		{
			return base.ToString() + " \"" + Text + "\"";
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
	}

	public class AutoCompleteTextView : EditText
	{
		public AutoCompleteTextView(Context context) : base(context) { }
		public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
	}

	public class CompoundButton : Button
	{
		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; private set; }
		}

		private bool m_bChecked;

		public CompoundButton(Context context) : base(context) { }
		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public bool Checked
		{
			get { return m_bChecked; }
			set
			{
				if (m_bChecked == value) return;
				m_bChecked = value;
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
				(Parent as RadioGroup)?.ChildChecked(this);
			}
		}

		public void Toggle() { Checked = !Checked; }

		public override bool PerformClick()
		{
			if (this is RadioButton) Checked = true;
			else Toggle();
			base.PerformClick();
			// Returns true whether or not any click handler ran, whereas Android's performClick
			// returns true only when an OnClickListener was called.
			return true;
		}

		protected internal override void ApplyAttributes(XmlAttributeSet a)
		{
			base.ApplyAttributes(a);
			if (a.Get("checked") == "true") m_bChecked = true;
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }
		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ToggleButton : CompoundButton
	{
		public ToggleButton(Context context) : base(context) { }
		public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class CheckedTextView : TextView
	{
		public CheckedTextView(Context context) : base(context) { }
		public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public bool Checked { get; set; }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		/// <summary>The image shown: a drawable resource id, a drawable or a bitmap.</summary>
		public int ImageResource { get; private set; }
		public Drawable Drawable { get; private set; }
		public Bitmap ImageBitmap { get; private set; }

		public void SetImageResource(int resId) { ImageResource = resId; Drawable = null; ImageBitmap = null; }
		public void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageResource = drawable?.ResourceId ?? 0; ImageBitmap = null; }
		public void SetImageBitmap(Bitmap bm) { ImageBitmap = bm; ImageResource = 0; Drawable = null; }

		private Drawable Shown { get { return Drawable ?? (ImageResource != 0 ? Drawable.FromResource(ImageResource) : ImageBitmap != null ? new BitmapDrawable(null, ImageBitmap) : null); } }

		/// <summary>Without a size from the layout, the view takes its image's size.</summary>
		protected override int DefaultWidth { get { int i = Shown?.IntrinsicWidth ?? -1; return i > 0 ? i : base.DefaultWidth; } }
		protected override int DefaultHeight { get { int i = Shown?.IntrinsicHeight ?? -1; return i > 0 ? i : base.DefaultHeight; } }

		/// <summary>Draws the image stretched over the view.</summary>
		protected override void OnDraw(Canvas canvas)
		{
			Shown?.Draw(canvas);
		}

		protected internal override void ApplyAttributes(XmlAttributeSet a)
		{
			base.ApplyAttributes(a);
			ImageResource = ResourceRegistry.ResolveId(a.Get("src"));
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { Clickable = true; }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public int Progress { get; set; }
		public int Max { get; set; } = 100;
		public bool Indeterminate { get; set; }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public float Weight { get; set; }
		}

		public Orientation Orientation { get; set; }
	}

	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class TableLayout : LinearLayout
	{
		public TableLayout(Context context) : base(context) { }
		public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class TableRow : LinearLayout
	{
		public TableRow(Context context) : base(context) { }
		public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup(Context context) : base(context) { }
		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
			public int CheckedId { get; private set; }
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		/// <summary>The id of the checked radio button (-1 when none).</summary>
		public int CheckedRadioButtonId
		{
			get { return Buttons().FirstOrDefault(b => b.Checked)?.Id ?? -1; }
		}

		public void Check(int id)
		{
			RadioButton oButton = Buttons().FirstOrDefault(b => b.Id == id);
			// An id that matches no button, -1 included, changes nothing here, whereas Android's
			// RadioGroup.check(-1) clears the group.
			if (oButton != null) oButton.Checked = true;
		}

		public void ClearCheck()
		{
			// Each uncheck goes through Checked and then ChildChecked, which returns early for an
			// unchecked button, so CheckedChange is not raised, whereas Android's clearCheck
			// reports -1 to its listener.
			foreach (RadioButton b in Buttons()) b.Checked = false;
		}

		internal void ChildChecked(CompoundButton button)
		{
			if (!button.Checked) return;
			foreach (RadioButton b in Buttons()) if (b != button) b.Checked = false;
			CheckedChange?.Invoke(this, new CheckedChangeEventArgs(button.Id));
		}

		private IEnumerable<RadioButton> Buttons()
		{
			var oStack = new Stack<View>(Children.Reverse());
			while (oStack.Count > 0)
			{
				View v = oStack.Pop();
				if (v is RadioButton r) yield return r;
				else if (v is ViewGroup g && !(v is RadioGroup)) foreach (View c in g.Children.Reverse()) oStack.Push(c);
			}
		}
	}

	public enum ChoiceMode
	{
		None = 0,
		Single = 1,
		Multiple = 2
	}

	public enum ScrollState
	{
		Idle = 0,
		TouchScroll = 1,
		Fling = 2
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1
	}

	/// <summary>A toast: shown toasts are recorded for the device (AndroidHost has none; see Toast.Shown).</summary>
	public class Toast : Java.Lang.Object
	{
		public static readonly List<string> Shown = new List<string>();

		public string Text { get; private set; }

		public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast { Text = text }; }
		public static Toast MakeText(Context context, int resId, ToastLength duration) { return new Toast { Text = Resources.Instance.GetString(resId) }; }

		public void Show()
		{
			lock (Shown) Shown.Add(Text);
		}
	}

	#region Adapters

	public interface IAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		int GetItemViewType(int position);
		int ViewTypeCount { get; }
		bool HasStableIds { get; }
		bool IsEmpty { get; }
	}

	public interface IListAdapter : IAdapter
	{
		bool AreAllItemsEnabled();
		bool IsEnabled(int position);
	}

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		internal event EventHandler DataSetChanged;

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public virtual int GetItemViewType(int position) { return 0; }
		public virtual int ViewTypeCount { get { return 1; } }
		public virtual bool HasStableIds { get { return false; } }
		public virtual bool IsEmpty { get { return Count == 0; } }
		public virtual bool AreAllItemsEnabled() { return true; }
		public virtual bool IsEnabled(int position) { return true; }
		public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) { return GetView(position, convertView, parent); }

		public void NotifyDataSetChanged()
		{
			DataSetChanged?.Invoke(this, EventArgs.Empty);
		}

		public void NotifyDataSetInvalidated()
		{
			// Raises the same event as NotifyDataSetChanged, whereas Android tells its observers
			// through a separate onInvalidated call.
			DataSetChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) { return null; }
	}

	/// <summary>Rows from a list of string lists: each "from" key's value goes to the "to" view (text to a TextView, an int drawable to an ImageView).</summary>
	public class SimpleAdapter : BaseAdapter
	{
		private readonly Context m_oContext;
		private readonly IList<IDictionary<string, object>> m_oData;
		private readonly int m_iResource;
		private readonly string[] m_aFrom;
		private readonly int[] m_aTo;

		public SimpleAdapter(Context context, IList<IDictionary<string, object>> data, int resource, string[] from, int[] to)
		{
			m_oContext = context;
			m_oData = data;
			m_iResource = resource;
			m_aFrom = from;
			m_aTo = to;
		}

		public override int Count { get { return m_oData.Count; } }
		public override Java.Lang.Object GetItem(int position) { return new Java.Lang.Object { Value = m_oData[position] }; }
		public override long GetItemId(int position) { return position; }

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View oView = convertView ?? LayoutInflater.From(m_oContext).Inflate(m_iResource, parent, false);
			IDictionary<string, object> oRow = m_oData[position];
			for (int i = 0; i < m_aTo.Length && i < m_aFrom.Length; i++)
			{
				View oTarget = oView.FindViewById(m_aTo[i]);
				// A key missing from the row leaves the target view untouched, whereas Android's
				// SimpleAdapter binds it as empty text.
				if (oTarget == null || !oRow.TryGetValue(m_aFrom[i], out object oValue)) continue;
				if (oTarget is CompoundButton oCheck && oValue is bool b) oCheck.Checked = b;
				else if (oTarget is TextView oText) oText.Text = oValue?.ToString() ?? string.Empty;
				else if (oTarget is ImageView oImage)
				{
					// A value that is neither an int nor an int's text leaves the image as it is,
					// whereas Android's SimpleAdapter loads such a string as an image URI.
					if (oValue is int iRes) oImage.SetImageResource(iRes);
					else if (int.TryParse(oValue?.ToString(), out int iParsed)) oImage.SetImageResource(iParsed);
				}
			}
			return oView;
		}
	}

	/// <summary>Rows of the items' ToString() in the text view (android.R.id.text1 or the given one).</summary>
	public class ArrayAdapter<T> : BaseAdapter
	{
		private readonly Context m_oContext;
		private readonly int m_iResource;
		private readonly int m_iTextViewId;
		private readonly List<T> m_oItems;
		private int m_iDropDownResource;

		public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<T>()) { }
		public ArrayAdapter(Context context, int resource, IList<T> objects) : this(context, resource, 0, objects) { }
		public ArrayAdapter(Context context, int resource, T[] objects) : this(context, resource, 0, objects) { }

		public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
		{
			m_oContext = context;
			m_iResource = resource;
			m_iDropDownResource = resource;
			m_iTextViewId = textViewResourceId;
			// The items are copied, so later changes to the caller's list do not show in the
			// adapter, whereas Android's ArrayAdapter keeps the given list itself, and one built
			// from an array rejects Add.
			m_oItems = objects.ToList();
		}

		public override int Count { get { return m_oItems.Count; } }
		public T this[int position] { get { return m_oItems[position]; } }
		public override Java.Lang.Object GetItem(int position) { return new Java.Lang.Object { Value = m_oItems[position] }; }
		public override long GetItemId(int position) { return position; }
		public int GetPosition(T item) { return m_oItems.IndexOf(item); }
		public void Add(T item) { m_oItems.Add(item); NotifyDataSetChanged(); }
		public void AddAll(IEnumerable<T> items) { m_oItems.AddRange(items); NotifyDataSetChanged(); }
		public void Clear() { m_oItems.Clear(); NotifyDataSetChanged(); }
		public void SetDropDownViewResource(int resource) { m_iDropDownResource = resource; }

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			return Bind(position, convertView ?? LayoutInflater.From(m_oContext).Inflate(m_iResource, parent, false));
		}

		public override View GetDropDownView(int position, View convertView, ViewGroup parent)
		{
			return Bind(position, convertView ?? LayoutInflater.From(m_oContext).Inflate(m_iDropDownResource, parent, false));
		}

		private View Bind(int position, View view)
		{
			// With no text view id, a row that is not itself a TextView falls back to
			// android.R.id.text1, and a text view that is not found is skipped, whereas Android's
			// ArrayAdapter throws in both cases.
			TextView oText = m_iTextViewId != 0 ? view.FindViewById<TextView>(m_iTextViewId) : view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
			if (oText != null) oText.Text = m_oItems[position]?.ToString() ?? string.Empty;
			return view;
		}
	}

	public class ArrayAdapter : ArrayAdapter<object>
	{
		public ArrayAdapter(Context context, int resource) : base(context, resource) { }
		public ArrayAdapter(Context context, int resource, IList<object> objects) : base(context, resource, objects) { }
	}

	#endregion

	#region Adapter views

	public abstract class AdapterView : ViewGroup
	{
		public const int InvalidPosition = -1;

		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class ItemLongClickEventArgs : ItemClickEventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class ItemSelectedEventArgs : ItemClickEventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
		}

		public class NothingSelectedEventArgs : EventArgs
		{
			public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
			public AdapterView Parent { get; private set; }
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		public event EventHandler<NothingSelectedEventArgs> NothingSelected;

		public int Count { get { return RawAdapter?.Count ?? 0; } }
		public int SelectedItemPosition { get; protected set; } = InvalidPosition;
		public Java.Lang.Object SelectedItem { get { return SelectedItemPosition >= 0 && SelectedItemPosition < Count ? RawAdapter.GetItem(SelectedItemPosition) : null; } }
		public long SelectedItemId { get { return SelectedItemPosition >= 0 && SelectedItemPosition < Count ? RawAdapter.GetItemId(SelectedItemPosition) : long.MinValue; } }

		internal abstract IAdapter RawAdapter { get; }

		/// <summary>
		/// A negative position goes on to the adapter here, whereas Android's getItemAtPosition and
		/// getItemIdAtPosition return null and INVALID_ROW_ID for it.
		/// </summary>
		public Java.Lang.Object GetItemAtPosition(int position) { return RawAdapter?.GetItem(position); }
		public long GetItemIdAtPosition(int position) { return RawAdapter?.GetItemId(position) ?? long.MinValue; }

		/// <summary>The row view of a position, as the list would show it.</summary>
		public virtual View GetRowView(int position)
		{
			return RawAdapter?.GetView(position, null, this);
		}

		/// <summary>The user taps a row: the ItemClick handlers run.</summary>
		public virtual bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null) return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}

		public bool PerformItemLongClick(int position)
		{
			if (ItemLongClick == null) return false;
			var oArgs = new ItemLongClickEventArgs(true, this, GetRowView(position), position, GetItemIdAtPosition(position));
			ItemLongClick(this, oArgs);
			return oArgs.Handled;
		}

		protected void FireItemSelected(int position)
		{
			// ItemSelected gets null as the view, whereas Android passes the selected row's view.
			if (position >= 0 && position < Count) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, GetItemIdAtPosition(position)));
			else NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
		}
	}

	public interface IAbsListViewOnScrollListener
	{
		void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
		void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
	}

	public abstract class AbsListView : AdapterView
	{
		private IListAdapter m_oAdapter;
		private readonly SparseBooleanArray m_oChecked = new SparseBooleanArray();

		protected AbsListView(Context context) : base(context) { }
		protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public interface IOnScrollListener : IAbsListViewOnScrollListener
		{
		}

		public IListAdapter Adapter
		{
			get { return m_oAdapter; }
			set
			{
				m_oAdapter = value;
				m_oChecked.Clear();
			}
		}

		internal override IAdapter RawAdapter { get { return m_oAdapter; } }

		public ChoiceMode ChoiceMode { get; set; }
		public IAbsListViewOnScrollListener ScrollListener { get; private set; }
		/// <summary>
		/// Gives null in single-choice mode too, whereas Android returns the checked positions in
		/// any mode but None.
		/// </summary>
		public SparseBooleanArray CheckedItemPositions { get { return ChoiceMode == ChoiceMode.Multiple ? m_oChecked : null; } }
		/// <summary>
		/// Gives the first checked position in any choice mode, whereas Android returns it only in
		/// single-choice mode with exactly one entry, and InvalidPosition otherwise.
		/// </summary>
		public int CheckedItemPosition { get { for (int i = 0; i < m_oChecked.Size(); i++) if (m_oChecked.ValueAt(i)) return m_oChecked.KeyAt(i); return InvalidPosition; } }
		public int CheckedItemCount { get { int n = 0; for (int i = 0; i < m_oChecked.Size(); i++) if (m_oChecked.ValueAt(i)) n++; return n; } }

		public void SetOnScrollListener(IAbsListViewOnScrollListener l) { ScrollListener = l; }

		public bool IsItemChecked(int position) { return m_oChecked.Get(position); }

		public void SetItemChecked(int position, bool value)
		{
			if (ChoiceMode == ChoiceMode.None) return;
			if (ChoiceMode == ChoiceMode.Single && value) m_oChecked.Clear();
			m_oChecked.Put(position, value);
		}

		public void ClearChoices() { m_oChecked.Clear(); }

		/// <summary>In a choice mode a checkable row shows its position's check, as Android's list sets it.</summary>
		public override View GetRowView(int position)
		{
			View oRow = base.GetRowView(position);
			if (ChoiceMode != ChoiceMode.None)
			{
				if (oRow is CheckedTextView oChecked) oChecked.Checked = IsItemChecked(position);
				else if (oRow is CompoundButton oButton) oButton.Checked = IsItemChecked(position);
			}
			return oRow;
		}

		/// <summary>A row tap also toggles the row's check in a choice mode, as on Android.</summary>
		public override bool PerformItemClick(View view, int position, long id)
		{
			if (ChoiceMode == ChoiceMode.Multiple) SetItemChecked(position, !IsItemChecked(position));
			else if (ChoiceMode == ChoiceMode.Single) SetItemChecked(position, true);
			return base.PerformItemClick(view, position, id) || ChoiceMode != ChoiceMode.None;
		}
	}

	public class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class GridView : AbsListView
	{
		public GridView(Context context) : base(context) { }
		public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int NumColumns { get; set; }
	}

	/// <summary>A spinner: a new adapter or selection is reported to ItemSelected on the UI queue, as Android's layout pass does.</summary>
	public class Spinner : AdapterView
	{
		private ISpinnerAdapter m_oAdapter;
		private int m_iReported = InvalidPosition;
		private bool m_bCheckPosted;

		public Spinner(Context context) : base(context) { }
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public ISpinnerAdapter Adapter
		{
			get { return m_oAdapter; }
			set
			{
				if (m_oAdapter is BaseAdapter oOld) oOld.DataSetChanged -= OnDataSetChanged;
				m_oAdapter = value;
				if (m_oAdapter is BaseAdapter oNew) oNew.DataSetChanged += OnDataSetChanged;
				m_iReported = InvalidPosition;
				SelectedItemPosition = Count > 0 ? 0 : InvalidPosition;
				PostSelectionCheck();
			}
		}

		internal override IAdapter RawAdapter { get { return m_oAdapter; } }

		public void SetSelection(int position)
		{
			SetSelection(position, false);
		}

		public void SetSelection(int position, bool animate)
		{
			if (position < 0 || position >= Count) return;
			SelectedItemPosition = position;
			PostSelectionCheck();
		}

		private void OnDataSetChanged(object sender, EventArgs e)
		{
			if (SelectedItemPosition >= Count) SelectedItemPosition = Count > 0 ? 0 : InvalidPosition;
			if (SelectedItemPosition == InvalidPosition && Count > 0) SelectedItemPosition = 0;
			PostSelectionCheck();
		}

		private void PostSelectionCheck()
		{
			if (m_bCheckPosted) return;
			m_bCheckPosted = true;
			UiThread.Post(() =>
			{
				m_bCheckPosted = false;
				if (SelectedItemPosition == m_iReported) return;
				m_iReported = SelectedItemPosition;
				FireItemSelected(SelectedItemPosition);
			});
		}
	}

	#endregion
}
