using System;

namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider
{
    /// <summary>
    /// Thumbnail URLs of the custom scheme "dropthumb://": the scheme followed by the remote path
    /// of the file without its leading "/", e.g. "dropthumb://12/Jobs/789/VEHICLE_C12_..._D....jpg".
    /// </summary>
    public static class DropboxThumbnailURL
    {
        public const string SCHEME = "dropthumb://";

        public static bool IsDropboxThumbnailURL(string sURL)
        {
            return (sURL != null) && sURL.StartsWith(SCHEME, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The remote path carried by the URL, with its leading "/". A URL of another scheme is
        /// returned as it is.
        /// </summary>
        public static string GetPath(string sURL)
        {
            if (!IsDropboxThumbnailURL(sURL))
            {
                return sURL;
            }

            return "/" + sURL.Substring(SCHEME.Length).TrimStart('/');
        }
    }
}
