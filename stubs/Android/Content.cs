// Stand-in of the Android host: Android.Content (Context, Intent, dialog callbacks), Android.Content.PM
// and Android.Content.Res (Resources over the app's resource XML, and the registry of its ids).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";

		public virtual Context ApplicationContext { get { return AndroidHost.Application; } }
		public virtual Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Instance; } }
		public virtual string PackageName { get { return AndroidHost.PackageName; } }
		public virtual Android.Content.PM.PackageManager PackageManager { get { return Android.Content.PM.PackageManager.Instance; } }

		public virtual Java.IO.File FilesDir
		{
			get
			{
				string sPath = Path.Combine(AndroidHost.DataDirectory, "files");
				Directory.CreateDirectory(sPath);
				return new Java.IO.File(sPath);
			}
		}

		public string GetString(int resId)
		{
			return Resources.GetString(resId);
		}

		public string GetString(int resId, params Java.Lang.Object[] formatArgs)
		{
			return Resources.GetString(resId, formatArgs);
		}

		/// <summary>
		/// Only the input method name gives a service in this stub, and any other name gives null,
		/// unlike Android, which returns a system service for each of its documented names, such as
		/// the window or clipboard service.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService(string name)
		{
			if (name == InputMethodService) return new Android.Views.InputMethods.InputMethodManager();
			return null;
		}

		public virtual void StartActivity(Intent intent)
		{
			AndroidHost.StartActivity(this as Activity, intent, -1);
		}

		public void StartActivity(Type type)
		{
			StartActivity(new Intent(this, type));
		}
	}

	public class ContextWrapper : Context
	{
	}

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		MultipleTask = 0x08000000,
		ClearTop = 0x04000000,
		ForwardResult = 0x02000000,
		PreviousIsTop = 0x01000000,
		ExcludeFromRecents = 0x00800000,
		BroughtToFront = 0x00400000,
		ReorderToFront = 0x00020000,
		NoAnimation = 0x00010000,
		ClearTask = 0x00008000,
		TaskOnHome = 0x00004000
	}

	/// <summary>An intent: the activity to start (by type or class name), flags and extras.</summary>
	public class Intent : Java.Lang.Object, IParcelable
	{
		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(Context packageContext, Type type)
		{
			ComponentType = type;
			ComponentName = type?.FullName;
		}

		public Intent(Intent other)
		{
			Action = other.Action;
			ComponentType = other.ComponentType;
			ComponentName = other.ComponentName;
			Flags = other.Flags;
			if (other.Extras != null) m_oExtras = new Bundle(other.Extras);
		}

		private Bundle m_oExtras;

		public string Action { get; set; }
		public ActivityFlags Flags { get; set; }

		/// <summary>The activity class this intent names (null when only ComponentName, a class name, is known).</summary>
		public Type ComponentType { get; set; }
		public string ComponentName { get; set; }

		public Bundle Extras { get { return m_oExtras; } }

		private Bundle ExtrasForWrite { get { return m_oExtras ?? (m_oExtras = new Bundle()); } }

		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent SetAction(string action) { Action = action; return this; }

		public Intent PutExtra(string name, string value) { ExtrasForWrite.Set(name, value); return this; }
		public Intent PutExtra(string name, int value) { ExtrasForWrite.Set(name, value); return this; }
		public Intent PutExtra(string name, long value) { ExtrasForWrite.Set(name, value); return this; }
		public Intent PutExtra(string name, bool value) { ExtrasForWrite.Set(name, value); return this; }
		public Intent PutExtra(string name, double value) { ExtrasForWrite.Set(name, value); return this; }
		public Intent PutExtra(string name, IParcelable value) { ExtrasForWrite.Set(name, value); return this; }
		public Intent PutExtras(Bundle extras) { if (extras != null) foreach (string s in extras.KeySet()) ExtrasForWrite.Set(s, extras.Get(s)); return this; }

		public bool HasExtra(string name) { return m_oExtras != null && m_oExtras.ContainsKey(name); }
		public string GetStringExtra(string name) { return m_oExtras?.GetString(name); }
		public int GetIntExtra(string name, int defaultValue) { return m_oExtras == null ? defaultValue : m_oExtras.GetInt(name, defaultValue); }
		public long GetLongExtra(string name, long defaultValue) { return m_oExtras == null ? defaultValue : m_oExtras.GetLong(name, defaultValue); }
		public bool GetBooleanExtra(string name, bool defaultValue) { return m_oExtras == null ? defaultValue : m_oExtras.GetBoolean(name, defaultValue); }
		public double GetDoubleExtra(string name, double defaultValue) { return m_oExtras != null && m_oExtras.Get(name) is double d ? d : defaultValue; }
		public Java.Lang.Object GetParcelableExtra(string name) { return m_oExtras?.GetParcelable(name); }
	}

	public interface IDialogInterface
	{
		void Dismiss();
		void Cancel();
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; private set; }
	}

	public enum DialogButtonType
	{
		Negative = -2,
		Neutral = -3,
		Positive = -1
	}
}

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0
	}

	[Flags]
	public enum ConfigChanges
	{
		Mcc = 0x1, Mnc = 0x2, Locale = 0x4, Touchscreen = 0x8, Keyboard = 0x10, KeyboardHidden = 0x20,
		Navigation = 0x40, Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400,
		SmallestScreenSize = 0x800, Density = 0x1000, LayoutDirection = 0x2000, FontScale = 0x40000000
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1
	}

	[Flags]
	public enum PackageInfoFlags
	{
		None = 0
	}

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
		public long LongVersionCode { get; set; }
		public int VersionCode { get { return (int)LongVersionCode; } }
	}

	/// <summary>Answers about the one installed package: the app (version from the device's settings).</summary>
	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager();

		/// <summary>
		/// The flags are ignored and any package name gets the app's own version, unlike Android,
		/// which throws NameNotFoundException for a package that is not installed.
		/// </summary>
		public PackageInfo GetPackageInfo(string packageName, int flags)
		{
			return new PackageInfo { PackageName = packageName, VersionName = AndroidHost.VersionName, LongVersionCode = AndroidHost.VersionCode };
		}

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			return GetPackageInfo(packageName, (int)flags);
		}
	}
}

