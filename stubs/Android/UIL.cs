// Stand-in of the Android host: the Universal Image Loader binding (Com.Nostra13.Universalimageloader).
// DisplayImage loads on a pool thread through the configured downloader (file://, http(s)://,
// drawable://, other schemes through GetStreamFromOtherSource), decodes, and shows the bitmap on the
// UI thread with the listener's callbacks; there is no cache.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Com.Nostra13.Universalimageloader.Core
{
	using Com.Nostra13.Universalimageloader.Core.Assist;
	using Com.Nostra13.Universalimageloader.Core.Download;
	using Com.Nostra13.Universalimageloader.Core.Listener;

	public class DisplayImageOptions : Java.Lang.Object
	{
		internal int ImageOnLoading;
		internal int ImageForEmptyUri;
		internal int ImageOnFail;
		internal bool ResetViewBeforeLoading;

		public class Builder : Java.Lang.Object
		{
			private readonly DisplayImageOptions m_oOptions = new DisplayImageOptions();

			public Builder ShowImageOnLoading(int imageRes) { m_oOptions.ImageOnLoading = imageRes; return this; }
			public Builder ShowImageForEmptyUri(int imageRes) { m_oOptions.ImageForEmptyUri = imageRes; return this; }
			public Builder ShowImageOnFail(int imageRes) { m_oOptions.ImageOnFail = imageRes; return this; }
			/// <summary>
			/// These setters, through Displayer, only return the builder. UIL would apply memory
			/// and disk caching, EXIF rotation, the bitmap config, scaling and the fade-in
			/// displayer.
			/// </summary>
			public Builder CacheInMemory(bool cacheInMemory) { return this; }
			public Builder CacheOnDisk(bool cacheOnDisk) { return this; }
			public Builder ConsiderExifParams(bool considerExifParams) { return this; }
			public Builder BitmapConfig(Bitmap.Config bitmapConfig) { return this; }
			public Builder ResetViewBeforeLoading(bool resetViewBeforeLoading) { m_oOptions.ResetViewBeforeLoading = resetViewBeforeLoading; return this; }
			public Builder ImageScaleType(ImageScaleType imageScaleType) { return this; }
			public Builder Displayer(Display.IBitmapDisplayer displayer) { return this; }
			public DisplayImageOptions Build() { return m_oOptions; }
		}
	}

	public class ImageLoaderConfiguration : Java.Lang.Object
	{
		internal IImageDownloader Downloader;

		public class Builder : Java.Lang.Object
		{
			private readonly Context m_oContext;
			private readonly ImageLoaderConfiguration m_oConfig = new ImageLoaderConfiguration();

			public Builder(Context context) { m_oContext = context; }

			/// <summary>
			/// Thread priority, cache settings, queue order and debug logs are ignored here.
			/// </summary>
			public Builder ThreadPriority(int threadPriority) { return this; }
			public Builder DenyCacheImageMultipleSizesInMemory() { return this; }
			public Builder DiskCacheFileNameGenerator(Cache.Disc.Naming.IFileNameGenerator fileNameGenerator) { return this; }
			public Builder DiskCacheSize(int maxCacheSize) { return this; }
			public Builder TasksProcessingOrder(QueueProcessingType tasksProcessingType) { return this; }
			public Builder WriteDebugLogs() { return this; }
			public Builder ImageDownloader(IImageDownloader imageDownloader) { m_oConfig.Downloader = imageDownloader; return this; }

			public ImageLoaderConfiguration Build()
			{
				m_oConfig.Downloader = m_oConfig.Downloader ?? new BaseImageDownloader(m_oContext);
				return m_oConfig;
			}
		}
	}

	public class ImageLoader : Java.Lang.Object
	{
		private static readonly ImageLoader s_oInstance = new ImageLoader();
		private ImageLoaderConfiguration m_oConfig;

		public static ImageLoader Instance { get { return s_oInstance; } }

		public bool IsInited { get { return m_oConfig != null; } }

		public void Init(ImageLoaderConfiguration configuration)
		{
			// A null configuration leaves the loader uninitialised here, where UIL's init throws
			// IllegalArgumentException.
			if (m_oConfig == null) m_oConfig = configuration;
		}

		/// <summary>
		/// Pause and Resume do nothing, so loads keep running; UIL holds queued tasks while paused.
		/// </summary>
		public void ClearMemoryCache() { }
		public void ClearDiskCache() { }
		public void Pause() { }
		public void Resume() { }

		public void DisplayImage(string uri, ImageView imageAware, DisplayImageOptions options, IImageLoadingListener listener)
		{
			DisplayImage(uri, imageAware, options, listener, null);
		}

		public void DisplayImage(string uri, ImageView imageView, DisplayImageOptions options, IImageLoadingListener listener, IImageLoadingProgressListener progressListener)
		{
			if (m_oConfig == null) throw new InvalidOperationException("ImageLoader must be init with configuration before using");
			options = options ?? new DisplayImageOptions();
			if (string.IsNullOrEmpty(uri))
			{
				listener?.OnLoadingStarted(uri, imageView);
				// With no empty-URI image the view keeps what it shows, while UIL sets a null
				// drawable.
				if (options.ImageForEmptyUri != 0) imageView.SetImageResource(options.ImageForEmptyUri);
				listener?.OnLoadingComplete(uri, imageView, null);
				return;
			}
			// With no loading image the view is never cleared here, even with
			// ResetViewBeforeLoading set, as UIL would do.
			if (options.ImageOnLoading != 0) imageView.SetImageResource(options.ImageOnLoading);
			listener?.OnLoadingStarted(uri, imageView);
			IImageDownloader oDownloader = m_oConfig.Downloader;
			// Nothing links the view to its latest URI, so OnLoadingCancelled is never called. A
			// slower earlier load can overwrite a later one in a reused view, while UIL detects
			// the reuse and cancels it.
			ThreadPool.QueueUserWorkItem(_ =>
			{
				Bitmap oBitmap = null;
				FailReason oFail = null;
				try
				{
					using (Stream oStream = oDownloader.GetStream(uri, null))
					{
						var oBytes = new MemoryStream();
						oStream.CopyTo(oBytes);
						// Progress is reported once, after the whole stream is read, rather than
						// in steps as it arrives.
						progressListener?.OnProgressUpdate(uri, imageView, (int)oBytes.Length, (int)oBytes.Length);
						oBytes.Position = 0;
						oBitmap = oBytes.Length == 0 ? null : BitmapFactory.DecodeStream(oBytes, null, null);
						if (oBitmap == null) oFail = new FailReason(FailReason.FailType.DecodingError, null);
					}
				}
				catch (IOException e) { oFail = new FailReason(FailReason.FailType.IoError, e); }
				catch (HttpRequestException e) { oFail = new FailReason(FailReason.FailType.IoError, e); }
				catch (OutOfMemoryException e) { oFail = new FailReason(FailReason.FailType.OutOfMemory, e); }
				catch (Exception e) { oFail = new FailReason(FailReason.FailType.Unknown, e); }
				UiThread.Post(() =>
				{
					if (oFail != null)
					{
						if (options.ImageOnFail != 0) imageView.SetImageResource(options.ImageOnFail);
						listener?.OnLoadingFailed(uri, imageView, oFail);
						return;
					}
					imageView.SetImageBitmap(oBitmap);
					listener?.OnLoadingComplete(uri, imageView, oBitmap);
				});
			});
		}
	}
}

