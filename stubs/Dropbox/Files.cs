// Replacement of the Dropbox.Api package: keeps files in a local folder.
// Thumbnails are plain copies of the file's bytes: scaling needs an image library, and the usual
// one for .NET (System.Drawing) does not run on Linux.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dropbox.Api.Stone;

namespace Dropbox.Api.Files
{
    public class FilesUserRoutes
    {
        private const string UPLOADING_FOLDER = ".uploading";

        private readonly DropboxClient m_oClient;

        internal FilesUserRoutes(DropboxClient oClient)
        {
            m_oClient = oClient;
        }

        /// <summary>
        /// Writes the body at the path, making the folders on the way. With WriteMode.Overwrite an
        /// existing file is replaced; with no mode (the package's default, "add") an existing file is
        /// a conflict. The file appears whole: it is written aside first, then moved in place.
        /// </summary>
        public async Task<FileMetadata> UploadAsync(string path, WriteMode mode = null, bool autorename = false,
            DateTime? clientModified = null, bool mute = false, Stream body = null)
        {
            var sLocal = m_oClient.ToLocalPath(path);
            if ((path ?? "").Length == 0)
            {
                throw new DropboxException("path/malformed_path/");
            }

            if (Directory.Exists(sLocal) || (!(mode is WriteMode.Overwrite) && File.Exists(sLocal)))
            {
                throw new DropboxException("path/conflict/file/ " + path);
            }

            var sUploading = Path.Combine(m_oClient.ToLocalPath(""), UPLOADING_FOLDER);
            Directory.CreateDirectory(sUploading);
            Directory.CreateDirectory(Path.GetDirectoryName(sLocal));

            var sTemporary = Path.Combine(sUploading, Guid.NewGuid().ToString("N"));
            using (var oFile = new FileStream(sTemporary, FileMode.CreateNew, FileAccess.Write))
            {
                if (body != null)
                {
                    await body.CopyToAsync(oFile);
                }
            }

            File.Move(sTemporary, sLocal, true);

            return ToFileMetadata(path, new FileInfo(sLocal));
        }

        /// <summary>
        /// The folders and files directly in the folder ("" is the root), in one page. A missing
        /// folder is the error "path/not_found/".
        /// </summary>
        public Task<ListFolderResult> ListFolderAsync(string path)
        {
            var sLocal = m_oClient.ToLocalPath(path);
            if (!Directory.Exists(sLocal))
            {
                throw new DropboxException("path/not_found/ " + path);
            }

            var sFolder = (path ?? "").TrimEnd('/');
            var oEntries = new List<Metadata>();
            foreach (var oInfo in new DirectoryInfo(sLocal).GetFileSystemInfos().OrderBy(o => o.Name, StringComparer.OrdinalIgnoreCase))
            {
                if (oInfo.Name == UPLOADING_FOLDER)
                {
                    continue;
                }

                if (oInfo is DirectoryInfo)
                {
                    oEntries.Add(new FolderMetadata { Name = oInfo.Name, PathDisplay = sFolder + "/" + oInfo.Name });
                }
                else
                {
                    oEntries.Add(ToFileMetadata(sFolder + "/" + oInfo.Name, (FileInfo)oInfo));
                }
            }

            return Task.FromResult(new ListFolderResult { Entries = oEntries, Cursor = "", HasMore = false });
        }

        /// <summary>
        /// ListFolderAsync answers in one page, so there is never more to read.
        /// </summary>
        public Task<ListFolderResult> ListFolderContinueAsync(string cursor)
        {
            return Task.FromResult(new ListFolderResult { Entries = new List<Metadata>(), Cursor = "", HasMore = false });
        }

        /// <summary>
        /// The thumbnail of an image file: here the file's own bytes (see the top of this file).
        /// </summary>
        public async Task<IDownloadResponse<FileMetadata>> GetThumbnailAsync(string path, ThumbnailFormat format = null,
            ThumbnailSize size = null)
        {
            var sLocal = m_oClient.ToLocalPath(path);
            if (!File.Exists(sLocal))
            {
                throw new DropboxException("path/not_found/ " + path);
            }

            var oContent = await File.ReadAllBytesAsync(sLocal);
            return new DownloadResponse(oContent);
        }

        private static FileMetadata ToFileMetadata(string sPath, FileInfo oInfo)
        {
            return new FileMetadata
            {
                Name = oInfo.Name,
                PathDisplay = sPath,
                Size = (ulong)oInfo.Length
            };
        }

        private class DownloadResponse : IDownloadResponse<FileMetadata>
        {
            private readonly byte[] m_oContent;

            public DownloadResponse(byte[] oContent)
            {
                m_oContent = oContent;
            }

            public Task<byte[]> GetContentAsByteArrayAsync()
            {
                return Task.FromResult(m_oContent);
            }

            public void Dispose()
            {
            }
        }
    }

    public class WriteMode
    {
        public sealed class Overwrite : WriteMode
        {
            public static readonly Overwrite Instance = new Overwrite();
        }
    }

    public abstract class Metadata
    {
        public string Name { get; internal set; }
        public string PathDisplay { get; internal set; }
        public bool IsFile => this is FileMetadata;
    }

    public class FileMetadata : Metadata
    {
        public ulong Size { get; internal set; }
    }

    public class FolderMetadata : Metadata
    {
    }

    public class ListFolderResult
    {
        public IList<Metadata> Entries { get; internal set; }
        public string Cursor { get; internal set; }
        public bool HasMore { get; internal set; }
    }

    public class ThumbnailFormat
    {
        public sealed class Jpeg : ThumbnailFormat
        {
            public static readonly Jpeg Instance = new Jpeg();
        }
    }

    public class ThumbnailSize
    {
        public sealed class W640h480 : ThumbnailSize
        {
            public static readonly W640h480 Instance = new W640h480();
        }
    }
}