namespace Android.Content.Res
{
	/// <summary>The app's resources: values read from res/values*/*.xml by the registered ids.</summary>
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources();

		public string GetString(int id)
		{
			string sName = ResourceRegistry.NameOf(id, "string");
			return ResourceRegistry.GetValue("string", sName) ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
		}

		/// <summary>
		/// Every argument is turned into its ToString text, and each Java specifier becomes a plain
		/// placeholder, so width, precision and flags are lost: "%.2f" with 1.5 gives "1.5" here,
		/// where Android gives "1.50".
		/// </summary>
		public string GetString(int id, params Java.Lang.Object[] formatArgs)
		{
			return string.Format(ResourceRegistry.JavaFormatToNet(GetString(id)), formatArgs.Select(o => (object)o?.ToString()).ToArray());
		}

		/// <summary>
		/// A registered id whose value is missing gives false here, unlike Android, which throws
		/// NotFoundException; in the same case GetInteger gives 0 and GetStringArray an empty
		/// array.
		/// </summary>
		public bool GetBoolean(int id)
		{
			string sValue = ResourceRegistry.GetValue("bool", ResourceRegistry.NameOf(id, "bool"));
			return string.Equals(sValue, "true", StringComparison.OrdinalIgnoreCase);
		}

		public int GetInteger(int id)
		{
			return int.Parse(ResourceRegistry.GetValue("integer", ResourceRegistry.NameOf(id, "integer")) ?? "0");
		}

		public string[] GetStringArray(int id)
		{
			return ResourceRegistry.GetArray(ResourceRegistry.NameOf(id, "array")).ToArray();
		}

