/*
 * Takes photos for cloud upload and hands them to the Dropbox background model. Launch asks the
 * model for a file name and checks camera support. It then lets TakePhoto capture into a temporary
 * media folder and move the result into the local file system's upload folder, publishes a
 * FileCreated message and calls DropboxUpload. LaunchORIGINAL instead starts the system capture
 * activity with a file from AndroidLocalFileSystem, and OnActivityResult finishes that flow when
 * the result arrives. Both flows pass the file name to DropboxUpload through m_sFilename, so only
 * one capture can be pending at a time.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using Plugin.Media;
using Plugin.Media.Abstractions;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.Common.Extensions;
using QuameFen.Shared.Core.FileSystem;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Droid.FileSystem;
using TinyIoC;
using Xamarin.Essentials;
using MainThread = Xamarin.Essentials.MainThread;
using Platform = Xamarin.Essentials.Platform;

namespace QuameFen.Shared.Droid.Integration.Camera
{
  public class AndroidCamera
  {
    /// <summary>
    /// Folder name given to the media plugin for the first copy of a captured photo; TakePhoto then
    /// moves it to the upload folder.
    /// </summary>
    private const string TEMP_DIRECTORY_NAME = "mediatemp";

    /// <summary>
    /// Name of the photo waiting to be queued. It is non-null only while a capture is in progress,
    /// and DropboxUpload reads it.
    /// </summary>
    protected string m_sFilename;

    /// <summary>
    /// Request code that ties the capture activity started by LaunchORIGINAL to OnActivityResult.
    /// </summary>
    protected int ANDROID_CAMERA_REQUEST_CODE = 1000;
    
    #region Constructors

    public AndroidCamera() : base()
    {
      Logger.Trace("[AndroidCamera:AndroidCamera]");
    }

    #endregion
    #region Methods (Public)

    public async Task<bool> LaunchJobPhoto(Activity oActivity)
    {
      return await Launch(oActivity, CloudFileName.CloudFileNameTypeEnum.Job);
    }

    public async Task<bool> LaunchViolationPhoto(Activity oActivity)
    {
      return await Launch(oActivity, CloudFileName.CloudFileNameTypeEnum.VehicleViolation);
    }

    /// <summary>
    /// Returns true only when a photo was captured and handed to the uploader. An unsupported
    /// camera, a cancelled or failed capture, or any exception gives false.
    /// </summary>
    public async Task<bool> Launch(Activity oActivity, CloudFileName.CloudFileNameTypeEnum eCloudFileType = CloudFileName.CloudFileNameTypeEnum.Job)
    {
      bool bSuccess = false;

      Logger.Trace("[AndroidCamera:Launch]");

      try
      {
        // A non-null name means another capture is still pending. This is only logged; the new
        // request continues and will overwrite that name.
        if (m_sFilename != null)
        {
          Logger.Trace("[AndroidCamera:Launch] WARNING - SIMULTANEOUS REQUESTS TO THE CAMERA ARE NOT SUPPORTED");
        }

        var dropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
        var sFileName = dropboxBackgroundModel.GenerateFileName(eCloudFileType);
        var iLocalFileSystem = TinyIoCContainer.Current.Resolve<ILocalFileSystem>();
        var uploadFolder = iLocalFileSystem.UploadFolderName;
        var directoryInfo = new DirectoryInfo(uploadFolder);

        Logger.Trace($"[AndroidCamera:Launch] directoryInfo={directoryInfo}");

        // When the camera is unsupported, an alert is shown and the method returns false.
        if (await this.IsTakePhotoSupported())
        {
          var fileInfo = await this.TakePhoto(sFileName, directoryInfo);

          Logger.Trace($"[AndroidCamera:Launch] fileinfo={fileInfo}");
          Logger.Trace("[AndroidCamera:Launch] fileinfo=" + fileInfo.ToJson(true));

          if (fileInfo != null)
          {
            // The publish is started without being awaited, so it can still be running when the
            // upload is queued.
            var eMessage = new CloudStorageEventMessage { CloudStorageEvent = CloudStorageEvent.FileCreated };
            eMessage.PublishAsync();

            // DropboxUpload queues the moved file by name and nudges the uploader.
            m_sFilename = sFileName;
            DropboxUpload();
            // Clearing the field right away keeps the simultaneous-request warning from firing on
            // the next Launch.
            m_sFilename = null;
            bSuccess = true;
          }
        }
        else
        {
          await this.ShowAlert("Camera not supported", "Camera");
        }
      }
      catch (Exception e)
      {
        Logger.Trace("[AndroidCamera:Launch] ERROR = " + e.Message);
      }

      Logger.Trace($"[AndroidCamera:Launch] success={bSuccess}");

      return bSuccess;
    }

    /// <summary>
    /// Starts the system image-capture activity with its output pointed at a file in the upload
    /// folder, and returns true once the activity is started. The photo itself is handled later by
    /// OnActivityResult.
    /// </summary>
    public async Task<bool> LaunchORIGINAL(Activity oActivity, CloudFileName.CloudFileNameTypeEnum eCloudFileType = CloudFileName.CloudFileNameTypeEnum.Job)
    {
      bool bSuccess = false;
      Java.IO.File oFile = null;

      Logger.Trace("[AndroidCamera:Launch]");

      try
      {
        if (m_sFilename != null)
        {
          Logger.Trace("[AndroidCamera:Launch] WARNING - SIMULTANEOUS REQUESTS TO THE CAMERA ARE NOT SUPPORTED");
        }

        var oIntent = new Intent(Android.Provider.MediaStore.ActionImageCapture);

        var dropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
        // IsFileSet reads the state that CreateImageFile leaves on this instance, so both calls
        // must use this same object.
        var iLocalFileSystem = new AndroidLocalFileSystem();

        Logger.Trace("[AndroidCamera:Launch] LocalFileSystem model created");

        var sFileName = dropboxBackgroundModel.GenerateFileName(eCloudFileType);

        Logger.Trace("[AndroidCamera:Launch] sFileName=" + sFileName.ForceString());

        oFile = iLocalFileSystem.CreateImageFile(sFileName);

        Logger.Trace("[AndroidCamera:Launch] Java file populated");
        Logger.Trace("[AndroidCamera:Launch] oFile.AbsolutePath=" + oFile.AbsolutePath);

        if (iLocalFileSystem.IsFileSet())
        {
          Logger.Trace("[AndroidCamera:Launch] oFile=" + oFile);

          // Stays set until OnActivityResult clears it, which is what makes a later Launch log the
          // simultaneous-request warning.
          m_sFilename = sFileName;

          oIntent.PutExtra(Android.Provider.MediaStore.ExtraOutput, Android.Net.Uri.FromFile(oFile));

          oActivity.StartActivityForResult(oIntent, ANDROID_CAMERA_REQUEST_CODE);

          bSuccess = true;
        }
      }
      catch (Exception e)
      {
        Logger.Trace("[AndroidCamera:Launch] ERROR = " + e.Message);
      }

      return bSuccess;
    }

    #endregion

    /// <summary>
    /// Returns true whenever the request code is ANDROID_CAMERA_REQUEST_CODE, meaning the result
    /// was handled, even if the user cancelled. Other codes return false and leave the state
    /// untouched.
    /// </summary>
    public bool OnActivityResult(int iRequestCode, Result oResultCode, Intent data)
    {
      bool bSuccess = false;

      Logger.Trace("[AndroidCamera:OnActivityResult]");

      if (iRequestCode == ANDROID_CAMERA_REQUEST_CODE)
      {
        if (oResultCode == Result.Ok)
        {
          Logger.Trace("[AndroidCamera:OnActivityResult] Process Camera Results");

          var eMessage = new CloudStorageEventMessage { CloudStorageEvent = CloudStorageEvent.FileCreated };
          eMessage.PublishAsync();

          // Queues m_sFilename with the uploader before it is cleared below.
          bool bUpload = DropboxUpload();

          Logger.Trace("[AndroidCamera:OnActivityResult] bUpload=" + bUpload);
        }

        // Cleared on both success and cancellation, so the next capture can start without the
        // warning.
        m_sFilename = null;

        bSuccess = true;
      }

      Logger.Trace("[AndroidCamera:OnActivityResult] bSuccess=" + bSuccess);

      return bSuccess;
    }

    /// <summary>
    /// Nudges the uploader whenever the model resolves, then queues m_sFilename if one is set. It
    /// returns true only when a name was queued, so a null name still triggers the nudge but
    /// returns false.
    /// </summary>
    protected bool DropboxUpload()
    {
      bool bSuccess = false;

      Logger.Trace("[AndroidCamera:DropboxUpload]");

      var localFileSystem = TinyIoCContainer.Current.Resolve<ILocalFileSystem>();
      var uploadFolder = localFileSystem.UploadFolderName;
      var dropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();

      if (dropboxBackgroundModel != null)
      {
        dropboxBackgroundModel.TickleUploader();

        if (m_sFilename != null)
        {
          Logger.Trace("[AndroidCamera:DropboxUpload] m_sFilename=" + m_sFilename);

          dropboxBackgroundModel.AddImageToArray(m_sFilename);

          bSuccess = true;
        }
      }

      Logger.Trace("[AndroidCamera:DropboxUpload] bSuccess=" + bSuccess);

      return bSuccess;
    }


    public async Task<bool> IsTakePhotoSupported()
    {
      await CrossMedia.Current.Initialize();

      // Both the camera hardware and the plugin's photo capture must be available.
      bool isSupported = CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported;

      Logger.Trace($"[AndroidCamera:TakePhoto] supported={isSupported}");

      return isSupported;
    }


    /// <summary>
    /// Returns a FileInfo for the captured photo, or null for a blank name, a null directory, a
    /// cancelled capture or a capture error. Capture errors are shown to the user as alerts rather
    /// than thrown, but a failing move at the end propagates to the caller.
    /// </summary>
    public async Task<FileInfo> TakePhoto(string filename, DirectoryInfo targetDirectory)
    {
      FileInfo resultFileInfo = null;

      if (!string.IsNullOrWhiteSpace(filename) && targetDirectory != null)
      {
        Logger.Trace("[AndroidCamera:TakePhoto] filename=" + filename);
        Logger.Trace($"[AndroidCamera:TakePhoto] targetDirectory={targetDirectory}");

        // Initialize the plug in
        await CrossMedia.Current.Initialize();

        // Take the picture
        MediaFile mediaFile = null;

        try
        {
          mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
          {
            Directory = TEMP_DIRECTORY_NAME,
            Name = filename,
          });
        }
        catch (MediaPermissionException mpe)
        {
          Logger.Trace($"[AndroidCamera:TakePhoto] MediaPermissionException mpe={mpe}");

          string message = "permissions";

          // The message names what the user must grant on each platform; any other platform gets
          // the generic word.
          if (DeviceInfo.Platform == DevicePlatform.iOS)
          {
            message = "camera permissions";
          }
          else if (DeviceInfo.Platform == DevicePlatform.Android)
          {
            message = "camera and storage permissions";
          }

          await this.ShowAlert("Permission denied to access the camera.  Please grant " + message + " to the app in system settings.", "Permission Denied");
        }
        catch (Exception e)
        {
          Logger.Trace($"[AndroidCamera:TakePhoto] EXCEPTION e={e}");

          await this.ShowAlert("Camera not currently available. It may be in-use by another application.  Please try again.", "Camera Not Available");
        }

        // File exists?
        if (mediaFile != null && File.Exists(mediaFile.Path))
        {
          Logger.Trace("[AndroidCamera:TakePhoto] mediafile.Path=" + mediaFile.Path);

          resultFileInfo = new FileInfo(mediaFile.Path);

          Logger.Trace($"[AndroidCamera:TakePhoto] RAW result={resultFileInfo}");

          if (resultFileInfo.Exists)
          {
            Logger.Trace("[AndroidCamera:TakePhoto] result.DirectoryName =" + resultFileInfo.DirectoryName);
            Logger.Trace("[AndroidCamera:TakePhoto] directory.FullName=" + targetDirectory.FullName);

            // New folder?
            if (!string.IsNullOrEmpty(resultFileInfo.DirectoryName) &&
                !string.IsNullOrEmpty(targetDirectory.FullName) &&
                resultFileInfo.DirectoryName != targetDirectory.FullName
                )
            {
              Logger.Trace("[AndroidCamera:TakePhoto] Move file");

              // FileInfo.MoveTo updates this object to the new location, so the caller receives
              // the path inside the upload folder; for example, mediatemp/IMG.jpg becomes <upload
              // folder>/IMG.jpg. MoveTo throws if a file with that name already exists there.
              resultFileInfo.MoveTo(Path.Combine(targetDirectory.FullName, resultFileInfo.Name));
            }
          }
        }
        // No media
        else
        {
          Logger.Trace("[AndroidCamera:TakePhoto] No media from camera");
        }
      }
      else
      {
        Logger.Trace("[AndroidCamera:TakePhoto] Invalid input");
      }

      Logger.Trace($"[AndroidCamera:TakePhoto] FINAL result={resultFileInfo}");
      Logger.Trace($"[AndroidCamera:TakePhoto] FINAL result.Exists={resultFileInfo?.Exists ?? false}");

      return resultFileInfo;
    }

    /// <summary>
    /// Posts an OK-only dialog over the current activity on the main thread, and returns without
    /// waiting for the dialog to be shown or dismissed, so awaiting it does not pause the caller.
    /// </summary>
    private async Task ShowAlert(string message, string title)
    {
      MainThread.BeginInvokeOnMainThread(() =>
        new Android.App.AlertDialog.Builder(Platform.CurrentActivity)
          .SetTitle(title).SetMessage(message)
          .SetPositiveButton("OK", (senderAlert, args) =>
          {
            Logger.Trace("[AndroidCamera:ShowAlert] OK Pressed");
          })
        .Show());
    }
  }
}