namespace Com.Nostra13.Universalimageloader.Core.Assist
{
	public enum ImageScaleType
	{
		None, NoneSafe, InSampleInt, InSamplePowerOf2, Exactly, ExactlyStretched
	}

	public enum QueueProcessingType
	{
		Fifo, Lifo
	}

	public class FailReason : Java.Lang.Object
	{
		public enum FailType
		{
			IoError, DecodingError, NetworkDenied, OutOfMemory, Unknown
		}

		public FailReason(FailType type, Exception cause)
		{
			Type = type;
			Cause = cause;
		}

		public FailType Type { get; private set; }
		public Exception Cause { get; private set; }
	}
}

namespace Com.Nostra13.Universalimageloader.Core.Display
{
	public interface IBitmapDisplayer
	{
	}

	public class FadeInBitmapDisplayer : Java.Lang.Object, IBitmapDisplayer
	{
		public FadeInBitmapDisplayer(int durationMillis) { }
	}
}

namespace Com.Nostra13.Universalimageloader.Core.Download
{
	public interface IImageDownloader
	{
		Stream GetStream(string imageUri, Java.Lang.Object extra);
	}

	/// <summary>Streams by scheme: file://, http(s)://, drawable:// ; any other goes to GetStreamFromOtherSource.</summary>
	public class BaseImageDownloader : Java.Lang.Object, IImageDownloader
	{
		private static readonly HttpClient s_oHttp = new HttpClient();