		public Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			return Android.Graphics.Drawables.Drawable.FromResource(id);
		}

		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message) { }
		}
	}

	/// <summary>
	/// The app's resource table, registered at start by the host: the generated Resource class
	/// (nested classes Layout, Id, String ... of const int) gives id &lt;-&gt; (type, name), and the
	/// resource folder (layout/, menu/, values/ ...) gives the XML behind them.
	/// </summary>
	public static class ResourceRegistry
	{
		private static readonly Dictionary<int, (string Type, string Name)> s_oById = new Dictionary<int, (string, string)>();
		private static readonly Dictionary<(string, string), int> s_oByName = new Dictionary<(string, string), int>();
		private static Dictionary<(string, string), string> s_oValues;
		private static Dictionary<string, List<string>> s_oArrays;

		/// <summary>The app's resource folder (the one holding layout/, menu/, values/).</summary>
		public static string ResourceDirectory { get; private set; }

		public static void Register(Type resourceClass, string resourceDirectory)
		{
			if (resourceDirectory != null) ResourceDirectory = resourceDirectory;
			s_oValues = null;
			foreach (Type oNested in resourceClass.GetNestedTypes(BindingFlags.Public))
			{
				string sType = TypeFolder(oNested.Name);
				foreach (FieldInfo oField in oNested.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (oField.FieldType != typeof(int)) continue;
					int iId = (int)oField.GetValue(null);
					s_oById[iId] = (sType, oField.Name);
					s_oByName[(sType, oField.Name)] = iId;
				}
			}
		}

		/// <summary>"Layout" -&gt; "layout", "Boolean" -&gt; "bool", "Attribute" -&gt; "attr" ... (the aapt type names).</summary>
		public static string TypeFolder(string nestedClassName)
		{
			switch (nestedClassName)
			{
				case "Boolean": return "bool";
				case "Attribute": return "attr";
				case "Animation": return "anim";
				case "Dimension": return "dimen";
				default: return nestedClassName.ToLowerInvariant();
			}
		}

		public static bool TryGetName(int id, out string type, out string name)
		{
			if (s_oById.TryGetValue(id, out var o))
			{
				type = o.Type;
				name = o.Name;
				return true;
			}
			type = name = null;
			return false;
		}

		public static string NameOf(int id, string expectedType)
		{
			if (TryGetName(id, out string sType, out string sName)) return sName;
			throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + expectedType + ")");
		}

		/// <summary>The id of (type, name), 0 when there is none.</summary>
		public static int GetId(string type, string name)
		{
			return s_oByName.TryGetValue((type, name), out int i) ? i : 0;
		}

		/// <summary>The file res/TYPE*/NAME.xml (or .axml); null when missing.</summary>
		public static string FindFile(string type, string name)
		{
			if (ResourceDirectory == null || !Directory.Exists(ResourceDirectory)) return null;
			foreach (string sDir in Directory.GetDirectories(ResourceDirectory).OrderBy(s => s.Length))
			{
				string sFolder = Path.GetFileName(sDir);
				if (sFolder != type && !sFolder.StartsWith(type + "-", StringComparison.Ordinal)) continue;
				foreach (string sExt in new[] { ".xml", ".axml" })
				{
					string sPath = Path.Combine(sDir, name + sExt);
					if (File.Exists(sPath)) return sPath;
				}
				string sAny = Directory.GetFiles(sDir).FirstOrDefault(s => string.Equals(Path.GetFileNameWithoutExtension(s), name, StringComparison.OrdinalIgnoreCase));
				if (sAny != null) return sAny;
			}
			return null;
		}

		/// <summary>A value (string, bool, integer, color, dimen) from res/values*/*.xml; null when missing.</summary>
		public static string GetValue(string type, string name)
		{
			LoadValues();
			return s_oValues.TryGetValue((type, name), out string s) ? s : null;
		}

		public static IList<string> GetArray(string name)
		{
			LoadValues();
			return s_oArrays.TryGetValue(name, out var o) ? o : new List<string>();
		}

		/// <summary>Resolves an attribute value: "@string/x" to its text, other text as it is.</summary>
		public static string ResolveText(string value)
		{
			if (value == null) return null;
			if (value.StartsWith("@string/", StringComparison.Ordinal) || value.StartsWith("@android:string/", StringComparison.Ordinal))
			{
				return GetValue("string", value.Substring(value.IndexOf('/') + 1)) ?? value;
			}
			return value;
		}

		/// <summary>The id an attribute such as "@+id/x", "@id/x" or "@layout/x" names (0 when unknown).</summary>
		public static int ResolveId(string value)
		{
			if (string.IsNullOrEmpty(value) || value[0] != '@') return 0;
			string sRef = value.Substring(1).TrimStart('+');
			int iSlash = sRef.IndexOf('/');
			if (iSlash < 0) return 0;
			string sType = sRef.Substring(0, iSlash);
			string sName = sRef.Substring(iSlash + 1);
			if (sType.StartsWith("android:", StringComparison.Ordinal)) return Android.Resource.FrameworkId(sType.Substring(8), sName);
			return GetId(sType, sName);
		}

		internal static string JavaFormatToNet(string format)
		{
			StringBuilder oResult = new StringBuilder();
			int iNext = 0;
			for (int i = 0; i < format.Length; i++)
			{
				char c = format[i];
				if (c == '{' || c == '}') { oResult.Append(c).Append(c); continue; }
				if (c != '%' || i + 1 >= format.Length) { oResult.Append(c); continue; }
				if (format[i + 1] == '%') { oResult.Append('%'); i++; continue; }
				int j = i + 1;
				int iIndex = iNext;
				int iDollar = format.IndexOf('$', j);
				if (iDollar > j && format.Substring(j, iDollar - j).All(char.IsDigit)) { iIndex = int.Parse(format.Substring(j, iDollar - j)) - 1; j = iDollar + 1; }
				while (j < format.Length && !char.IsLetter(format[j])) j++;
				oResult.Append('{').Append(iIndex).Append('}');
				iNext = iIndex + 1;
				i = j;
			}
			return oResult.ToString();
		}

		private static void LoadValues()
		{
			if (s_oValues != null) return;
			var oValues = new Dictionary<(string, string), string>();
			var oArrays = new Dictionary<string, List<string>>();
			// Only the unqualified values folder is read, so values-xx folders are never used and
			// no locale or other configuration picks a value, unlike Android, which serves the
			// best-matching qualified folder.
			if (ResourceDirectory != null && Directory.Exists(ResourceDirectory))
			{
				// "values" first, so that qualified folders (values-xx) do not override the default.
				foreach (string sDir in Directory.GetDirectories(ResourceDirectory).Where(s => Path.GetFileName(s) == "values"))
				{
					foreach (string sFile in Directory.GetFiles(sDir, "*.xml"))
					{
						XDocument oDoc = XDocument.Load(sFile);
						foreach (XElement oElement in oDoc.Root.Elements())
						{
							string sName = (string)oElement.Attribute("name");
							if (sName == null) continue;
							string sType = oElement.Name.LocalName;
							if (sType == "item") sType = (string)oElement.Attribute("type") ?? "item";
							if (sType == "string-array" || sType == "integer-array" || sType == "array")
							{
								oArrays[sName] = oElement.Elements("item").Select(o => ResolveText(Unescape(o.Value))).ToList();
								continue;
							}
							if (!oValues.ContainsKey((sType, sName))) oValues[(sType, sName)] = Unescape(oElement.Value);
						}
					}
				}
			}
			s_oArrays = oArrays;
			s_oValues = oValues;
		}

		private static string Unescape(string s)
		{
			s = s.Trim();
			if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
			StringBuilder oResult = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					oResult.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
				}
				else
				{
					oResult.Append(s[i]);
				}
			}
			return oResult.ToString();
		}
	}
}
