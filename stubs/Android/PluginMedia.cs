// Stand-in of the Android host: Plugin.Media (Xam.Plugin.Media). There is no camera: taking a photo
// copies the picture file the device was given (CrossMedia.NextPhoto) into the requested folder
// under the app's storage; none given means the user cancelled (null).
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
	public class StoreCameraMediaOptions
	{
		public string Directory { get; set; }
		public string Name { get; set; }
		public bool SaveToAlbum { get; set; }
	}

	public class MediaFile : IDisposable
	{
		public MediaFile(string path) { Path = path; }
		public string Path { get; private set; }
		public string AlbumPath { get { return Path; } }
		public Stream GetStream() { return File.OpenRead(Path); }
		public void Dispose() { }
	}

	public class MediaPermissionException : Exception
	{
		public MediaPermissionException(params string[] permissions) : base("Permissions missing: " + string.Join(", ", permissions)) { }
	}

	public interface IMedia
	{
		bool IsCameraAvailable { get; }
		bool IsTakePhotoSupported { get; }
		Task<bool> Initialize();
		Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
	}
}

namespace Plugin.Media
{
	using Plugin.Media.Abstractions;

	public static class CrossMedia
	{
		private static readonly MediaImplementation s_oCurrent = new MediaImplementation();

		public static IMedia Current { get { return s_oCurrent; } }

		/// <summary>The picture file the camera "takes" next; taken by that call.</summary>
		public static string NextPhoto { get; set; }

		private sealed class MediaImplementation : IMedia
		{
			public bool IsCameraAvailable { get { return true; } }
			public bool IsTakePhotoSupported { get { return true; } }

			public Task<bool> Initialize() { return Task.FromResult(true); }

			public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
			{
				string sSource = NextPhoto;
				NextPhoto = null;
				if (sSource == null || !File.Exists(sSource)) return Task.FromResult<MediaFile>(null);
				string sDir = Path.Combine(Android.App.AndroidHost.DataDirectory, "files", "Pictures", options?.Directory ?? string.Empty);
				Directory.CreateDirectory(sDir);
				string sName = string.IsNullOrEmpty(options?.Name) ? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg" : options.Name;
				string sTarget = Path.Combine(sDir, sName);
				for (int i = 1; File.Exists(sTarget); i++) sTarget = Path.Combine(sDir, Path.GetFileNameWithoutExtension(sName) + "_" + i + Path.GetExtension(sName));
				File.Copy(sSource, sTarget);
				return Task.FromResult(new MediaFile(sTarget));
			}
		}
	}
}
