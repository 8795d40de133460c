using System;
using Android.Widget;
using Android.Text;
using Java.Math;
using Java.Text;

namespace Shared.Droid.QuameFen.Shared.Droid.UI.Controls
{
	/// <summary>
	/// Currency text watcher.
	/// </summary>
	public class CurrencyTextWatcher : Java.Lang.Object, ITextWatcher
	{
		EditText mEditText;
		string prevString;
		string prefix;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Shared.Droid.QuameFen.Shared.Droid.UI.Controls.CurrencyTextWatcher"/> class.
		/// </summary>
		public CurrencyTextWatcher()
		{
			// Required empty constructor
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Shared.Droid.QuameFen.Shared.Droid.UI.Controls.CurrencyTextWatcher"/> class.
		/// </summary>
		/// <param name="editText">Edit text.</param>
		/// <param name="prefix">Prefix.</param>
		public CurrencyTextWatcher(EditText editText, string prefix)
		{
			mEditText = editText;
			this.prefix = prefix;
		}

		/// <summary>
		/// Befores the text changed.
		/// </summary>
		/// <param name="s">S.</param>
		/// <param name="start">Start.</param>
		/// <param name="count">Count.</param>
		/// <param name="after">After.</param>
		public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
		{
		}

		/// <summary>
		/// Ons the text changed.
		/// </summary>
		/// <param name="s">S.</param>
		/// <param name="start">Start.</param>
		/// <param name="before">Before.</param>
		/// <param name="count">Count.</param>
		public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
		{
		}

		/// <summary>
		/// Afters the text changed.
		/// </summary>
		/// <param name="editable">Editable.</param>
		public void AfterTextChanged(IEditable editable)
		{
			string userInput = editable.ToString();
			// Restores the prefix if the user deleted into it; with the empty prefix this never
			// fires.
			if (userInput.Length < prefix.Length)
			{
				mEditText.Text = prefix;
				mEditText.SetSelection(prefix.Length);
				return;
			}

			// An empty field returns here, so the empty string never reaches the BigDecimal parse.
			if (userInput.Equals(prefix))
			{
				return;
			}

			string cleanString = userInput;
			if (!string.IsNullOrEmpty(prefix))
			{
				cleanString = cleanString.Replace(prefix, "");
			}
			// Grouping commas are removed so reformatting starts from raw digits; "1,2345" becomes
			// "12345" and then "12,345".
			cleanString = cleanString.Replace(",", "");

			string formattedString;
			if (cleanString.Contains("."))
			{
				formattedString = formatDecimal(cleanString);
			}
			else
			{
				formattedString = formatInteger(cleanString);
			}




			// The listener is removed while Text is set, because setting it would call this method
			// again.
			mEditText.RemoveTextChangedListener(this);
			mEditText.Text = formattedString;
			// The cursor goes to the end, capped at MAX_LENGTH so it stays within the length
			// filter.
			if (formattedString.Length <= CurrencyEditText.MAX_LENGTH)
			{
				mEditText.SetSelection(formattedString.Length);
			}
			else 
			{
				mEditText.SetSelection(CurrencyEditText.MAX_LENGTH);
			}

			mEditText.AddTextChangedListener(this);
		}

		/// <summary>
		/// Formats the integer.
		/// </summary>
		/// <returns>The integer.</returns>
		/// <param name="str">String.</param>
		private string formatInteger(string str)
		{
			BigDecimal parsed = new BigDecimal(str);

			DecimalFormat formatter = new DecimalFormat(prefix + "#,###", new DecimalFormatSymbols(Java.Util.Locale.Us));
			return formatter.Format(parsed);
		}

		/// <summary>
		/// Formats the decimal.
		/// </summary>
		/// <returns>The decimal.</returns>
		/// <param name="str">String.</param>
		private string formatDecimal(string str)
		{
			// A lone "." cannot be parsed as a BigDecimal, so it is kept as typed.
			if (str.Equals("."))
			{
				return prefix + ".";
			}


			BigDecimal parsed = new BigDecimal(str);
			// The pattern keeps as many decimals as were typed, up to two, so "1234.5" becomes
			// "1,234.5" and a trailing "1." stays "1.".
			DecimalFormat formatter = new DecimalFormat(prefix + "#,###." + getDecimalPattern(str), new DecimalFormatSymbols(Java.Util.Locale.Us));
			// Rounding down truncates a third decimal: "1.239" becomes "1.23".
			formatter.RoundingMode = RoundingMode.Down;


			return formatter.Format(parsed);

		}

		/// <summary>
		/// Gets the decimal pattern.
		/// </summary>
		/// <returns>The decimal pattern.</returns>
		/// <param name="str">String.</param>
		private string getDecimalPattern(string str)
		{
			// The number of digits after the point: "12.345" has 3.
			int decimalCount = str.Length - 1 - str.IndexOf(".");
			string decimalPattern = "";
			for (int i = 0; i < decimalCount && i < CurrencyEditText.MAX_DECIMAL; i++)
			{
				decimalPattern += "0";
			}
			return decimalPattern;
		}
	}
}
