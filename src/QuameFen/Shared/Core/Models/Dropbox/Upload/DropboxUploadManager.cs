using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.FileSystem;
using BririDex.Shared.Core.Threading;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider;
using QuameFen.Shared.Core.Messenger;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Dropbox.Upload
{
    /// <summary>
    /// Background task that uploads the files of the upload folder to the cloud, each under its
    /// CloudFileName, then reports it through DropboxBackgroundModel.Execute (cloud save) and deletes
    /// the local copy. A pass runs on each Tickle() (the base's delay pass, run now) and every UPLOAD_DELAY. Each uploaded file is
    /// announced with CloudStorageEvent.FileUploaded, each pass with UploadComplete and its summary.
    /// </summary>
    public class DropboxUploadManager : BaseBackgroundTask<int>
    {
        #region Constants

        /// <summary>
        /// DelayInterval is in milliseconds: one pass a minute when nothing tickles.
        /// </summary>
        protected const int UPLOAD_DELAY = 60000;

        /// <summary>
        /// The source given to the cloud-save report.
        /// </summary>
        protected const string CLOUD_SOURCE = "Dropbox";

        #endregion

        #region Private Data

        private readonly string m_sFolder;

        #endregion

        #region Constructors

        public DropboxUploadManager(string sFolder) : base("DropboxUploadManager")
        {
            Logger.Trace("[DropboxUploadManager:DropboxUploadManager] sFolder=" + sFolder);

            m_sFolder = sFolder;
            DelayInterval = UPLOAD_DELAY;
            DelayParameter = 0;
        }

        #endregion

        #region Methods (Protected)

        protected override async Task<bool> PerformTask(int iItem, bool bQueueEmpty)
        {
            var bSuccess = false;

            Logger.Trace("[DropboxUploadManager:PerformTask] bQueueEmpty=" + bQueueEmpty);

            var oSummary = new CloudStorageEventMessage.UploadSummary();

            try
            {
                bSuccess = await UploadFolder(oSummary);
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxUploadManager:PerformTask] EXCEPTION E=" + oException);
                oSummary.Message = oException.Message;
            }

            oSummary.DateTime = DateTime.Now;
            Logger.Trace("[DropboxUploadManager:PerformTask] oSummary=" + oSummary);

            var oMessage = new CloudStorageEventMessage
            {
                CloudStorageEvent = CloudStorageEvent.UploadComplete,
                Summary = oSummary
            };
            oMessage.Publish();

            return bSuccess;
        }

        /// <summary>
        /// One pass over the folder. Files that cannot be uploaded now stay for the next pass and are
        /// counted as pending: no Dropbox login, a file still open for writing, a file whose offline
        /// violation has no violation ID yet (temporary ID), a failed upload or a failed report.
        /// </summary>
        protected async Task<bool> UploadFolder(CloudStorageEventMessage.UploadSummary oSummary)
        {
            var oFiles = new FileSystemManager().GetFolderFileList(m_sFolder, "*", o => new CloudFileName(o.Name).isValid());
            if (oFiles == null)
            {
                oSummary.Message = "The upload folder cannot be read";
                return false;
            }

            if (oFiles.Count == 0)
            {
                oSummary.Message = "Nothing to upload";
                return true;
            }

            var oModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
            var oProvider = oModel.DropBoxStorageProvider;
            if ((oProvider == null) && await oModel.Login())
            {
                oProvider = oModel.DropBoxStorageProvider;
            }

            if (oProvider == null)
            {
                oSummary.PendingCount = oFiles.Count;
                oSummary.Message = "Not connected to Dropbox";
                return false;
            }

            foreach (var oFile in oFiles)
            {
                if (await UploadFile(oModel, oProvider, oFile))
                {
                    oSummary.SuccessCount++;
                }
                else
                {
                    oSummary.PendingCount++;
                }
            }

            oSummary.Message = (oSummary.PendingCount == 0) ? "Upload complete" : "Some files are waiting";
            return true;
        }

        protected async Task<bool> UploadFile(DropboxBackgroundModel oModel,
            DropboxStorageProvider oProvider, FileInfo oFile)
        {
            var bSuccess = false;

            Logger.Trace("[DropboxUploadManager:UploadFile] oFile.Name=" + oFile.Name);

            try
            {
                var oFileName = new CloudFileName(oFile.Name);

                if (oFileName.TemporaryId.Length > 0)
                {
                    Logger.Trace("[DropboxUploadManager:UploadFile] Waits for its violation ID");
                    return false;
                }

                byte[] oData;
                // FileShare.None fails while a writer still has the file open
                using (var oStream = new FileStream(oFile.FullName, FileMode.Open, FileAccess.Read, FileShare.None))
                using (var oMemory = new MemoryStream())
                {
                    await oStream.CopyToAsync(oMemory);
                    oData = oMemory.ToArray();
                }

                if (await oProvider.UploadFile(oFileName, oData))
                {
                    new CloudStorageEventMessage { CloudStorageEvent = CloudStorageEvent.FileUploaded }.Publish();

                    var sPath = oFileName.getRemotePath() + oFileName.getFilename();
                    if (await oModel.Execute(CLOUD_SOURCE, sPath, oFileName.FileType.ToString(), oFileName.getFilename()))
                    {
                        oFile.Delete();
                        bSuccess = true;
                    }
                    else
                    {
                        Logger.Trace("[DropboxUploadManager:UploadFile] ERROR - The host did not take the report; retried next pass");
                    }
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxUploadManager:UploadFile] EXCEPTION E=" + oException.Message);
            }

            Logger.Trace("[DropboxUploadManager:UploadFile] bSuccess=" + bSuccess);
            return bSuccess;
        }

        #endregion
    }
}
