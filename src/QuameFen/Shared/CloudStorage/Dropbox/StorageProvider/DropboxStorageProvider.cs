/*
 * Wraps one Dropbox API client for uploading pictures, listing a remote folder and fetching JPEG
 * thumbnails, each file addressed by a CloudFileName's remote path joined to its file name. Login
 * must run first: it builds the client from the stored credentials and keeps it only after reading
 * the current account succeeds. Every other public method checks that client through IsConnected
 * and returns false or null without it. Failures are caught and written to the trace log rather
 * than thrown, so callers see only the boolean, list or byte array result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dropbox.Api;
using Dropbox.Api.Files;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider.Credentials;

namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider
{
    /// <summary>
    /// One Dropbox connection: Login first, then upload, list and fetch thumbnails of files named by
    /// CloudFileName (remote path + file name).
    /// </summary>
    public class DropboxStorageProvider
    {
        #region Private Data

        /// <summary>
        /// Never null, because the constructor swaps a null argument for empty credentials; Login
        /// reads its refresh token, app key and app secret.
        /// </summary>
        private readonly DropboxCredentials m_oCredentials;
        private readonly DropboxClientConfig m_oClientConfig;
        /// <summary>
        /// Null until a Login succeeds; a later Login that fails keeps whichever client an earlier
        /// successful one stored.
        /// </summary>
        private DropboxClient m_oClient;

        #endregion

        #region Constructors

        public DropboxStorageProvider(DropboxCredentials oCredentials, DropboxClientConfig oClientConfig)
        {
            Logger.Trace("[DropboxStorageProvider:DropboxStorageProvider]");

            m_oCredentials = oCredentials ?? DropboxCredentialsFactory.Create("", "", "");
            m_oClientConfig = oClientConfig ?? new DropboxClientConfig();
        }

        #endregion

        #region Methods (Public)

        /// <summary>
        /// Opens the client with the refresh token, app key and app secret, and checks the connection
        /// by reading the current account. Returns false on any failure.
        /// </summary>
        public async Task<bool> Login()
        {
            var bSuccess = false;

            Logger.Trace("[DropboxStorageProvider:Login]");

            try
            {
                // The new client is held in a local and stored only after the account check, so a
                // client whose credentials Dropbox rejects is never used by the other methods.
                var oClient = new DropboxClient(m_oCredentials.RefreshToken, m_oCredentials.Token, m_oCredentials.Secret,
                    m_oClientConfig);
                // Reading the account is the first real request, so bad or revoked credentials
                // fail here and end in the catch with bSuccess still false.
                var oAccount = await oClient.Users.GetCurrentAccountAsync();

                if (oAccount != null)
                {
                    Logger.Trace("[DropboxStorageProvider:Login] AccountId=" + oAccount.AccountId);
                    m_oClient = oClient;
                    bSuccess = true;
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxStorageProvider:Login] EXCEPTION E=" + oException.Message);
            }

            Logger.Trace("[DropboxStorageProvider:Login] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Writes the bytes at the file's remote path + name, replacing a file of the same name.
        /// </summary>
        public async Task<bool> UploadFile(CloudFileName oFileName, byte[] oData)
        {
            var bSuccess = false;
            // Built before the try, so a null oFileName throws to the caller instead of returning
            // false.
            var sPath = oFileName.getRemotePath() + oFileName.getFilename();

            Logger.Trace("[DropboxStorageProvider:UploadFile] sPath=" + sPath);

            try
            {
                if (IsConnected())
                {
                    // A null oData uploads an empty file rather than failing.
                    using (var oStream = new MemoryStream(oData ?? new byte[0]))
                    {
                        // Overwrite replaces an existing file at the same path instead of failing
                        // or renaming the new one.
                        var oMetadata = await m_oClient.Files.UploadAsync(sPath, WriteMode.Overwrite.Instance, body: oStream);
                        Logger.Trace("[DropboxStorageProvider:UploadFile] Uploaded " + oMetadata.PathDisplay + ", " +
                                     oMetadata.Size + " bytes");
                        bSuccess = true;
                    }
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxStorageProvider:UploadFile] EXCEPTION E=" + oException.Message);
            }

            Logger.Trace("[DropboxStorageProvider:UploadFile] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// The valid cloud file names in one remote folder. Dropbox answers a folder that does not
        /// exist (no picture yet) with an error, so any failure gives an empty list; null means not
        /// logged in.
        /// </summary>
        public async Task<List<CloudFileName>> ListFiles(string sRemotePath)
        {
            // Stays null when not logged in. Once connected it becomes an empty list before any
            // request, so an error from Dropbox, such as a missing folder, returns whatever was
            // gathered so far, and that includes the names from earlier pages.
            List<CloudFileName> oFiles = null;

            Logger.Trace("[DropboxStorageProvider:ListFiles] sRemotePath=" + sRemotePath);

            try
            {
                if (IsConnected())
                {
                    oFiles = new List<CloudFileName>();
                    // Dropbox folder paths take no trailing slash, and a path of just "/" becomes
                    // "", which is how the API names the root folder.
                    var sFolder = sRemotePath.TrimEnd('/');

                    var oResult = await m_oClient.Files.ListFolderAsync(sFolder);
                    while (true)
                    {
                        foreach (var oEntry in oResult.Entries)
                        {
                            // Folder entries are skipped, and names that CloudFileName does not
                            // accept as valid are dropped.
                            if (oEntry.IsFile)
                            {
                                var oFileName = new CloudFileName(oEntry.Name);
                                if (oFileName.isValid())
                                {
                                    oFiles.Add(oFileName);
                                }
                            }
                        }

                        // Dropbox returns a folder in pages; the cursor from each page fetches the
                        // next one until HasMore is false.
                        if (!oResult.HasMore)
                        {
                            break;
                        }

                        oResult = await m_oClient.Files.ListFolderContinueAsync(oResult.Cursor);
                    }
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxStorageProvider:ListFiles] EXCEPTION E=" + oException.Message);
            }

            Logger.Trace("[DropboxStorageProvider:ListFiles] count=" + (oFiles?.Count.ToString() ?? "null"));
            return oFiles;
        }

        /// <summary>
        /// The JPEG thumbnail of a cloud file; null on failure.
        /// </summary>
        public async Task<byte[]> GetFileThumbnail(CloudFileName oFileName, DropboxThumbnailSize eSize)
        {
            byte[] oThumbnail = null;
            // Built before the try, so a null oFileName throws to the caller rather than returning
            // null.
            var sPath = oFileName.getRemotePath() + oFileName.getFilename();

            Logger.Trace("[DropboxStorageProvider:GetFileThumbnail] sPath=" + sPath + ", eSize=" + eSize);

            try
            {
                if (IsConnected())
                {
                    // The response is disposed only after its content has been read into the
                    // array.
                    using (var oResponse = await m_oClient.Files.GetThumbnailAsync(sPath, ThumbnailFormat.Jpeg.Instance,
                               ToThumbnailSize(eSize)))
                    {
                        oThumbnail = await oResponse.GetContentAsByteArrayAsync();
                    }
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxStorageProvider:GetFileThumbnail] EXCEPTION E=" + oException.Message);
            }

            return oThumbnail;
        }

        #endregion

        #region Methods (Private)

        /// <summary>
        /// Only tells whether Login stored a client; it does not test whether the connection or
        /// token still works.
        /// </summary>
        private bool IsConnected()
        {
            if (m_oClient == null)
            {
                Logger.Trace("[DropboxStorageProvider:IsConnected] ERROR - Not logged in");
                return false;
            }

            return true;
        }

        /// <summary>
        /// eSize is not read; every value gives the 640x480 thumbnail.
        /// </summary>
        private static ThumbnailSize ToThumbnailSize(DropboxThumbnailSize eSize)
        {
            // size_640x640 is the only size in use
            return ThumbnailSize.W640h480.Instance;
        }

        #endregion
    }
}
