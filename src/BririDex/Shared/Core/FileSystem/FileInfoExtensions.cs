using System.IO;

namespace BririDex.Shared.Core.FileSystem
{
    public static class FileInfoExtensions
    {
        /// <summary>
        /// Renames the file in its own folder; the FileInfo then points at the new name. Throws as
        /// File.Move does, e.g. when a file of the new name exists.
        /// </summary>
        public static void Rename(this FileInfo oFile, string sNewName)
        {
            oFile.MoveTo(Path.Combine(oFile.DirectoryName, sNewName));
        }
    }
}
