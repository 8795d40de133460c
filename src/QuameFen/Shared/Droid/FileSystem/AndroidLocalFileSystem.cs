/*
 * Lays out the app's working folders under the app-private files directory and creates image files
 * in its upload folder. The constructor runs GenerateSpecialFolders, so the four folder properties
 * are set and the folders exist before any other call. The image-creation methods then build paths
 * under UploadFolderName. The single-argument CreateImageFile also records a Java file and a path
 * in fields that IsFileSet inspects afterwards, so those two calls must run in that order on the
 * same instance.
 */
using System;
using System.IO;
using Android.Graphics;
using Android.OS;
using Java.IO;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.Environment;
using QuameFen.Shared.Core.FileSystem;
using File = Java.IO.File;
using FileMode = System.IO.FileMode;

namespace QuameFen.Shared.Droid.FileSystem
{
  public class AndroidLocalFileSystem : ILocalFileSystem
  {
    #region Properties (Public)

    public string UploadFolderName { get; protected set; }

    public string DownloadFolderName { get; protected set; }

    public string LogFolderName { get; protected set; }

    public string LprAssistantFolderName { get; protected set; }

    /// <summary>
    /// Holds the Java file made by the last CreateImageFile(string) call.
    /// </summary>
    public File oFile
    {
      get { return m_oFile; }
      set { m_oFile = value; }
    }

    public string FilePath
    {
      get { return m_sFilePath; }
      set { m_sFilePath = value; }
    }

    #endregion
    #region Private Data

    private File m_oFile;
    /// <summary>
    /// Starts empty; IsFileSet treats any other value as a file having been set.
    /// </summary>
    private string m_sFilePath = string.Empty;

    #endregion
    #region Constructors

    public AndroidLocalFileSystem()
    {
      GenerateSpecialFolders();
    }
    #endregion
    #region Methods (Public)

    public bool GenerateSpecialFolders()
    {
      bool bSuccess = true;

      var oAppInfo = new ApplicationInfo(null);

      if (oAppInfo != null)
      {
        string sFilesFolder = Android.App.Application.Context.FilesDir.AbsolutePath;
        // Only logged; the folder roots below use the app-private files directory.
        string sExternalFilesFolder = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;

        // Use scoped storage
        string sRootPath = sFilesFolder;

        Logger.Trace("[AndroidLocalFileSystem:GenerateSpecialFolders] SCOPED STORAGE - filesFolder=" + sFilesFolder);
        Logger.Trace("[AndroidLocalFileSystem:GenerateSpecialFolders] LEGACY - externalFilesFolder=" + sExternalFilesFolder);
        Logger.Trace("[AndroidLocalFileSystem:GenerateSpecialFolders] rootFolder=" + sRootPath);

        // Each folder path ends with a separator; for example, root /data/files and AppShortName X
        // give /data/files/X/Upload/.
        UploadFolderName = $"{sRootPath}{File.Separator}{oAppInfo.AppShortName}{File.Separator}Upload{File.Separator}";
        DownloadFolderName = $"{sRootPath}{File.Separator}{oAppInfo.AppShortName}{File.Separator}Download{File.Separator}";
        LogFolderName = $"{sRootPath}{File.Separator}{oAppInfo.AppShortName}{File.Separator}Log{File.Separator}";
        LprAssistantFolderName = $"{sRootPath}{File.Separator}{oAppInfo.AppShortName}{File.Separator}LprAssistant{File.Separator}";

        // Mkdirs creates any missing parent folders, so the app-name folder appears with the first
        // call.
        CreateFolder(UploadFolderName);
        CreateFolder(DownloadFolderName);
        CreateFolder(LogFolderName);
        CreateFolder(LprAssistantFolderName);

        bSuccess = true;
      }

      Logger.Trace("[AndroidLocalFileSystem:GenerateSpecialFolders] UploadFolderName=" + UploadFolderName);
      Logger.Trace("[AndroidLocalFileSystem:GenerateSpecialFolders] DownloadFolderName=" + DownloadFolderName);
      Logger.Trace("[AndroidLocalFileSystem:GenerateSpecialFolders] LogFolderName=" + LogFolderName);
      Logger.Trace("[AndroidLocalFileSystem:GenerateSpecialFolders] LprAssistantFolderName=" + LprAssistantFolderName);

      return bSuccess;
    }

