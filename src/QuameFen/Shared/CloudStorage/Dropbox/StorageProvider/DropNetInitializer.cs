using System;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider.Credentials;

namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider
{
    /// <summary>
    /// What a DropNetLoader or a thumbnail load works with: credentials, the parts of the file name,
    /// and the URI scheme of thumbnail URLs.
    /// </summary>
    public class DropNetInitializer
    {
        public DropboxCredentials DropboxCredentials { get; set; }
        public string CompanyID { get; set; } = "";
        public string SessionID { get; set; } = "";
        public string JobID { get; set; } = "";
        public string ViolationID { get; set; } = "";
        public string TemporaryID { get; set; } = "";
        public string Scheme { get; set; } = "";
        public CloudFileName.CloudFileNameTypeEnum FileType { get; set; }
        public DateTime Date { get; set; } = DateTime.Now;
    }
}
