using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dropbox.Api;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.FileSystem;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider;
using QuameFen.Shared.Core.FileSystem;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Dropbox.Thumbnails
{
    /// <summary>
    /// Keeps the thumbnail URLs of the pictures of the selected jobs or violations: the cloud files
    /// in their remote folders (scheme + remote path, type Dropbox) and the files still waiting in
    /// the upload folder ("file://" + local path, type File), oldest first.
    /// </summary>
    public class DropboxThumbnailManager
    {
        #region Types

        protected class ThumbnailUrl
        {
            public ThumbnailUrlType Type { get; set; }
            public string Url { get; set; }
            public CloudFileName FileName { get; set; }

            public override string ToString()
            {
                return Url;
            }
        }

        #endregion

        #region Private Data

        private readonly object m_oLock = new object();
        private List<ThumbnailUrl> m_oThumbnailUrls = new List<ThumbnailUrl>();
        private Task<bool> m_oLoadTask;
        private int m_iLoadNumber;

        private List<string> m_oJobIDs;
        private List<string> m_oViolationIDs;
        private List<string> m_oTemporaryIDs;
        private DropNetInitializer m_oDropNetInitializer;

        #endregion

        #region Constructors

        public DropboxThumbnailManager()
        {
            Logger.Trace("[DropboxThumbnailManager:DropboxThumbnailManager]");
        }

        #endregion

        #region Methods (Public)

        /// <summary>
        /// A snapshot of the URLs of the last completed load.
        /// </summary>
        public List<string> ThumbnailUrlsToString()
        {
            var oUrls = new List<string>();

            lock (m_oLock)
            {
                foreach (var oThumbnailUrl in m_oThumbnailUrls)
                {
                    oUrls.Add(oThumbnailUrl.ToString());
                }
            }

            return oUrls;
        }

        /// <summary>
        /// Starts loading the URLs for these IDs (null lists or blank IDs are skipped) and returns
        /// once the load is under way; WaitForThumbnailUrls waits for it. The IDs and the initializer
        /// are kept for RefreshThumbnailUrls.
        /// </summary>
        public Task LoadThumbnailUrls(List<string> oJobIDs, List<string> oViolationIDs, List<string> oTemporaryIDs,
            DropNetInitializer oDropNetInitializer)
        {
            Logger.Trace("[DropboxThumbnailManager:LoadThumbnailUrls]");

            lock (m_oLock)
            {
                m_oJobIDs = CopyIDs(oJobIDs);
                m_oViolationIDs = CopyIDs(oViolationIDs);
                m_oTemporaryIDs = CopyIDs(oTemporaryIDs);
                m_oDropNetInitializer = oDropNetInitializer ?? new DropNetInitializer();

                StartLoad();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Waits for the latest load (including one started while waiting). False when nothing was
        /// ever loaded or the load failed.
        /// </summary>
        public async Task<bool> WaitForThumbnailUrls()
        {
            var bSuccess = false;

            while (true)
            {
                Task<bool> oLoadTask;
                lock (m_oLock)
                {
                    oLoadTask = m_oLoadTask;
                }

                if (oLoadTask == null)
                {
                    break;
                }

                bSuccess = await oLoadTask;

                lock (m_oLock)
                {
                    if (oLoadTask == m_oLoadTask)
                    {
                        break;
                    }
                }
            }

            Logger.Trace("[DropboxThumbnailManager:WaitForThumbnailUrls] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Loads again with the IDs of the last LoadThumbnailUrls, e.g. after a picture was taken or
        /// uploaded. False when there was no load yet.
        /// </summary>
        public async Task<bool> RefreshThumbnailUrls()
        {
            Logger.Trace("[DropboxThumbnailManager:RefreshThumbnailUrls]");

            lock (m_oLock)
            {
                if (m_oDropNetInitializer == null)
                {
                    Logger.Trace("[DropboxThumbnailManager:RefreshThumbnailUrls] Nothing loaded yet");
                    return false;
                }

                StartLoad();
            }

            return await WaitForThumbnailUrls();
        }

        #endregion

        #region Methods (Private)

        private static List<string> CopyIDs(List<string> oIDs)
        {
            var oCopy = new List<string>();

            if (oIDs != null)
            {
                foreach (var sID in oIDs)
                {
                    if (!string.IsNullOrWhiteSpace(sID) && !oCopy.Contains(sID.Trim()))
                    {
                        oCopy.Add(sID.Trim());
                    }
                }
            }

            return oCopy;
        }

        /// <summary>
        /// Called under the lock. Only the newest load may publish its result.
        /// </summary>
        private void StartLoad()
        {
            var iLoadNumber = ++m_iLoadNumber;
            var oJobIDs = m_oJobIDs;
            var oViolationIDs = m_oViolationIDs;
            var oTemporaryIDs = m_oTemporaryIDs;
            var oDropNetInitializer = m_oDropNetInitializer;

            m_oLoadTask = Task.Run(() => PerformLoad(iLoadNumber, oJobIDs, oViolationIDs, oTemporaryIDs, oDropNetInitializer));
        }

        private async Task<bool> PerformLoad(int iLoadNumber, List<string> oJobIDs, List<string> oViolationIDs,
            List<string> oTemporaryIDs, DropNetInitializer oDropNetInitializer)
        {
            var bSuccess = false;

            Logger.Trace("[DropboxThumbnailManager:PerformLoad] iLoadNumber=" + iLoadNumber + ", jobs=" +
                         string.Join(",", oJobIDs) + ", violations=" + string.Join(",", oViolationIDs) +
                         ", temporary=" + string.Join(",", oTemporaryIDs));

            try
            {
                var oUrls = new List<ThumbnailUrl>();

                await AddCloudUrls(oUrls, oJobIDs, oViolationIDs, oDropNetInitializer);
                AddLocalUrls(oUrls, oJobIDs, oViolationIDs, oTemporaryIDs);

                oUrls.Sort((a, b) => a.FileName.CreateDate.CompareTo(b.FileName.CreateDate));

                lock (m_oLock)
                {
                    if (iLoadNumber == m_iLoadNumber)
                    {
                        m_oThumbnailUrls = oUrls;
                    }
                }

                bSuccess = true;
                Logger.Trace("[DropboxThumbnailManager:PerformLoad] count=" + oUrls.Count);
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxThumbnailManager:PerformLoad] EXCEPTION E=" + oException);
            }

            return bSuccess;
        }

        /// <summary>
        /// Lists the remote folder of each job and violation. Without a Dropbox login the cloud
        /// part stays empty.
        /// </summary>
        private async Task AddCloudUrls(List<ThumbnailUrl> oUrls, List<string> oJobIDs, List<string> oViolationIDs,
            DropNetInitializer oDropNetInitializer)
        {
            var oFolders = new List<string>();
            foreach (var sJobID in oJobIDs)
            {
                oFolders.Add(FolderOf(oDropNetInitializer, sJobID, ""));
            }

            foreach (var sViolationID in oViolationIDs)
            {
                oFolders.Add(FolderOf(oDropNetInitializer, "", sViolationID));
            }

            if (oFolders.Count == 0)
            {
                return;
            }

            var oProvider = new DropboxStorageProvider(oDropNetInitializer.DropboxCredentials, new DropboxClientConfig());
            if (!await oProvider.Login())
            {
                Logger.Trace("[DropboxThumbnailManager:AddCloudUrls] ERROR - Dropbox login failed");
                return;
            }

            foreach (var sFolder in oFolders)
            {
                var oFiles = await oProvider.ListFiles(sFolder);
                foreach (var oFileName in oFiles ?? new List<CloudFileName>())
                {
                    var sRemotePath = oFileName.getRemotePath();
                    if (sRemotePath.StartsWith("/"))
                    {
                        sRemotePath = sRemotePath.Substring(1);
                    }

                    oUrls.Add(new ThumbnailUrl
                    {
                        Type = ThumbnailUrlType.Dropbox,
                        Url = (oDropNetInitializer.Scheme ?? "") + sRemotePath + oFileName.getFilename(),
                        FileName = oFileName
                    });
                }
            }
        }

        /// <summary>
        /// Adds the files in the upload folder that belong to the selection and are not in the cloud
        /// yet: those naming one of the IDs, and, when a job is selected, those naming none (the
        /// uploader gives them the selected job).
        /// </summary>
        private void AddLocalUrls(List<ThumbnailUrl> oUrls, List<string> oJobIDs, List<string> oViolationIDs,
            List<string> oTemporaryIDs)
        {
            string sFolder;
            try
            {
                sFolder = TinyIoCContainer.Current.Resolve<ILocalFileSystem>().UploadFolderName;
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxThumbnailManager:AddLocalUrls] No upload folder E=" + oException.Message);
                return;
            }

            var oCloudNames = new HashSet<string>();
            foreach (var oUrl in oUrls)
            {
                oCloudNames.Add(oUrl.FileName.getFilename());
            }

            var oFiles = new FileSystemManager().GetFolderFileList(sFolder, "*", o => new CloudFileName(o.Name).isValid());
            foreach (var oFile in oFiles ?? new List<System.IO.FileInfo>())
            {
                var oFileName = new CloudFileName(oFile.Name);
                var bNoID = (oFileName.JobId.Length == 0) && (oFileName.ViolationId.Length == 0) &&
                            (oFileName.TemporaryId.Length == 0);

                var bSelected = oJobIDs.Contains(oFileName.JobId) || oViolationIDs.Contains(oFileName.ViolationId) ||
                                oTemporaryIDs.Contains(oFileName.TemporaryId) || (bNoID && (oJobIDs.Count > 0));

                if (bSelected && !oCloudNames.Contains(oFileName.getFilename()))
                {
                    oUrls.Add(new ThumbnailUrl
                    {
                        Type = ThumbnailUrlType.File,
                        Url = "file://" + oFile.FullName,
                        FileName = oFileName
                    });
                }
            }
        }

        private static string FolderOf(DropNetInitializer oDropNetInitializer, string sJobID, string sViolationID)
        {
            return new CloudFileName(CloudFileName.CloudFileNameTypeEnum.Job, oDropNetInitializer.CompanyID,
                oDropNetInitializer.SessionID, "", sJobID, DateTime.Now, "", "", sViolationID, "").getRemotePath();
        }

        #endregion
    }
}