    /// <summary>
    /// Creates the folder and any missing parents when it is absent, and returns true whether or
    /// not a folder had to be made.
    /// </summary>
    protected bool CreateFolder(string sPath)
    {
      Logger.Trace("[AndroidLocalFileSystem:CreateFolder] sPath=" + sPath.ForceString());

      var oFile = new File(sPath);

      if (oFile.Exists() == false)
      {
        oFile.Mkdirs();
      }

      return true;
    }

    /// <summary>
    /// Re-creates the upload folder if it was removed, then builds the file object without writing
    /// anything to disk.
    /// </summary>
    public File CreateImageFile(string sFileName)
    {
      Logger.Trace("[AndroidLocalFileSystem:CreateImageFile]");

      try
      {
        var oFile = new File(UploadFolderName);

        if (oFile.Exists() == false)
        {
          oFile.Mkdirs();
        }

        // string.Format puts a new Guid wherever the name contains {0}; for example, IMG_{0}
        // becomes IMG_ followed by the Guid. A name with no placeholder is used as is. The path on
        // the next line is built from the unformatted name plus .jpg.
        m_oFile = new File(oFile, string.Format(sFileName, Guid.NewGuid()));
        m_sFilePath = oFile + File.Separator + sFileName + ".jpg";

        Logger.Trace("[AndroidLocalFileSystem:CreateImageFile] Absolute File = " + m_oFile.AbsoluteFile);
        Logger.Trace("[AndroidLocalFileSystem:CreateImageFile] m_sFilePath = " + m_sFilePath);
      }
      catch (System.Exception e)
      {
        Logger.Trace("[AndroidLocalFileSystem:CreateImageFile] ERROR = " + e.Message);
      }

      // Returns the oFile property, which is m_oFile; if building it threw, this is whatever an
      // earlier call left there, possibly null.
      return oFile;
    }

    /// <summary>
    /// Writes the bitmap as a PNG into the upload folder and returns true only when the write
    /// completes.
    /// </summary>
    public bool CreateImageFile(string sFileName, Bitmap oBitmap)
    {
      bool bSuccess = false;

      Logger.Trace("[AndroidLocalFileSystem:CreateImageFile:2]");

      try
      {
        // Rejects a null name or one containing a path separator, which keeps the file inside the
        // upload folder.
        if (sFileName != null && sFileName.IndexOf(File.Separator) < 0)
        {
          File oDirectory = new File(UploadFolderName);

          if (oDirectory.Exists() == false)
          {
            oDirectory.Mkdirs();
          }

          sFileName = UploadFolderName + File.Separator + sFileName;

          // FileMode.CreateNew throws if the file already exists; the catch turns that into a
          // false result rather than an overwrite.
          using (var src = new System.IO.FileStream(sFileName, FileMode.CreateNew))
          {
            oBitmap.Compress(Bitmap.CompressFormat.Png, 100, src);
          }

          bSuccess = true;
        }
      }
      catch (Exception e)
      {
        Logger.Trace("[AndroidLocalFileSystem:CreateImageFile] EXCEPTION E=" + e);
      }

      Logger.Trace("[AndroidLocalFileSystem:CreateImageFile] bSuccess=" + bSuccess);

      return bSuccess;
    }

    /// <summary>
    /// Reports true once FilePath is non-empty, which happens through CreateImageFile(string) or
    /// the FilePath setter; it does not check the disk.
    /// </summary>
    public bool IsFileSet()
    {
      bool bSuccess = false;

      Logger.Trace("[AndroidLocalFileSystem:IsFileSet]");

      if (m_sFilePath != String.Empty)
      {
        bSuccess = true;
      }

      Logger.Trace("[AndroidLocalFileSystem:IsFileSet] Success = " + bSuccess);

      return bSuccess;
    }

    #endregion
  }
}
