/*
 * A numeric input box for amounts that limits entry to ten characters and attaches a
 * currency-formatting watcher only while it has focus, so typed digits are reformatted with
 * grouping commas and at most two decimals.
 */
using System;
using Android.Text;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Android.Content;
using Android.Views;

namespace Shared.Droid.QuameFen.Shared.Droid.UI.Controls
{
	/// <summary>
	/// Currency edit text.
	/// </summary>
	public class CurrencyEditText : EditText
	{
		public const string prefix = "";
		public CurrencyTextWatcher mCurrencyTextWatcher;

		public const int MAX_LENGTH = 10;
		public const int MAX_DECIMAL = 2;

		public CurrencyEditText(Context context) : base(context)
		{
			Init();
		}

		/// <summary>
		/// Passes the platform EditText style as the default style attribute.
		/// </summary>
		public CurrencyEditText(Context context, IAttributeSet attrs) : base(context, attrs, Android.Resource.Attribute.EditTextStyle)
		{
			Init();
		}

		public CurrencyEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Init();
		}

		protected void Init()
		{
			mCurrencyTextWatcher = new CurrencyTextWatcher(this, prefix);
			InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
			// The limit counts formatted characters, so grouping commas use up length: "1,234,567"
			// takes nine of the ten.
			SetFilters(new IInputFilter[] { new InputFilterLengthFilter(MAX_LENGTH) });
		}

		protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
			base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);

			if (gainFocus)
			{
				// Attached only while focused, so text set while the field is unfocused is not
				// reformatted.
				AddTextChangedListener(mCurrencyTextWatcher);
				if (string.IsNullOrEmpty(Text))
				{
					Text = "";
				}
			}
			else
			{
				RemoveTextChangedListener(mCurrencyTextWatcher);
				if (this.Text.Equals(""))
				{
					Text = "";
				}
			}
		}



	}
}
