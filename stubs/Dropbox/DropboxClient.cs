// Replacement of the Dropbox.Api package: keeps files in a local folder.
// Only the members the app calls are here, with the package's names and signatures (less the
// optional parameters the app does not pass). Any token is accepted: there is no account to check.
using System;
using System.IO;
using System.Net.Http;

namespace Dropbox.Api
{
    public class DropboxClientConfig
    {
        /// <summary>
        /// Kept for the package's shape; no HTTP request is made.
        /// </summary>
        public HttpClient HttpClient { get; set; }

        public DropboxClientConfig()
        {
        }
    }

    /// <summary>
    /// A Dropbox account that is the folder DropboxClient.LocalRootFolder: the Dropbox path
    /// "/a/b.jpg" is the file LocalRootFolder/a/b.jpg.
    /// </summary>
    public class DropboxClient
    {
        private static string s_sLocalRootFolder;

        /// <summary>
        /// The local folder that holds the files. Set it, or set the environment variable
        /// LOTMANAGER_CLOUD_DIR before first use; the default is "LotManagerCloud" under the temp folder.
        /// </summary>
        public static string LocalRootFolder
        {
            get
            {
                if (s_sLocalRootFolder == null)
                {
                    var sFolder = Environment.GetEnvironmentVariable("LOTMANAGER_CLOUD_DIR");
                    s_sLocalRootFolder = string.IsNullOrWhiteSpace(sFolder)
                        ? Path.Combine(Path.GetTempPath(), "LotManagerCloud")
                        : sFolder;
                }

                return s_sLocalRootFolder;
            }
            set { s_sLocalRootFolder = value; }
        }

        public global::Dropbox.Api.Files.FilesUserRoutes Files { get; }

        public global::Dropbox.Api.Users.UsersUserRoutes Users { get; }

        /// <summary>
        /// The package's refresh-token form. The values are not checked.
        /// </summary>
        public DropboxClient(string oauth2RefreshToken, string appKey, string appSecret, DropboxClientConfig config)
        {
            Files = new global::Dropbox.Api.Files.FilesUserRoutes(this);
            Users = new global::Dropbox.Api.Users.UsersUserRoutes();
        }

        /// <summary>
        /// The local path of a Dropbox path ("" is the root). Paths must start with "/" and may not
        /// hold "." or ".." segments, as in Dropbox.
        /// </summary>
        internal string ToLocalPath(string sPath)
        {
            sPath = sPath ?? "";
            if ((sPath.Length > 0) && !sPath.StartsWith("/"))
            {
                throw new DropboxException("path/malformed_path/ " + sPath);
            }

            var sRoot = Path.GetFullPath(LocalRootFolder);
            var sLocal = sRoot;
            foreach (var sSegment in sPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if ((sSegment == ".") || (sSegment == "..") || (sSegment.IndexOf('\\') >= 0))
                {
                    throw new DropboxException("path/malformed_path/ " + sPath);
                }

                sLocal = Path.Combine(sLocal, sSegment);
            }

            return sLocal;
        }
    }

    /// <summary>
    /// The package's base of API errors. The message holds the Dropbox error tag, e.g.
    /// "path/not_found/".
    /// </summary>
    public class DropboxException : Exception
    {
        public DropboxException(string message) : base(message)
        {
        }
    }
}

namespace Dropbox.Api.Stone
{
    /// <summary>
    /// The response of a download-style call (thumbnail).
    /// </summary>
    public interface IDownloadResponse<TResponse> : IDisposable
    {
        System.Threading.Tasks.Task<byte[]> GetContentAsByteArrayAsync();
    }
}
