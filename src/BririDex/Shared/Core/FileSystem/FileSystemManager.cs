using System;
using System.Collections.Generic;
using System.IO;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.FileSystem
{
    public class FileSystemManager
    {
        /// <summary>
        /// The files directly in a folder whose names match the wildcard pattern ("*", "?"), oldest
        /// first, kept only when the filter (if any) accepts them. A missing folder gives an empty
        /// list; an error gives null.
        /// </summary>
        public List<FileInfo> GetFolderFileList(string sFolder, string sPattern, Func<FileInfo, bool> fFilter = null)
        {
            List<FileInfo> oFiles = null;

            Logger.Trace("[FileSystemManager:GetFolderFileList] sFolder=" + sFolder + ", sPattern=" + sPattern);

            try
            {
                oFiles = new List<FileInfo>();
                var oFolder = new DirectoryInfo(sFolder);

                if (oFolder.Exists)
                {
                    foreach (var oFile in oFolder.GetFiles(string.IsNullOrEmpty(sPattern) ? "*" : sPattern))
                    {
                        if ((fFilter == null) || fFilter(oFile))
                        {
                            oFiles.Add(oFile);
                        }
                    }

                    oFiles.Sort((a, b) => a.LastWriteTimeUtc.CompareTo(b.LastWriteTimeUtc));
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[FileSystemManager:GetFolderFileList] EXCEPTION E=" + oException.Message);
                oFiles = null;
            }

            Logger.Trace("[FileSystemManager:GetFolderFileList] count=" + (oFiles?.Count.ToString() ?? "null"));
            return oFiles;
        }
    }
}
