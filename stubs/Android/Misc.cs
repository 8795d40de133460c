// Stand-in of the Android host: the smaller Android namespaces the app names (Android.Media's
// ExifInterface, Android.Provider.MediaStore, Android.Net.Uri).
namespace Android.Media
{
	public enum Orientation
	{
		Undefined = 0,
		Normal = 1,
		Rotate180 = 3,
		Rotate90 = 6,
		Rotate270 = 8
	}

	/// <summary>EXIF tags of an image file; only the orientation is read (JPEG APP1, else Normal).</summary>
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		private readonly int m_iOrientation;

		public ExifInterface(string filename)
		{
			m_iOrientation = ReadOrientation(filename);
		}

		public int GetAttributeInt(string tag, int defaultValue)
		{
			return tag == TagOrientation && m_iOrientation > 0 ? m_iOrientation : defaultValue;
		}

		private static int ReadOrientation(string path)
		{
			// A missing file counts as no orientation here, where Android's ExifInterface
			// constructor throws an IOException.
			if (!System.IO.File.Exists(path)) return 0;
			byte[] d = System.IO.File.ReadAllBytes(path);
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return 0;
			int i = 2;
			while (i + 4 < d.Length && d[i] == 0xFF)
			{
				int iLen = d[i + 2] << 8 | d[i + 3];
				if (d[i + 1] == 0xE1 && i + 10 < d.Length && d[i + 4] == 'E' && d[i + 5] == 'x' && d[i + 6] == 'i' && d[i + 7] == 'f')
				{
					int t = i + 10;
					bool bLittle = d[t] == 'I';
					int U16(int p) { return bLittle ? d[p] | d[p + 1] << 8 : d[p] << 8 | d[p + 1]; }
					int U32(int p) { return bLittle ? d[p] | d[p + 1] << 8 | d[p + 2] << 16 | d[p + 3] << 24 : d[p] << 24 | d[p + 1] << 16 | d[p + 2] << 8 | d[p + 3]; }
					int ifd = t + U32(t + 4);
					if (ifd + 2 > d.Length) return 0;
					int n = U16(ifd);
					for (int k = 0; k < n && ifd + 2 + k * 12 + 12 <= d.Length; k++)
					{
						int e = ifd + 2 + k * 12;
						if (U16(e) == 0x0112) return U16(e + 8);
					}
					return 0;
				}
				i += 2 + iLen;
			}
			return 0;
		}
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		private readonly string m_sUri;

		private Uri(string uri) { m_sUri = uri; }

		public string Path { get { return m_sUri.StartsWith("file://") ? m_sUri.Substring(7) : m_sUri; } }

		public static Uri FromFile(Java.IO.File file) { return new Uri("file://" + file.AbsolutePath); }
		public static Uri Parse(string uriString) { return new Uri(uriString); }
		public override string ToString() { return m_sUri; }
	}
}

// Namespaces the app imports without using anything from them: each holds one internal marker so
// that the namespace exists for the `using` lines.
namespace Android.Bluetooth { internal static class NamespaceMarker { } }
namespace Android.Database { internal static class NamespaceMarker { } }
namespace Android.Hardware { internal static class NamespaceMarker { } }
namespace Android.Locations { internal static class NamespaceMarker { } }
namespace Android.Net.Wifi { internal static class NamespaceMarker { } }
namespace Android.Nfc { internal static class NamespaceMarker { } }
namespace Android.Text.Format { internal static class NamespaceMarker { } }
namespace Android.Text.Style { internal static class NamespaceMarker { } }
namespace Android.Webkit { internal static class NamespaceMarker { } }