		public BaseImageDownloader(Context context)
		{
			Context = context;
		}

		protected Context Context { get; private set; }

		public Stream GetStream(string imageUri, Java.Lang.Object extra)
		{
			if (imageUri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || imageUri.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) return GetStreamFromNetwork(imageUri, extra);
			if (imageUri.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return File.OpenRead(imageUri.Substring(7));
			if (imageUri.StartsWith("drawable://", StringComparison.OrdinalIgnoreCase))
			{
				var oStream = new MemoryStream();
				Bitmap oBitmap = Android.Graphics.Drawables.Drawable.LoadBitmap(int.Parse(imageUri.Substring(11)));
				oBitmap?.Compress(Bitmap.CompressFormat.Png, 100, oStream);
				oStream.Position = 0;
				return oStream;
			}
			return GetStreamFromOtherSource(imageUri, extra);
		}

		protected virtual Stream GetStreamFromNetwork(string imageUri, Java.Lang.Object extra)
		{
			return s_oHttp.GetStreamAsync(imageUri).GetAwaiter().GetResult();
		}

		protected virtual Stream GetStreamFromOtherSource(string imageUri, Java.Lang.Object extra)
		{
			throw new NotSupportedException("UIL doesn't support scheme(protocol) by default [" + imageUri + "]");
		}
	}
}

namespace Com.Nostra13.Universalimageloader.Core.Listener
{
	public interface IImageLoadingListener
	{
		void OnLoadingStarted(string imageUri, View view);
		void OnLoadingFailed(string imageUri, View view, Assist.FailReason failReason);
		void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage);
		void OnLoadingCancelled(string imageUri, View view);
	}

	public interface IImageLoadingProgressListener
	{
		void OnProgressUpdate(string imageUri, View view, int current, int total);
	}

	public class SimpleImageLoadingListener : Java.Lang.Object, IImageLoadingListener
	{
		public virtual void OnLoadingStarted(string imageUri, View view) { }
		public virtual void OnLoadingFailed(string imageUri, View view, Assist.FailReason failReason) { }
		public virtual void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage) { }
		public virtual void OnLoadingCancelled(string imageUri, View view) { }
	}

	public class PauseOnScrollListener : Java.Lang.Object, AbsListView.IOnScrollListener
	{
		/// <summary>
		/// Does nothing here. UIL's listener pauses the loader while the list scrolls or flings and
		/// passes the calls on to a wrapped listener.
		/// </summary>
		public PauseOnScrollListener(ImageLoader imageLoader, bool pauseOnScroll, bool pauseOnFling) { }
		public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { }
		public void OnScrollStateChanged(AbsListView view, ScrollState scrollState) { }
	}
}

namespace Com.Nostra13.Universalimageloader.Cache.Disc.Naming
{
	public interface IFileNameGenerator
	{
		string Generate(string imageUri);
	}

	public class Md5FileNameGenerator : Java.Lang.Object, IFileNameGenerator
	{
		public string Generate(string imageUri)
		{
			// This gives lowercase hex. UIL's Md5FileNameGenerator writes the digest as a base-36
			// number, so names differ from its cache files.
			using (var oMd5 = System.Security.Cryptography.MD5.Create()) return BitConverter.ToString(oMd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(imageUri))).Replace("-", "").ToLowerInvariant();
		}
	}
}

namespace Com.Nostra13.Universalimageloader.Utils
{
	public static class L
	{
		public static void EnableLogging() { }
		public static void DisableLogging() { }
	}
}
