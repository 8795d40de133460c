// Stand-in of the Android host: ZXing.Net.Mobile's scanner. There is no camera: a scan decodes the
// image file the device was given (AndroidHost-side: MobileBarcodeScanner.NextScanImage) with the
// real ZXing.Net decoder; no image given means the user cancelled (null result).
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;

namespace ZXing.Mobile
{
	public class MobileBarcodeScanningOptions
	{
		public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
		public bool UseFrontCameraIfAvailable { get; set; }
		public bool TryHarder { get; set; }
		public bool AutoRotate { get; set; }
	}

	public class MobileBarcodeScanner
	{
		private static readonly object s_oLock = new object();
		private static string s_sNextImage;

		/// <summary>The image (PNG) the next scan "sees"; taken by that scan.</summary>
		public static string NextScanImage
		{
			get { lock (s_oLock) return s_sNextImage; }
			set { lock (s_oLock) s_sNextImage = value; }
		}

		public static void Initialize(Application app)
		{
		}

		public Task<Result> Scan()
		{
			return Scan(new MobileBarcodeScanningOptions());
		}

		public Task<Result> Scan(MobileBarcodeScanningOptions options)
		{
			string sImage;
			lock (s_oLock)
			{
				sImage = s_sNextImage;
				s_sNextImage = null;
			}
			if (sImage == null || !File.Exists(sImage)) return Task.FromResult<Result>(null);
			return Task.Run(() => Decode(sImage, options));
		}

		private static Result Decode(string path, MobileBarcodeScanningOptions options)
		{
			Android.Graphics.Bitmap oBitmap = Android.Graphics.BitmapFactory.DecodeFile(path);
			if (oBitmap == null) return null;
			byte[] aRgb = new byte[oBitmap.Width * oBitmap.Height * 4];
			for (int i = 0; i < oBitmap.Width * oBitmap.Height; i++)
			{
				int p = oBitmap.Pixels[i];
				aRgb[i * 4] = (byte)(p >> 16);
				aRgb[i * 4 + 1] = (byte)(p >> 8);
				aRgb[i * 4 + 2] = (byte)p;
				aRgb[i * 4 + 3] = (byte)(p >> 24);
			}
			var oSource = new RGBLuminanceSource(aRgb, oBitmap.Width, oBitmap.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
			var oReader = new BarcodeReaderGeneric();
			oReader.Options.TryHarder = true;
			if (options?.PossibleFormats != null && options.PossibleFormats.Count > 0) oReader.Options.PossibleFormats = options.PossibleFormats;
			return oReader.Decode(oSource);
		}
	}
}
