/*
 * Read-only names of the upload, download, log and LprAssistant folders.
 */
namespace QuameFen.Shared.Core.FileSystem
{
    public interface ILocalFileSystem
    {
        string UploadFolderName { get; }
        string DownloadFolderName { get; }
        string LogFolderName { get; }
        string LprAssistantFolderName { get; }
    }
}
