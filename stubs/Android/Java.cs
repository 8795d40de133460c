// Stand-in of the Android host: the Java.* types (Java.Lang, Java.IO, Java.Math, Java.Text) the app
// calls, as plain .NET objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Java.Lang
{
	/// <summary>Base of the bound Java objects; here a plain object that can carry a .NET value.</summary>
	public class Object : IDisposable
	{
		public Object()
		{
		}

		/// <summary>
		/// Always IntPtr.Zero here, while a bound Xamarin.Android object returns its JNI reference.
		/// </summary>
		public IntPtr Handle { get { return IntPtr.Zero; } }

		/// <summary>The .NET value a boxed Java value (string, number) stands for.</summary>
		internal object Value { get; set; }

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Empty in this stub, where Xamarin.Android releases the object's JNI reference.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		public override string ToString()
		{
			return Value != null ? Convert.ToString(Value, CultureInfo.InvariantCulture) : base.ToString();
		}

		public static implicit operator Object(string s) { return s == null ? null : new String(s); }
		/// <summary>
		/// Numbers and booleans become a plain Object carrying the value here, not the
		/// Java.Lang.Integer, Long, Boolean or Double that Xamarin.Android creates, so type tests
		/// on those classes fail.
		/// </summary>
		public static implicit operator Object(int i) { return new Object { Value = i }; }
		public static implicit operator Object(long l) { return new Object { Value = l }; }
		public static implicit operator Object(bool b) { return new Object { Value = b }; }
		public static implicit operator Object(double d) { return new Object { Value = d }; }
		public static explicit operator string(Object o) { return o?.ToString(); }
	}

	public interface ICharSequence : IEnumerable<char>
	{
		int Length();
		char CharAt(int index);
		string ToString();
	}

	public sealed class String : Object, ICharSequence
	{
		private readonly string m_sValue;

		public String(string s)
		{
			m_sValue = s ?? string.Empty;
			Value = m_sValue;
		}

		public int Length() { return m_sValue.Length; }
		public char CharAt(int index) { return m_sValue[index]; }
		public override string ToString() { return m_sValue; }
		public IEnumerator<char> GetEnumerator() { return m_sValue.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_sValue.GetEnumerator(); }
	}

	public class ClassLoader : Object
	{
	}

	public class Exception : System.Exception
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

	public class IllegalArgumentException : Exception
	{
		public IllegalArgumentException(string message) : base(message) { }
	}

	public class Number : Object
	{
	}
}

namespace Java.IO
{
	/// <summary>A path on the host's file system.</summary>
	public class File : Java.Lang.Object
	{
		public static readonly string Separator = System.IO.Path.DirectorySeparatorChar.ToString();

		public File(string path)
		{
			Path = path ?? string.Empty;
		}

		public File(File parent, string child)
		{
			Path = System.IO.Path.Combine(parent.Path, child);
		}

		public string Path { get; private set; }
		public string AbsolutePath { get { return System.IO.Path.GetFullPath(Path); } }
		public File AbsoluteFile { get { return new File(AbsolutePath); } }
		public string Name { get { return System.IO.Path.GetFileName(Path); } }

		public bool Exists()
		{
			return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
		}

		public bool Mkdirs()
		{
			// If creating the folder fails, CreateDirectory throws here; Java's mkdirs returns
			// false instead.
			if (Exists()) return false;
			System.IO.Directory.CreateDirectory(Path);
			return true;
		}

		public override string ToString()
		{
			return Path;
		}
	}
}

namespace Java.Math
{
	public enum RoundingMode
	{
		Up, Down, Ceiling, Floor, HalfUp, HalfDown, HalfEven, Unnecessary
	}

	public class BigDecimal : Java.Lang.Number
	{
		public BigDecimal(string s)
		{
			// Exponent forms such as "1E3" throw FormatException here, and the range is limited to
			// .NET decimal. Java's BigDecimal accepts exponents and has arbitrary precision.
			Decimal = decimal.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);
			Value = Decimal;
		}

		internal decimal Decimal { get; private set; }
	}
}

namespace Java.Text
{
	/// <summary>Java's DecimalFormat for the patterns the app builds: literal prefix, "#,###", "." and up to a few fraction digits.</summary>
	public class DecimalFormat : Java.Lang.Object
	{
		private readonly string m_sPattern;

		public DecimalFormat(string pattern)
		{
			m_sPattern = pattern ?? string.Empty;
			RoundingMode = Java.Math.RoundingMode.HalfEven;
		}

		/// <summary>The symbols are the US ones whatever is asked: this stand-in formats with the invariant culture.</summary>
		public DecimalFormat(string pattern, DecimalFormatSymbols symbols) : this(pattern)
		{
		}

		public Java.Math.RoundingMode RoundingMode { get; set; }

		public string Format(Java.Lang.Object number)
		{
			decimal dValue = number is Java.Math.BigDecimal oBig ? oBig.Decimal : Convert.ToDecimal(number?.ToString() ?? "0", CultureInfo.InvariantCulture);
			int iStart = m_sPattern.IndexOfAny(new[] { '#', '0', ',', '.' });
			string sPrefix = iStart < 0 ? m_sPattern : m_sPattern.Substring(0, iStart);
			string sNumber = iStart < 0 ? string.Empty : m_sPattern.Substring(iStart);
			bool bGrouping = sNumber.Contains(",");
			int iDot = sNumber.IndexOf('.');
			int iFraction = iDot < 0 ? 0 : sNumber.Length - iDot - 1;
			bool bAlwaysDot = iDot >= 0 && iFraction == 0;

			decimal dFactor = 1;
			for (int i = 0; i < iFraction; i++) dFactor *= 10;
			decimal dScaled = dValue * dFactor;
			switch (RoundingMode)
			{
				case Java.Math.RoundingMode.Down: dScaled = decimal.Truncate(dScaled); break;
				case Java.Math.RoundingMode.Floor: dScaled = decimal.Floor(dScaled); break;
				case Java.Math.RoundingMode.Ceiling: dScaled = decimal.Ceiling(dScaled); break;
				case Java.Math.RoundingMode.HalfUp: dScaled = decimal.Round(dScaled, MidpointRounding.AwayFromZero); break;
				// Up, HalfDown and Unnecessary also round half-even here. Java rounds Up away from
				// zero and throws ArithmeticException for Unnecessary when rounding is needed.
				default: dScaled = decimal.Round(dScaled, MidpointRounding.ToEven); break;
			}
			decimal dRounded = dScaled / dFactor;

			// Every fraction digit is optional here, so "0.00" turns 1 into "1", not the "1.00"
			// Java gives.
			string sFormat = (bGrouping ? "#,##0" : "0") + (iFraction > 0 ? "." + new string('#', iFraction) : string.Empty);
			StringBuilder oResult = new StringBuilder(sPrefix);
			oResult.Append(dRounded.ToString(sFormat, CultureInfo.InvariantCulture));
			if (bAlwaysDot) oResult.Append('.');
			return oResult.ToString();
		}
	}

	public class DecimalFormatSymbols : Java.Lang.Object
	{
		public DecimalFormatSymbols(Java.Util.Locale locale)
		{
		}
	}
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		public static readonly Locale Us = new Locale();
	}
}
