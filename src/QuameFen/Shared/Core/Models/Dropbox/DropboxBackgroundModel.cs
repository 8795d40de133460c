/*
 * Keeps Dropbox credentials, the selected job or violation IDs and the thumbnail URLs in step with
 * messenger events. It also offers image upload, file naming, cloud-save registration, and
 * renaming or deleting of local upload files. SubscribeToMessengerEvents wires up the handlers. A
 * login message runs RefreshConfiguration, which loads IDs and encrypted credentials from the
 * configuration store, then starts a Dropbox login and the background uploader; a logout message
 * stops the uploader. Job and violation selections overwrite the shared ID properties and reload
 * thumbnails through m_oThumbnailManager, and file-created or file-uploaded events refresh those
 * thumbnails. GenerateFileName, LoadThumbnailUrlsAsync and Login read the values
 * RefreshConfiguration stores, so they depend on it having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dropbox.Api;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.FileSystem;
using BririDex.Shared.Core.Messenger;
using BririDex.Shared.Core.UI.EventLimiter;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider;
using QuameFen.Shared.CloudStorage.Dropbox.StorageProvider.Credentials;
using QuameFen.Shared.Common.Extensions;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Encryption;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.FileSystem;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Dropbox.Thumbnails;
using QuameFen.Shared.Core.Models.Dropbox.Upload;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.LotManager.CloudSave;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Dropbox
{
    /// <summary>
    /// Extends RangerBackgroundModel and overrides its SubscribeToMessengerEvents. The message
    /// handlers below run on thread-pool threads and write the same ID and summary fields that
    /// public callers read.
    /// </summary>
    public class DropboxBackgroundModel : RangerBackgroundModel
    {
        #region Protected Properties

        /// <summary>
        /// The backing field keeps the stored ciphertext, and each read decrypts it again through
        /// Decrypt. A value that cannot be decrypted reads back as "". The setter stores what it is
        /// given unchanged, as RefreshConfiguration does with the configuration value.
        /// </summary>
        protected string UserSecret
        {
            get { return Decrypt(m_sUserSecret); }
            set
            {
                m_sUserSecret = value;
            }
        }

        /// <summary>
        /// Same pattern as UserSecret: the encrypted token is stored, and each read returns a fresh
        /// decryption, or "" if decryption throws.
        /// </summary>
        protected string UserToken
        {
            get { return Decrypt(m_sUserToken); }
            set
            {
                m_sUserToken = value;
            }
        }

        /// <summary>
        /// Same pattern as UserToken. All three credentials are passed together to
        /// DropboxCredentialsFactory.Create wherever a credentials object is built.
        /// </summary>
        protected string RefreshToken
        {
            get { return Decrypt(m_sRefreshToken); }
            set
            {
                m_sRefreshToken = value;
            }
        }

        /// <summary>
        /// Both IDs are numbers in the configuration store, saved here as strings by
        /// RefreshConfiguration (a CompanyID of 42 becomes "42"). They stay null until it has run.
        /// </summary>
        protected String CompanyID { get; set; }
        protected String SessionID { get; set; }
        #endregion

        #region Public Properties
        /// <summary>
        /// The selection handlers set these four IDs. A job selection empties ViolationID and
        /// OfflineID, and a violation selection empties StorageJobID and TowJobID, so one kind of
        /// selection is active at a time.
        /// </summary>
        public string StorageJobID { get; set; }
        public string TowJobID { get; set; }
        public string ViolationID { get; set; }
        public string OfflineID { get; set; }

        /// <summary>
        /// Builds a new array from the thumbnail manager's current URL strings on every read, so it
        /// reflects the latest load or refresh.
        /// </summary>
        public String[] Images => m_oThumbnailManager.ThumbnailUrlsToString().ToArray();

        public byte[] Image
        {
            get { return m_oImage; }
            set
            {
                m_oImage = value;
            }
        }

        /// <summary>
        /// Null until a call to Login succeeds. Each new Login resets it to null before trying, so
        /// IsLoggedIn reports false while a login is in progress.
        /// </summary>
        public DropboxStorageProvider DropBoxStorageProvider { get { return m_oDropboxProvider; } }

        /// <summary>
        /// Shares m_sFilePath with ReadFile, UploadImage, ParseDropNetInitializer and DeleteImage.
        /// Setting it selects the file those methods act on.
        /// </summary>
        public String FilePath
        {
            get { return m_sFilePath; }
            set
            {
                m_sFilePath = value;
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// These fields hold credentials in encrypted form as read from configuration. They start
        /// as "" until RefreshConfiguration stores values.
        /// </summary>
        private string m_sUserToken = "";
        private string m_sUserSecret = "";
        private string m_sRefreshToken = "";
        private DropboxStorageProvider m_oDropboxProvider;
        private byte[] m_oImage;
        private string m_sFilePath;
        /// <summary>
        /// A prefix added to thumbnail file names in AddImageToArray and passed to the thumbnail
        /// loader. The constructor sets it to "" when given null or an empty string.
        /// </summary>
        private string m_sScheme = "";

        /// <summary>
        /// AddImageToArray appends to this list. The URLs exposed by Images come from
        /// m_oThumbnailManager instead.
        /// </summary>
        protected List<string> m_oThumbnailFilenames = new List<string>();
        protected DropboxThumbnailManager m_oThumbnailManager = new DropboxThumbnailManager();

        /// <summary>
        /// Null whenever no uploader is running. StartUploader creates one only while this is null,
        /// and StopUploader sets it back to null.
        /// </summary>
        protected DropboxUploadManager m_oUploader;
        /// <summary>
        /// Set from each UploadComplete message and stays null until the first one arrives.
        /// </summary>
        protected CloudStorageEventMessage.UploadSummary m_oLastUploadSummary;

        /// <summary>
        /// ExecuteCloudSave writes the server's error description here, or "Communication Failure"
        /// when no usable response came back.
        /// </summary>
        protected String m_sErrorDescription = "";

        #endregion Private Properties

        #region Constructor
        /// <summary>
        /// Provides common functionality for capturing Images/Uploading images on Immoblize, PreBoot, Finalize views.
        /// Background Model subscribes to SessionEventMessage, JobEventMessage, CloudStorageEventMessage.
        /// </summary>
        public DropboxBackgroundModel(string sURISchemeForThumbnails)
        {
            Logger.Trace("[DropboxBackgroundModel:DropboxBackgroundModel]");

            // Null and empty are treated the same, so m_sScheme is never null after construction.
            if ((sURISchemeForThumbnails != null) && (sURISchemeForThumbnails.Length > 0))
            {
                m_sScheme = sURISchemeForThumbnails;
            }
            else
            {
                m_sScheme = "";
            }

            // Adds a CloudStorageLogger to the shared static logger list, one more entry for each
            // instance constructed.
            QuameFen.Shared.CloudStorage.Common.Diagnostics.Logger.Loggers.Add(new CloudStorageLogger());
        }

        /// <summary>
        /// Filters violation selections in SubscribeToMessengerEvents. The limiter is asked about
        /// this instance, and an event it judges too soon is dropped without being handled.
        /// </summary>
        private readonly EventLimiter oEventLimiter = new EventLimiter();

        #endregion Constructor

        #region Handling Messages and Thumbnails
        /// <summary>
        /// Reads the company ID as int and the session ID as long, stores both as strings, then
        /// copies the three credential values in their encrypted form. Returns false only when the
        /// container yields no configuration model. Exceptions from the store are not caught here
        /// and reach the caller.
        /// </summary>
        protected async Task<bool> RefreshConfiguration()
        {
            var bSuccess = false;

            var oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
            if (oConfigDB != null)
            {
                CompanyID = (
                    await oConfigDB
                        .Get<int>("CompanyID"))
                    .ToString();
                SessionID = (
                    await oConfigDB.Get<long>(
                        "SessionID"))
                    .ToString();
                UserToken = await oConfigDB.Get<string>("CloudStorageKey");
                UserSecret = await oConfigDB.Get<string>("CloudStorageSecret");
                RefreshToken = await oConfigDB.Get<string>("CloudStorageRefreshToken");
                bSuccess = true;
            }

            Logger.Trace("[DropboxBackgroundModel:RefreshConfiguration] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Builds a new RangerEncryption for each call. Any exception from the cipher is swallowed
        /// and "" is returned, so a failed decryption looks the same as an empty value to the
        /// property getters.
        /// </summary>
        protected string Decrypt(string sCipherText)
        {
            var sPlainText = "";
            try
            {
                var oCipher = new RangerEncryption();
                sPlainText = oCipher.DecryptFromString(sCipherText);
            }
            catch (Exception oException)
            {
            }

            return sPlainText;
        }

        /// <summary>
        /// Registers seven subscriptions, each with a filter predicate that picks one event kind.
        /// Returns true only if every Subscribe call completes. If one throws, the exception is
        /// logged, false is returned, and any subscriptions made before it remain registered.
        /// </summary>
        protected override bool SubscribeToMessengerEvents()
        {
            var bSuccess = false;

            Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger]");

            try
            {
                // SessionEventMessage
                BaseMessage.Subscribe<SessionEventMessage>(
                    oMessage =>
                    {
                        Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Session Login Received!");
                        // The handler is queued to the thread pool so the messenger is not held up
                        // by configuration reads and login. The Task it returns is not awaited.
                        ThreadPool.QueueUserWorkItem(o => { HandleMessengerSessionLogin(oMessage); });
                    },
                    message => (message.SessionEvent == SessionEvent.Login)
                );

                BaseMessage.Subscribe<SessionEventMessage>(
                    oMessage =>
                    {
                        Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Session Logout Received!");
                        // Logout handling is queued the same way as login.
                        ThreadPool.QueueUserWorkItem(o => { HandleMessengerSessionLogout(oMessage); });
                    },
                    message => (message.SessionEvent == SessionEvent.Logout)
                );

                // JobEventMessage
                BaseMessage.Subscribe<JobEventMessage>(
                    oMessage =>
                    {
                        Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Job Selected Received!");
                        // Queued like the session handlers. The handler overwrites the shared ID
                        // properties.
                        ThreadPool.QueueUserWorkItem(o => { HandleMessengerJobSelected(oMessage); });
                    },
                    message => (message.JobEvent == JobEvent.Selected)
                );

                // CloudStorageEventMessage
                BaseMessage.Subscribe<CloudStorageEventMessage>(
                    oMessage =>
                    {
                        Logger.Trace(
                            "[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.UploadComplete = Cloud Storage Event Received!");
                        Logger.Trace(
                            "[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.UploadComplete oMessage=" +
                            oMessage);

                        // Only stores the summary, which GetLastUploadSummary hands out later.
                        m_oLastUploadSummary = oMessage.Summary;
                    },
                    message => message.CloudStorageEvent == CloudStorageEvent.UploadComplete
                );

                BaseMessage.Subscribe<CloudStorageEventMessage>(
                    async oMessage =>
                    {
                        Logger.Trace(
                            "[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.FileCreated - Cloud Storage Event Received!");
                        Logger.Trace(
                            "[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.FileCreated oMessage=" +
                            oMessage);

                        // Refreshes the thumbnail URLs so Images includes the newly created file.
                        await RefreshThumbnailUrls();
                    },
                    message => message.CloudStorageEvent == CloudStorageEvent.FileCreated
                );

                BaseMessage.Subscribe<CloudStorageEventMessage>(
                    async oMessage =>
                    {
                        Logger.Trace(
                            "[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.FileUploaded - Cloud Storage Event Received!");
                        Logger.Trace(
                            "[DropboxBackgroundModel:SubscribeToMessenger] CloudStorageEvent.FileUploaded oMessage=" +
                            oMessage);

                        // Same refresh as for FileCreated, so Images picks up the uploaded file's
                        // URL.
                        await RefreshThumbnailUrls();
                    },
                    message => message.CloudStorageEvent == CloudStorageEvent.FileUploaded
                );

                BaseMessage.Subscribe<ViolationEventMessage>(
                        oMessage =>
                        {
                            Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Violation Selected Received!");

                            // Only selections that pass the limiter are queued. A repeated
                            // selection arriving soon after the last one is logged and dropped.
                            if (!oEventLimiter.IsEventTooSoon(this))
                            {
                                ThreadPool.QueueUserWorkItem(o => { HandleMessengerViolationSelected(oMessage); });
                            }
                            else
                            {
                                Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] Violation Selected Received! BUT TOO SOON!");
                            }
                        },
                    message => (message.ViolationEvent == ViolationEvent.Selected)
                );

                bSuccess = true;

            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] EXCEPTION E=" + oException.ToString());
            }

            Logger.Trace("[DropboxBackgroundModel:SubscribeToMessenger] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Configuration is loaded first so the credentials exist before the login reads them. The
        /// login is only queued, not awaited, so StartUploader runs right away, possibly before the
        /// Dropbox connection exists. A false result from RefreshConfiguration is logged and the
        /// steps still run.
        /// </summary>
        public async Task HandleMessengerSessionLogin(SessionEventMessage oMessage)
        {
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerSessionLogin]");

            var bRefresh = await RefreshConfiguration();
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerSessionLogin] bRefresh=" + bRefresh.ToString());

            try
            {
                Logger.Trace("[DropboxBackgroundModel:HandleMessengerSessionLogin] Login into DropBox");
                LoginAsynchronously();
            }
            catch (Exception oException)
            {
                Logger.Trace(
                    "[DropboxBackgroundModel:HandleMessengerSessionLogin] EXCEPTION E=" + oException.Message);
            }

            StartUploader();
        }

        public async Task HandleMessengerSessionLogout(SessionEventMessage oMessage)
        {
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerSessionLogout]");

            // Only the uploader is stopped. Credentials, the selected IDs and m_oDropboxProvider
            // stay as they were.
            StopUploader();
        }

        public async Task HandleMessengerJobSelected(JobEventMessage oMessage)
        {
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected]");

            // A job ID of zero or below becomes "". For example, StorageJobID 0 and TowJobID 57
            // give StorageJobID "" and TowJobID "57".
            if (oMessage.StorageJobID > 0)
            {
                StorageJobID = oMessage.StorageJobID.ToString();
            }
            else
            {
                StorageJobID = "";
            }

            if (oMessage.TowJobID > 0)
            {
                TowJobID = oMessage.TowJobID.ToString();
            }
            else
            {
                TowJobID = "";
            }

            ViolationID = "";
            OfflineID = "";

            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected] StorageJobID=" + StorageJobID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected] TowJobID=" + TowJobID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected] ViolationID=" + ViolationID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerJobSelected] OfflineID=" + OfflineID);

            // The tow ID comes first, and empty entries stay in the list.
            var oJobIDs = new List<String>() { TowJobID, StorageJobID };

            // Passes null for the violation and temporary ID lists. The Task is not awaited, so
            // the handler returns before the thumbnails have loaded.
            LoadThumbnailUrlsAsync(oJobIDs, null, null);
        }

        public async Task HandleMessengerViolationSelected(ViolationEventMessage oMessage)
        {
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected]");

            StorageJobID = "";
            TowJobID = "";
            // OfflineID is copied as given and may be null or empty. In that case the temporary ID
            // list sent below holds that null or empty entry.
            ViolationID = oMessage.ViolationID.ToString();
            OfflineID = oMessage.OfflineID;

            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected] StorageJobID=" + StorageJobID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected] TowJobID=" + TowJobID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected] ViolationID=" + ViolationID);
            Logger.Trace("[DropboxBackgroundModel:HandleMessengerViolationSelected] OfflineID=" + OfflineID);

            var oJobIDs = new List<String>() { TowJobID, StorageJobID };
            var oViolationIDs = new List<String>() { ViolationID };
            var oTemporaryIDs = new List<String>() { OfflineID };

            // Unlike the job handler, this awaits the thumbnail load. The job ID list holds two
            // empty strings here because of the resets above.
            await LoadThumbnailUrlsAsync(oJobIDs, oViolationIDs, oTemporaryIDs);
        }

        /// <summary>
        /// Builds a new initializer on every call with freshly decrypted credentials, the current
        /// company and session IDs, and the scheme. It awaits the load and then the manager's wait.
        /// The wait result is only logged, and the method returns true once both awaits finish.
        /// </summary>
        protected async Task<bool> LoadThumbnailUrlsAsync(List<string> oJobIDs, List<string> oViolationIDs,
            List<string> oTemporaryIDs)
        {
            var oDropNetInitializer = new DropNetInitializer();
            oDropNetInitializer.CompanyID = CompanyID;
            oDropNetInitializer.SessionID = SessionID;
            oDropNetInitializer.Scheme = m_sScheme;
            oDropNetInitializer.DropboxCredentials = DropboxCredentialsFactory.Create(UserToken, UserSecret, RefreshToken);

            await m_oThumbnailManager.LoadThumbnailUrls(oJobIDs, oViolationIDs, oTemporaryIDs, oDropNetInitializer);
            //  Wait for m_oThumbnailManager.LoadThumbnailUrls() to complete
            //  Wait for DropboxBackgroundModel.m_oThumbnailUrls to be populated
            Logger.Trace("[DropboxBackgroundModel:LoadThumbnailUrlsAsync] Waiting...");
            var bSuccess = await m_oThumbnailManager.WaitForThumbnailUrls();
            Logger.Trace("[DropboxBackgroundModel:LoadThumbnailUrlsAsync] ...Wait Complete bDone=" + bSuccess.ToString());

            return true;
        }
        #endregion Handling Messages and Thumbnails

        #region Support for Dropbox APIs
        /// <summary>
        /// Clears m_oDropboxProvider before trying, then connects with a new HttpClient and handler
        /// on each call. The provider is kept only when its Login returns true. An exception is
        /// logged and leaves the provider null, so the method returns false.
        /// </summary>
        public virtual async Task<bool> Login()
        {
            var success = false;
            Logger.Trace("[DropboxBackgroundModel:Login]");

            try
            {
                m_oDropboxProvider = null;

                var dropboxCredentials = DropboxCredentialsFactory.Create(UserToken, UserSecret, RefreshToken);

                var oDropboxClientConfig = new DropboxClientConfig();
                oDropboxClientConfig.HttpClient = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler());

                Logger.Trace(
                    $"[DropboxBackgroundModel:Login] Create DropboxStorageProvider");
                var dropboxProvider = new DropboxStorageProvider(dropboxCredentials, oDropboxClientConfig);

                success = await dropboxProvider.Login();

                if (success)
                {
                    m_oDropboxProvider = dropboxProvider;

                    Logger.Trace(
                        $"[DropboxBackgroundModel:Login] CONNECTED TO DROPBOX !!!!!");
                }
            }
            catch (Exception e)
            {
                Logger.Trace($"[DropboxBackgroundModel:Login] EXCEPTION E={e}");
            }


            Logger.Trace($"[DropboxBackgroundModel:Login] success={success}");
            return success;
        }

        /// <summary>
        /// Returns as soon as Login is queued to the thread pool. bSuccess reflects only the
        /// queuing, and Login reports its own outcome through m_oDropboxProvider and its log.
        /// </summary>
        public virtual void LoginAsynchronously()
        {
            bool bSuccess = false;
            try
            {
                ThreadPool.QueueUserWorkItem(o => { Login(); });
                bSuccess = true;

                Logger.Trace(
                    "[DropboxBackgroundModel:LoginAsynchronously] bSuccess=" + bSuccess.ToString());
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxBackgroundModel:LoginAsynchronously] Error Message=" + oException.Message);
                bSuccess = false;
            }
        }

        /// <summary>
        /// Check if there is an active session on Dropbox (i.e. User is Logged in)
        /// </summary>
        /// <returns></returns>
        public bool IsLoggedIn()
        {
            // Returns true only while a provider from a successful Login is held, which is from
            // that success until the next Login starts.
            var bSuccess = false;

            if (m_oDropboxProvider != null)
            {
                Logger.Trace("[DropboxBackgroundModel:IsLoggedIn] bSuccess=" + bSuccess.ToString());
                bSuccess = true;
            }

            return bSuccess;
        }
        #endregion Support for Dropbox APIs

        #region Upload Support Functions
        /// <summary>
        /// The uploader watches the same upload folder that GetFilesWithTemporaryId searches.
        /// Returns false when an uploader already exists, so repeated logins without a logout do
        /// not start a second one.
        /// </summary>
        protected bool StartUploader()
        {
            var bSuccess = false;

            Logger.Trace($"[DropboxBackgroundModel:StartUploader] Start the DropboxUploader");

            var sFolder = TinyIoCContainer.Current.Resolve<ILocalFileSystem>().UploadFolderName;
            Logger.Trace($"[DropboxBackgroundModel:StartUploader] sFolder{sFolder.ForceString()}");

            if (m_oUploader == null)
            {
                m_oUploader = new DropboxUploadManager(sFolder);
                bSuccess = m_oUploader.Start(true);
            }
            else
            {
                Logger.Trace($"[DropboxBackgroundModel:StartUploader] ALREADY STARTED!");
            }

            Logger.Trace("[DropboxBackgroundModel:StartUploader] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Returns the result of PleaseStop. The reference is dropped in either case, so the next
        /// StartUploader builds a new manager.
        /// </summary>
        protected bool StopUploader()
        {
            var bSuccess = false;

            Logger.Trace($"[DropboxBackgroundModel:StopUploader] Stop the DropboxUploader");
            if (m_oUploader != null)
            {
                bSuccess = m_oUploader.PleaseStop();
                m_oUploader = null;
            }

            Logger.Trace("[DropboxBackgroundModel:StopUploader] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Returns false when no uploader is running, and then does nothing.
        /// </summary>
        public bool TickleUploader()
        {
            var bSuccess = false;

            Logger.Trace($"[DropboxBackgroundModel:TickleUploader]");
            if (m_oUploader != null)
            {
                m_oUploader.Tickle();
                bSuccess = true;
            }

            Logger.Trace("[DropboxBackgroundModel:TickleUploader] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        public CloudStorageEventMessage.UploadSummary GetLastUploadSummary()
        {
            Logger.Trace($"[DropboxBackgroundModel:GetLastUploadSummary]");

            // It is possible for null to be returned!!!
            return m_oLastUploadSummary;
        }

        public async Task<bool> WaitForThumbnailUrls()
        {
            Logger.Trace($"[DropboxBackgroundModel:WaitForThumbnailUrls]");
            // Delegates to the thumbnail manager so callers can wait for URLs loaded by a
            // selection handler.
            return await m_oThumbnailManager.WaitForThumbnailUrls();
        }

        public async Task<bool> RefreshThumbnailUrls()
        {
            Logger.Trace($"[DropboxBackgroundModel:RefreshThumbnailUrls]");
            // Also called by the FileCreated and FileUploaded handlers.
            return await m_oThumbnailManager.RefreshThumbnailUrls();
        }
        #endregion Upload Support Functions

        #region Image Upload Functions
        /// <summary>
        /// Opens m_sFilePath and reads it into a buffer sized to the file length with a single Read
        /// call. If opening fails the result is null. If an exception happens after the buffer is
        /// allocated, that buffer is still returned. The stream is closed in every case.
        /// </summary>
        protected byte[] ReadFile(string sFilename)
        {
            FileStream fileStream = null;
            byte[] result = null;

            try
            {
                fileStream = new FileStream(m_sFilePath, FileMode.Open, FileAccess.Read);
                result = new byte[fileStream.Length];
                fileStream.Read(result, 0, Convert.ToInt32(fileStream.Length));
            }
            catch (Exception e)
            {
                Logger.Trace("[DropboxBackgroundModel:ReadFile] EXCEPTION E= " + e.ToString());
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
            }

            Logger.Trace("[DropboxBackgroundModel:ReadFile]");
            return result;
        }

        /// <summary>
        /// Awaits a fresh Login on every call before uploading. The upload parameters come from
        /// ParseDropNetInitializer, which takes them from the fields in the file's name. Returns
        /// false if the login fails, m_sFilePath is null or ReadFile yields null; exceptions are
        /// logged and also give false.
        /// </summary>
        public virtual async Task<bool> UploadImage()
        {
            var bSuccess = false;
            try
            {
                if (await Login())
                {
                    if (m_sFilePath != null)
                    {
                        Logger.Trace("[DropboxBackgroundModel:UploadImage] m_sFilePath=" + m_sFilePath);
                        var imageByteArray = ReadFile(m_sFilePath);
                        if (imageByteArray != null)
                        {
                            var oLoader = new DropNetLoader(ParseDropNetInitializer());
                            bSuccess = await oLoader.UploadImageToDropbox(imageByteArray);
                        }
                    }
                    else
                    {
                        Logger.Trace("[DropboxBackgroundModel:UploadImage] Invalid filename");
                    }
                }
                else
                {
                    Logger.Trace("[DropboxBackgroundModel:UploadImage] Login failed");
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxBackgroundModel:UploadImage] ERROR=" + oException.Message);
            }

            Logger.Trace("[DropboxBackgroundModel:UploadImage] Success=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// File.Delete does not throw for a file that is already gone, so that case still returns
        /// true. A null or invalid path throws and gives false.
        /// </summary>
        public virtual bool DeleteImage()
        {
            var bSuccess = false;
            try
            {
                File.Delete(FilePath);
                Logger.Trace("[DropboxBackgroundModel:DeleteImage] PhotoFilePath = " + FilePath);
                bSuccess = true;
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxBackgroundModel:DeleteImage] ERROR=" + oException.Message);
            }

            Logger.Trace("[DropboxBackgroundModel:DeleteImage] Success=" + bSuccess.ToString());
            return bSuccess;
        }

        public virtual bool AddImageToArray(string sFileName)
        {
            var bSuccess = false;

            Logger.Trace("[DropboxBackgroundModel:AddImageToArray]");
            Logger.Trace("[DropboxBackgroundModel:AddImageToArray] BEFORE");

            if (m_oThumbnailFilenames != null)
            {
                foreach (var oFilename in m_oThumbnailFilenames)
                {
                    Logger.Trace("[DropboxBackgroundModel:AddImageToArray] BEFORE sFilename=" + oFilename);
                }
            }

            try
            {
                var oCloudFileName = new CloudFileName(sFileName);
                var sRemotePath = oCloudFileName.getRemotePath();
                if (sRemotePath.StartsWith("/")) // Leading slash needs to be trimmed
                {
                    sRemotePath = sRemotePath.Substring(1);
                }

                var oFilenameBuilder = new StringBuilder();
                oFilenameBuilder.Append(m_sScheme).Append(sRemotePath).Append(oCloudFileName.getFilename());
                // Replace removes every occurrence of "?dl=1", wherever it appears in the built
                // string.
                m_oThumbnailFilenames.Add(oFilenameBuilder.ToString().Replace("?dl=1", ""));

                bSuccess = true;
                Logger.Trace("[DropboxBackgroundModel:AddImageToArray] Success=" + bSuccess.ToString());
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxBackgroundModel:AddImageToArray] Error=" + oException.Message);
            }

            Logger.Trace("[DropboxBackgroundModel:AddImageToArray] AFTER");

            if (m_oThumbnailFilenames != null)
            {
                foreach (var oFilename in m_oThumbnailFilenames)
                {
                    Logger.Trace("[DropboxBackgroundModel:AddImageToArray] AFTER sFilename=" + oFilename);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Company, job, session, violation, type and date come from the fields of m_sFilePath's
        /// name, not from the current selection. Only the credentials come from the stored values.
        /// If parsing throws, the initializer is returned with only the fields set before the
        /// failure.
        /// </summary>
        protected virtual DropNetInitializer ParseDropNetInitializer()
        {
            var oDropNetInitializer = new DropNetInitializer();

            try
            {
                var oCloudFileName = new CloudFileName(m_sFilePath);

                oDropNetInitializer.DropboxCredentials = DropboxCredentialsFactory.Create(UserToken, UserSecret, RefreshToken);
                oDropNetInitializer.CompanyID = oCloudFileName.CompanyId;
                oDropNetInitializer.JobID = oCloudFileName.JobId;
                oDropNetInitializer.SessionID = oCloudFileName.SessionId;
                oDropNetInitializer.FileType = oCloudFileName.FileType;
                oDropNetInitializer.ViolationID = oCloudFileName.ViolationId;
                oDropNetInitializer.Date = oCloudFileName.getDate();

                Logger.Trace("[DropboxBackgroundModel:ParseDropNetInitializer] FileType: " +
                             oDropNetInitializer.FileType);
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxBackgroundModel:LoadDropNetInitializer] ERROR=" + oException.Message);
            }

            Logger.Trace("[DropboxBackgroundModel:LoadDropNetInitializer] DropNetInitializer Created");

            return oDropNetInitializer;
        }

        /// <summary>
        /// The Storage and VEHICLE types carry the job ID. Violation and Document types carry the offline
        /// ID when one is set, otherwise the violation ID, but never both. All other types carry
        /// neither. Returns "" on any failure.
        /// </summary>
        public string GenerateFileName(CloudFileName.CloudFileNameTypeEnum eFileType)
        {
            var sFileName = string.Empty;

            Logger.Trace("[DropboxBackgroundModel:GenerateFileName] eFileType=" + eFileType.ToString());

            try
            {
                var oDropNetInitializer = new DropNetInitializer();
                Logger.Trace("[DropboxBackgroundModel:GenerateFileName] DropNetInitializer instantiated");

                // CompanyID and SessionID are null until RefreshConfiguration has run, and they
                // are passed through as they are.
                oDropNetInitializer.CompanyID = CompanyID;
                oDropNetInitializer.SessionID = SessionID;
                oDropNetInitializer.FileType = eFileType;

                // TowJobID is not used here. For example, a Storage name after selecting storage
                // job "57" gets JobID "57".
                if (eFileType == CloudFileName.CloudFileNameTypeEnum.Storage || eFileType == CloudFileName.CloudFileNameTypeEnum.VEHICLE)
                {
                    oDropNetInitializer.JobID = StorageJobID;
                }
                else
                {
                    oDropNetInitializer.JobID = "";
                }

                if (eFileType == CloudFileName.CloudFileNameTypeEnum.Violation ||
                    eFileType == CloudFileName.CloudFileNameTypeEnum.Document)
                {
                    // For example, after a violation selection with ViolationID "12" and OfflineID
                    // null, the name carries ViolationID "12" and TemporaryID "".
                    if ((OfflineID != null) && (OfflineID.Length > 0))
                    {
                        oDropNetInitializer.ViolationID = "";
                        oDropNetInitializer.TemporaryID = OfflineID;
                    }
                    else
                    {
                        oDropNetInitializer.ViolationID = ViolationID;
                        oDropNetInitializer.TemporaryID = "";
                    }
                }
                else
                {
                    oDropNetInitializer.ViolationID = "";
                    oDropNetInitializer.TemporaryID = "";
                }

                // Local time, not UTC, is the date recorded in the name.
                oDropNetInitializer.Date = DateTime.Now;

                var oLoader = new DropNetLoader(oDropNetInitializer);
                // DropNetLoader produces the name itself, and this method returns only its
                // FileName.
                var oFileName = oLoader.GenerateFileName();

                sFileName = oFileName.FileName;
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxBackgroundModel:GenerateFileName] EXCEPTION E=" + oException.Message);
            }

            Logger.Trace("[DropboxBackgroundModel:GenerateFileName] sFileName=" + sFileName.ForceString());

            return sFileName;
        }

        /// <summary>
        /// Parses the name to pick a route. Violation and Document names go to ExecuteSaveDocument
        /// with the parsed name, and every other type goes to ExecuteCloudSave with the raw name
        /// string as its path.
        /// </summary>
        public async virtual Task<bool> Execute(string sSource, string sFileName, string sDescription, string sLabel)
        {
            bool bSuccess = false;

            Logger.Trace("[DropboxBackgroundModel:Execute] sSource=" + sSource.ForceString());
            Logger.Trace("[DropboxBackgroundModel:Execute] sFileName=" + sFileName.ForceString());
            Logger.Trace("[DropboxBackgroundModel:Execute] sDescription=" + sDescription.ForceString());
            Logger.Trace("[DropboxBackgroundModel:Execute] sLabel=" + sLabel.ForceString());

            var oCloudFileName = new CloudFileName(sFileName);
            Logger.Trace("[DropboxBackgroundModel:Execute] oCloudFileName=" + oCloudFileName.ToString());
            Logger.Trace("[DropboxBackgroundModel:Execute] oCloudFileName.getFiletype()=" +
                         oCloudFileName.getFiletype());

            if (oCloudFileName.getFiletype().Equals(CloudFileName.CloudFileNameTypeEnum.Violation) || oCloudFileName.getFiletype().Equals(CloudFileName.CloudFileNameTypeEnum.Document))
            {
                bSuccess = await ExecuteSaveDocument(sSource, oCloudFileName, sDescription, sLabel);
            }
            else
            {
                bSuccess = await ExecuteCloudSave(sSource, sFileName, sDescription, sLabel);
            }

            return bSuccess;
        }

        /// <summary>
        /// Session and job IDs are read from the configuration store under "SessionID" and
        /// "StorageJobID", not from the StorageJobID property. Returns true only when a response
        /// arrives with a payload whose ErrorInfo reports success.
        /// </summary>
        public async virtual Task<bool> ExecuteCloudSave(string sSource, string sPath, string sDescription,
            string sLabel)
        {
            var bSuccess = false;

            try
            {
                Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave]");
                var oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                var lSessionID = await oConfigDB.Get<long>("SessionID");
                var lJobID = await oConfigDB.Get<long>("StorageJobID");
                Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] lSessionID=" + lSessionID);
                Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] lJobID=" + lJobID);

                var oRequestPayload = new CloudSaveRequestPayload();
                oRequestPayload.SessionID = lSessionID;
                oRequestPayload.JobID = lJobID;
                oRequestPayload.Source = sSource;
                oRequestPayload.Path = sPath;
                oRequestPayload.Description = sDescription;
                oRequestPayload.Label = sLabel;

                var oRequest = new CloudSaveRequest();
                oRequest.Payload = oRequestPayload;

                var oService = new CloudSaveService(oRequest);
                var oResult = await oService.ExecuteAsync<CloudSaveResponse>();

                // A null result, payload or ErrorInfo all count as a communication failure. When
                // an exception is thrown instead, m_sErrorDescription keeps its previous value.
                if ((oResult != null) && (oResult.Payload != null) && (oResult.Payload.ErrorInfo != null))
                {
                    var oResponsePayload = oResult.Payload;
                    // The description is stored whether or not the call succeeded.
                    m_sErrorDescription = oResponsePayload.ErrorInfo.Description;

                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] Successful");
                        Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] oResponsePayload=" + oResponsePayload);
                        bSuccess = true;
                    }
                }
                else
                {
                    m_sErrorDescription = "Communication Failure";
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] EXCEPTION E=" + oException.ToString());
            }

            Logger.Trace("[DropboxBackgroundModel:ExecuteCloudSave] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        public async virtual Task<bool> ExecuteSaveDocument(string sSource, CloudFileName oCloudFileName,
            string sDescription, string sLabel)
        {
            var bSuccess = false;

            try
            {
                Logger.Trace("[DropboxBackgroundModel:ExecuteSaveDocument]");

                // The stored path is the name's remote path followed by its file name, with no
                // separator added.
                var sPath = oCloudFileName.getRemotePath() + oCloudFileName.getFilename();
                long lJobID = 0;
                // A value that does not parse leaves the ID at 0. The job ID is taken from the
                // file name's job ID field.
                long.TryParse(oCloudFileName.JobId, out lJobID);
                long lViolationID = 0;
                // A violation ID of "12" gives 12. An empty or non-numeric field gives 0, as with
                // the job ID.
                long.TryParse(oCloudFileName.getViolationId(), out lViolationID);

                var oViolationModel = new ViolationModel();
                // The result of SaveDocumentReference is returned directly. Exceptions are logged
                // and give false.
                bSuccess = await oViolationModel.SaveDocumentReference(sSource, sPath, lViolationID, lJobID, sDescription, sLabel);
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxBackgroundModel:ExecuteSaveDocument] EXCEPTION E=" + oException.ToString());
            }

            Logger.Trace("[DropboxBackgroundModel:ExecuteSaveDocument] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Returns how many files were deleted, not how many matched. For example, three matches
        /// with one failed delete returns 2. Each failure is logged and the loop continues. A null
        /// or blank ID gives no list and returns 0.
        /// </summary>
        public int DeleteFilesForOfflineViolation(string offlineId) 
        {
            var iMatchingCount = 0;
            var iDeletedCount = 0;

            Logger.Trace("[DropboxBackgroundModel:DeleteFilesForOfflineViolation] offlineId=" + offlineId);
            var oFilesWithNoViolationID = GetFilesWithTemporaryId(offlineId);
            iMatchingCount = oFilesWithNoViolationID?.Count ?? 0;

            foreach (var oFile in oFilesWithNoViolationID.OrEmptyIfNull())
            {
                try
                {
                    oFile.Delete();
                    Logger.Trace($"[DropboxBackgroundModel:DeleteFilesForOfflineViolation] Delete complete");
                    iDeletedCount++;
                }
                catch (Exception oException)
                {
                    Logger.Trace("[DropboxBackgroundModel:DeleteFilesForOfflineViolation] EXCEPTION E2=" + oException.ToString());
                }
            }

            Logger.Trace($"[DropboxBackgroundModel:DeleteFilesForOfflineViolation] iMatchingCount={iMatchingCount}, iDeletedCount={iDeletedCount}");

            return iDeletedCount;
        }

        /// <summary>
        /// Builds a new name from each matching file's fields, with lViolationID as the violation
        /// ID and "" as the final argument. Returns the count from RenameFilesWithTemporaryID.
        /// </summary>
        public int RenameFilesForOfflineViolation(string sOfflineID, long lViolationID)
        {
            Logger.Trace("[DropboxBackgroundModel:RenameFilesForOfflineViolation]");

            return RenameFilesWithTemporaryID(sOfflineID, oCurrentFileName =>
            {
                Logger.Trace(
                    "[DropboxBackgroundModel:RenameFilesForOfflineViolation:Renamer] lViolationID=" +
                    lViolationID.ToString());
                return new CloudFileName(oCurrentFileName.FileType, oCurrentFileName.CompanyId,
                    oCurrentFileName.SessionId, oCurrentFileName.MasterJobId, oCurrentFileName.JobId,
                    oCurrentFileName.CreateDate, oCurrentFileName.Sequence, oCurrentFileName.Abbreviation,
                    lViolationID.ToString(), "");
            }
                );
        }

        /// <summary>
        /// Finds the upload files for the offline ID and asks fFileRenamer for each new name. Files
        /// are renamed one at a time, and only successful renames are counted. With a null renamer,
        /// or a renamer that returns null, every file is skipped and logged, and 0 is returned.
        /// </summary>
        public int RenameFilesWithTemporaryID(string sOfflineID, Func<CloudFileName, CloudFileName> fFileRenamer)
        {
            var iMatchingCount = 0;
            var iRenamedCount = 0;

            Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID]");
            var oFilesWithNoViolationID = GetFilesWithTemporaryId(sOfflineID);
            iMatchingCount = oFilesWithNoViolationID?.Count ?? 0;

            foreach (var oFile in oFilesWithNoViolationID.OrEmptyIfNull())
            {
                Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] oFile.FullName=" + 
                             oFile.FullName);
                Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] oFile.Name=" + 
                             oFile.Name);
                // The name is rebuilt from the file name alone, without its folder, and given to
                // the renamer.
                var oFileName = new CloudFileName(oFile.Name);

                CloudFileName oNewFileName = null;

                if (fFileRenamer != null)
                {
                    Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] Invoke rename function");
                    oNewFileName = fFileRenamer(oFileName);
                }

                if (oNewFileName != null)
                {
                    var sNewFileName = oNewFileName.getFilename();
                    Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] sNewFileName=" + sNewFileName);
                    try
                    {
                        // Each rename is in its own try, so one failure does not stop the other
                        // files.
                        oFile.Rename(sNewFileName);
                        Logger.Trace($"[DropboxBackgroundModel:RenameFilesWithTemporaryID] Rename complete");
                        iRenamedCount++;
                    }
                    catch (Exception oException)
                    {
                        Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] EXCEPTION E2=" + oException.ToString());
                    }
                }
                else
                {
                    Logger.Trace("[DropboxBackgroundModel:RenameFilesWithTemporaryID] ERROR - New file name is invalid");
                }
            }

            Logger.Trace($"[DropboxBackgroundModel:RenameFilesWithTemporaryID] iMatchingCount={iMatchingCount}, iRenamedCount={iRenamedCount}");

            return iRenamedCount;
        }

        /// <summary>
        /// Returns null for a null or whitespace ID, without touching the file system. Callers
        /// count null as zero matches through ?.Count and OrEmptyIfNull. The search uses the same
        /// upload folder the uploader watches.
        /// </summary>
        private List<FileInfo> GetFilesWithTemporaryId(string offlineId)
        {
	        List<FileInfo> oFilesWithTemporaryId = null;

            Logger.Trace("[DropboxBackgroundModel:GetFilesWithTemporaryId] offlineId=" + offlineId);

            if (!string.IsNullOrWhiteSpace(offlineId))
            {
                var sFolder = TinyIoCContainer.Current.Resolve<ILocalFileSystem>().UploadFolderName;

                // The temporary ID is the last field of a name, so "*_T" + ID + ".*" matches that
                // ID alone: ID "12" does not match a file carrying "_T123".
                var sMatchExpression = "*_T" + offlineId + ".*";
                Logger.Trace("[DropboxBackgroundModel:GetFilesWithTemporaryId] sMatchExpression=" +
                             sMatchExpression);
                var oFileSystemManager = new FileSystemManager();
                oFilesWithTemporaryId = oFileSystemManager.GetFolderFileList(sFolder, sMatchExpression, null);
            }

            Logger.Trace("[DropboxBackgroundModel:GetFilesWithTemporaryId] files=" + oFilesWithTemporaryId.ToDebugJson());

            return oFilesWithTemporaryId;
        }
        #endregion
    }
}
