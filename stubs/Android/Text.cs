// Stand-in of the Android host: Android.Text (input types, input filters, text watchers).
using System;
using Java.Lang;

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		Null = 0,
		ClassText = 0x1,
		ClassNumber = 0x2,
		ClassPhone = 0x3,
		ClassDatetime = 0x4,
		TextFlagCapCharacters = 0x1000,
		TextFlagCapWords = 0x2000,
		TextFlagMultiLine = 0x20000,
		TextVariationPassword = 0x80,
		NumberFlagSigned = 0x1000,
		NumberFlagDecimal = 0x2000
	}

	public interface ISpanned : ICharSequence
	{
	}

	/// <summary>
	/// This interface has no editing methods, unlike Android's Editable, which has append, insert,
	/// delete and replace.
	/// </summary>
	public interface IEditable : ICharSequence
	{
	}

	public interface IInputFilter
	{
		ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
	}

	/// <summary>Keeps at most Max characters (what a maxLength field does to typed text).</summary>
	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter(int max)
		{
			Max = max;
		}

		public int Max { get; private set; }

		public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			int iKeep = Max - (dest.Length() - (dend - dstart));
			if (iKeep <= 0) return new Java.Lang.String(string.Empty);
			if (iKeep >= end - start) return null;
			// The cut can split a surrogate pair here. Android's LengthFilter drops a trailing
			// high surrogate, and returns "" if that leaves nothing.
			return new Java.Lang.String(source.ToString().Substring(start, iKeep));
		}
	}

	public interface ITextWatcher
	{
		void AfterTextChanged(IEditable s);
		void BeforeTextChanged(ICharSequence s, int start, int count, int after);
		void OnTextChanged(ICharSequence s, int start, int before, int count);
	}

	/// <summary>The text of a field as its watchers see it.</summary>
	public sealed class Editable : Java.Lang.Object, IEditable, ISpanned
	{
		private readonly Android.Widget.TextView m_oView;
		private readonly string m_sText;

		internal Editable(Android.Widget.TextView view) { m_oView = view; }
		internal Editable(string text) { m_sText = text; }

		private string Text { get { return m_oView != null ? m_oView.Text : m_sText; } }

		public int Length() { return Text.Length; }
		public char CharAt(int index) { return Text[index]; }
		public override string ToString() { return Text; }
		public System.Collections.Generic.IEnumerator<char> GetEnumerator() { return Text.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return Text.GetEnumerator(); }
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(ICharSequence text, int start, int before, int after)
		{
			Text = text;
			Start = start;
			BeforeCount = before;
			AfterCount = after;
		}

		public ICharSequence Text { get; private set; }
		public int Start { get; private set; }
		public int BeforeCount { get; private set; }
		public int AfterCount { get; private set; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable)
		{
			Editable = editable;
		}

		public IEditable Editable { get; private set; }
	}
}
