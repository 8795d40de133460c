using System;
using System.Threading.Tasks;
using Dropbox.Api;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider.Credentials;

namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider
{
    /// <summary>
    /// Names and uploads one picture described by a DropNetInitializer.
    /// </summary>
    public class DropNetLoader
    {
        private readonly DropNetInitializer m_oInitializer;

        public DropNetLoader(DropNetInitializer oInitializer)
        {
            m_oInitializer = oInitializer ?? new DropNetInitializer();
        }

        /// <summary>
        /// The cloud file name of the initializer's type, IDs and date (no master job, sequence or
        /// abbreviation).
        /// </summary>
        public CloudFileName GenerateFileName()
        {
            var oFileName = new CloudFileName(m_oInitializer.FileType, m_oInitializer.CompanyID, m_oInitializer.SessionID,
                "", m_oInitializer.JobID, m_oInitializer.Date, "", "", m_oInitializer.ViolationID,
                m_oInitializer.TemporaryID);

            Logger.Trace("[DropNetLoader:GenerateFileName] FileName=" + oFileName.FileName);
            return oFileName;
        }

        /// <summary>
        /// Logs in with the initializer's credentials and uploads the bytes under GenerateFileName().
        /// </summary>
        public async Task<bool> UploadImageToDropbox(byte[] oImage)
        {
            var bSuccess = false;

            Logger.Trace("[DropNetLoader:UploadImageToDropbox]");

            try
            {
                var oProvider = new DropboxStorageProvider(
                    m_oInitializer.DropboxCredentials ?? DropboxCredentialsFactory.Create("", "", ""),
                    new DropboxClientConfig());

                if (await oProvider.Login())
                {
                    bSuccess = await oProvider.UploadFile(GenerateFileName(), oImage);
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropNetLoader:UploadImageToDropbox] EXCEPTION E=" + oException.Message);
            }

            Logger.Trace("[DropNetLoader:UploadImageToDropbox] bSuccess=" + bSuccess);
            return bSuccess;
        }
    }
}
