using System;
using System.IO;

using Android.Content;  // Context used in constructor
using Java.Lang;


using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider;
using QuameFen.Shared.Core.Models.Dropbox;

using Nito.AsyncEx;
using Nito.AsyncEx.Synchronous;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Droid.UI.Common.Pictures.UIL
{

    /// <summary>
    /// Custom Universal Image Loader Image Downloader, capable of
    /// supporting the Ranger Scheme for storage.
    /// </summary>
    public class RangerThumbnailImageDownloader : Com.Nostra13.Universalimageloader.Core.Download.BaseImageDownloader
    {
        // CLASS-LEVEL
        protected DropboxStorageProvider m_oDropboxProvider;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oContext">The application context</param>
        public RangerThumbnailImageDownloader(Context oContext) : base(oContext)
        {
            Logger.Trace("[RangerThumbnailImageDownloader:ThumbnailImageDownloader]");
            return;
        }


        /// <summary>
        /// Retrieves {@link InputStream} of image by URI (image is located in the network).
        /// </summary>
        /// <param name="sURL">Image URL from images String[]</param>
        /// <param name="oExtra">Auxilliary object, used to pass extra information about image extra for downloading (for example,
        ///     for downloading thumbnail for Youtube video)</param>
        /// <returns>{@link InputStream} of image</returns>
        /// <throws cref="IOException">if some I/O error occurs during network request or if no InputStream could be created for
        ///     URL.</throws>
        protected override Stream GetStreamFromOtherSource(string sURL, Java.Lang.Object oExtra)
        {
            // Check for Ranger Custom Scheme
            if (DropboxThumbnailURL.IsDropboxThumbnailURL(sURL))
            {
                // RANGER Custom Scheme
                Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] Load Thumbnail");
								
                Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] sURL=" + sURL);
                // Only the cloud path carried inside the custom URL is used to fetch the
                // thumbnail.
                CloudFileName oFileName = new CloudFileName(DropboxThumbnailURL.GetPath(sURL));
                Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] oFileName=" + oFileName);
                
                // Load the thumbnail
                byte[] bImageData = null;
                // Resolved on every call, so a sign-in or sign-out takes effect on the next
                // thumbnail request.
                var oBackgroundModel = TinyIoC.TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
                if (oBackgroundModel.IsLoggedIn())
                {
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] Loading...");
                    // The provider is taken from the model on each load rather than kept from an
                    // earlier call.
                    m_oDropboxProvider = oBackgroundModel.DropBoxStorageProvider;
                    // Start stopwatch for speed test
                    System.Diagnostics.Stopwatch oStopWatch = new System.Diagnostics.Stopwatch();
                    oStopWatch.Start();
                    try {
                        // Blocks this downloader thread until the fetch finishes, so a stream can
                        // be returned synchronously. Any failure is caught below and ends up as an
                        // empty stream.
                        bImageData = m_oDropboxProvider.GetFileThumbnail(oFileName, DropboxThumbnailSize.size_640x640).WaitAndUnwrapException();  // Synchronous
                    } catch (System.Exception E) {
                        Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] EXCEPTION E=" + E.ToString());
                    }

                    // Stop stopwatch
                    oStopWatch.Stop();
                    // A failed fetch and a null result both become an empty array. The loader then
                    // receives an empty stream rather than an exception.
                    if (bImageData == null) {
                        Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] No thumbnail loaded");		
                        bImageData = new byte[0];
                    }

                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] ...Loaded");
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] SIZE = " + bImageData.Length.ToString() + " bytes");
                    // Integer division means anything under 1048576 bytes logs as 0 MB, e.g.
                    // 700000 bytes logs as 0.
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] SIZE = " + (bImageData.Length / 1048576).ToString() + " MB");
                    // The cast to int limits the logged span to about 24.8 days of milliseconds.
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] ELAPSED = " + new TimeSpan(0, 0, 0, 0, (int)oStopWatch.ElapsedMilliseconds));
                } else {
                    Logger.Trace("[RangerThumbnailImageDownloader:GetStreamFromOtherSource] ERROR.  NOT CONNECTED TO DROPBOX.");
                    // When not signed in, the loader gets the same empty stream as a failed
                    // download, and no fetch is attempted.
                    bImageData = new byte[0];
                }

                // Return (Convert the Image data into a Stream...)
                return new MemoryStream(bImageData);
            } else {
                // NON-RANGER custom scheme
                return base.GetStreamFromOtherSource(sURL, oExtra);
            }
        }
    }
}
