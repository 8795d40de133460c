/*
 * Keeps the device's host session in configuration keys and moves it through login and logout.
 * ExecuteLogin sends the credentials through ExecuteLoginService, whose success callback writes
 * the session with StoreSession. Only after that does it refill the make/model table with
 * ExecuteListVehicleMakesAndModels, using the new session id, then publish SessionEvent.Login and
 * add an app event. ExecuteLogout sends the stored session id to the host and, in its success
 * callback, runs ClearSession and publishes SessionEvent.Logout; HostLogout does the same two
 * steps without calling the host. CheckLogin only reads SESSION_ID, so it reflects whichever of
 * these ran last.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Database.VehicleMakesModels;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels;
using QuameFen.Shared.Core.WebServices.LotManager.Login;
using QuameFen.Shared.Core.WebServices.LotManager.Logout;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Session
{
    /// <summary>
    /// The host session of the device: log in, log out and whether a session is open. The session
    /// lives in the configuration (SessionID and the keys beside it); SessionID 0 means none.
    /// </summary>
    public class SessionModel : RangerModel
    {
        /// <summary>
        /// The class keeps no fields of its own; each method reads or writes configuration directly
        /// through the RangerModel helpers.
        /// </summary>
        public SessionModel()
            : base()
        {
            Logger.Trace("[SessionModel:SessionModel]");
        }

        #region UI Handlers

        /// <summary>
        /// Only traces; opening or closing a screen changes no session state.
        /// </summary>
        public void UIOpenScreenHandler()
        {
            Logger.Trace("[SessionModel:UIOpenScreenHandler]");
        }

        public void UICloseScreenHandler()
        {
            Logger.Trace("[SessionModel:UICloseScreenHandler]");
        }

        #endregion

        #region Session State

        /// <summary>
        /// True when a session id is stored, i.e. the user logged in and has not logged out.
        /// </summary>
        public async Task<bool> CheckLogin()
        {
            // Starts false, so a failed read below leaves the answer as "not logged in".
            bool bLoggedIn = false;

            try
            {
                // Read through the RangerModel helper; a throw here goes to the catch below and is
                // only traced.
                long lSessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                Logger.Trace("[SessionModel:CheckLogin] lSessionID=" + lSessionID.ToString());

                // Strictly greater than zero: 0 is what ClearSession writes, and a negative id
                // also counts as no session. For example, 0 gives false and 12 gives true.
                bLoggedIn = (lSessionID > 0);
            }
            catch (Exception E)
            {
                Logger.Trace("[SessionModel:CheckLogin] EXCEPTION E=" + E.ToString());
            }
            Logger.Trace("[SessionModel:CheckLogin] bLoggedIn=" + bLoggedIn.ToString());

            return bLoggedIn;
        }

        /// <summary>
        /// Stores what the host answered to a login: session, company, user and the company's lots
        /// (LotList, a JSON list of {ID, Description}).
        /// </summary>
        protected async Task StoreSession(LoginResponsePayload oResponsePayload, string sUserName)
        {
            Logger.Trace("[SessionModel:StoreSession] SessionID=" + oResponsePayload.SessionID.ToString());

            // SESSION_ID is written first, and each write is awaited in turn; if one throws, the
            // keys before it stay written and the exception leaves StoreSession.
            await SetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID, oResponsePayload.SessionID);
            await SetConfigurationValue<int>(ConfigurationDataModel.COMPANY_ID, oResponsePayload.CompanyID);
            // A null company name or lot list from the host is stored as an empty string or empty
            // list, so readers of these keys never get null from this method.
            await SetConfigurationValue<string>(ConfigurationDataModel.COMPANY_NAME, oResponsePayload.CompanyName ?? "");
            // The user name is the one typed at login, not a value from the host's reply.
            await SetConfigurationValue<string>(ConfigurationDataModel.USER_NAME, sUserName);
            // Local device time, not a host time.
            await SetConfigurationValue<DateTime>(ConfigurationDataModel.SESSION_CREATED_DATETIME, DateTime.Now);
            await SetConfigurationValue<SessionCredentialsType>(ConfigurationDataModel.SESSION_CREDENTIALS_TYPE, SessionCredentialsType.User);
            await SetConfigurationValue<List<LotDataObject>>(ConfigurationDataModel.LOT_LIST, oResponsePayload.Lots ?? new List<LotDataObject>());
        }

        /// <summary>
        /// Clears the keys StoreSession fills, so CheckLogin answers false.
        /// </summary>
        protected async Task ClearSession()
        {
            Logger.Trace("[SessionModel:ClearSession]");

            // Writes 0 first, the value CheckLogin treats as no session; the other keys go back to
            // empty strings, an empty list, MinValue and Unknown.
            await SetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID, 0);
            await SetConfigurationValue<int>(ConfigurationDataModel.COMPANY_ID, 0);
            await SetConfigurationValue<string>(ConfigurationDataModel.COMPANY_NAME, "");
            await SetConfigurationValue<string>(ConfigurationDataModel.USER_NAME, "");
            await SetConfigurationValue<DateTime>(ConfigurationDataModel.SESSION_CREATED_DATETIME, DateTime.MinValue);
            await SetConfigurationValue<SessionCredentialsType>(ConfigurationDataModel.SESSION_CREDENTIALS_TYPE, SessionCredentialsType.Unknown);
            await SetConfigurationValue<List<LotDataObject>>(ConfigurationDataModel.LOT_LIST, new List<LotDataObject>());
        }

        protected void PublishSessionEvent(SessionEvent eSessionEvent)
        {
            Logger.Trace("[SessionModel:PublishSessionEvent] eSessionEvent=" + eSessionEvent.ToString());

            // Login and logout notices both go out here as a SessionEventMessage, so listeners
            // learn of them without holding a reference to this model.
            SessionEventMessage oMessage = new SessionEventMessage();
            oMessage.SessionEvent = eSessionEvent;
            oMessage.Publish();
        }

        #endregion

        #region Login

        /// <summary>
        /// Logs in at the host with a user name and password. On success the session is stored,
        /// the vehicle make/model table is refilled and SessionEvent.Login is published; otherwise
        /// ErrorCode/ErrorMessage tell why (e.g. the host's "Invalid user name or password").
        /// </summary>
        public async Task<ExecuteResult> ExecuteLogin(string sUserName, string sPassword, SessionClientType eClientType)
        {
            // Only the user name (or NULL) and the client type are traced, not the password.
            Logger.Trace("[SessionModel:ExecuteLogin] sUserName=" + (sUserName ?? "NULL") + " eClientType=" + eClientType.ToString());

            LoginRequestPayload oRequestPayload = new LoginRequestPayload();
            oRequestPayload.UserName = sUserName;
            oRequestPayload.Password = sPassword;
            oRequestPayload.ClientType = eClientType;

            // The user name is passed separately because StoreSession saves it alongside the
            // host's reply.
            ExecuteResult<LoginResponsePayload> oLoginResult = await ExecuteLoginService(oRequestPayload, sUserName);

            if (oLoginResult.Success)
            {
                // Uses the SessionID of the login reply directly rather than reading it back from
                // configuration. Its result is only traced, so a failed refresh neither stops the
                // Login event nor changes what ExecuteLogin returns.
                ExecuteResult<ListVehicleMakesAndModelsResponsePayload> oMakesResult = await ExecuteListVehicleMakesAndModels(oLoginResult.Result.SessionID);
                Logger.Trace("[SessionModel:ExecuteLogin] oMakesResult.Success=" + oMakesResult.Success.ToString());

                // Published after the make/model refresh has finished, so listeners reacting to
                // Login see the new table whenever that refresh succeeded.
                PublishSessionEvent(SessionEvent.Login);
                // The app event records the user name and session id; the password is not part of
                // it.
                await new AppEventModel().Add("Login", "User " + sUserName + " logged in, session " + oLoginResult.Result.SessionID.ToString(), AppEventCategoryType.Session, AppEventPriorityType.Informative);
            }

            // The caller needs only the outcome, so that is copied into a plain ExecuteResult
            ExecuteResult oExecuteResult = new ExecuteResult();
            oExecuteResult.Success = oLoginResult.Success;
            oExecuteResult.Executed = oLoginResult.Executed;
            oExecuteResult.ErrorCode = oLoginResult.ErrorCode;
            oExecuteResult.ErrorMessage = oLoginResult.ErrorMessage;
            oExecuteResult.TransactionMetaData = oLoginResult.TransactionMetaData;

            Logger.Trace("[SessionModel:ExecuteLogin] oExecuteResult=" + oExecuteResult.ToString());

            return oExecuteResult;
        }

        protected async Task<ExecuteResult<LoginResponsePayload>> ExecuteLoginService(LoginRequestPayload oRequestPayload, string sUserName)
        {
            // Created before the call and handed to the invoker, so the catch below has an object
            // to mark as failed even if the invoker throws before returning.
            ExecuteResult<LoginResponsePayload> oResult = new ExecuteResult<LoginResponsePayload>();

            try
            {
                Logger.Trace("[SessionModel:ExecuteLoginService]");

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<LoginRequest, LoginRequestPayload,
                    LoginResponse, LoginResponsePayload, LoginService, LoginResponsePayload>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[SessionModel:ExecuteLoginService:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));

                        // The session is stored before Success is set; if StoreSession throws, the
                        // line setting Success to true is not reached.
                        await StoreSession(oResponsePayload, sUserName);

                        oExecuteResult.Success = true;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[SessionModel:ExecuteLoginService] EXCEPTION E=" + E.ToString());
                // Any exception in the try block becomes a failed result carrying its message, so
                // ExecuteLogin gets a result back instead of an exception from this call.
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[SessionModel:ExecuteLoginService] oResult=" + oResult?.ToString());

            return oResult;
        }

        /// <summary>
        /// Replaces the local make/model table (read by the make and model spinners) with the
        /// host's list.
        /// </summary>
        protected async Task<ExecuteResult<ListVehicleMakesAndModelsResponsePayload>> ExecuteListVehicleMakesAndModels(long lSessionID)
        {
            ExecuteResult<ListVehicleMakesAndModelsResponsePayload> oResult = new ExecuteResult<ListVehicleMakesAndModelsResponsePayload>();

            try
            {
                Logger.Trace("[SessionModel:ExecuteListVehicleMakesAndModels] lSessionID=" + lSessionID.ToString());

                ListVehicleMakesAndModelsRequestPayload oRequestPayload = new ListVehicleMakesAndModelsRequestPayload();
                // The caller passes the id because this runs right after login, with the id from
                // the login reply.
                oRequestPayload.SessionID = lSessionID;

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<ListVehicleMakesAndModelsRequest, ListVehicleMakesAndModelsRequestPayload,
                    ListVehicleMakesAndModelsResponse, ListVehicleMakesAndModelsResponsePayload, ListVehicleMakesAndModelsService, ListVehicleMakesAndModelsResponsePayload>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[SessionModel:ExecuteListVehicleMakesAndModels:Success] Count=" + (oResponsePayload.MakesAndModels != null ? oResponsePayload.MakesAndModels.Count.ToString() : "NULL"));

                        // Resolved from the TinyIoC container, so the table written is whichever
                        // instance is registered there.
                        VehicleMakeModelDataModel oVehicleMakeModelDataModel = TinyIoCContainer.Current.Resolve<VehicleMakeModelDataModel>();
                        // The old rows are destroyed before Populate, so the table holds only the
                        // host's current list. If Populate then returns false, the old rows are
                        // already gone.
                        await oVehicleMakeModelDataModel.Destroy();
                        // Success follows Populate, not only the host reply, so a good reply with
                        // a failed insert still reports failure.
                        oExecuteResult.Success = await oVehicleMakeModelDataModel.Populate(oResponsePayload.MakesAndModels);
                    });
            }
            catch (Exception E)
            {
                // Unlike the login and logout methods, this catch only traces and leaves oResult
                // as it was.
                Logger.Trace("[SessionModel:ExecuteListVehicleMakesAndModels] EXCEPTION E=" + E.ToString());
            }
            Logger.Trace("[SessionModel:ExecuteListVehicleMakesAndModels] oResult=" + oResult?.ToString());

            return oResult;
        }

        #endregion

        #region Logout

        /// <summary>
        /// Closes the session at the host; on success the local session is cleared and
        /// SessionEvent.Logout published. A session the host no longer knows answers ErrorCode -100.
        /// </summary>
        public async Task<ExecuteResult> ExecuteLogout()
        {
            ExecuteResult<LogoutResponsePayload> oResult = new ExecuteResult<LogoutResponsePayload>();

            try
            {
                Logger.Trace("[SessionModel:ExecuteLogout]");

                LogoutRequestPayload oRequestPayload = new LogoutRequestPayload();
                // The id comes from configuration; with no stored session, this sends 0.
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<LogoutRequest, LogoutRequestPayload,
                    LogoutResponse, LogoutResponsePayload, LogoutService, LogoutResponsePayload>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[SessionModel:ExecuteLogout:Success] Success");

                        // The local session is cleared only inside this callback. When it is not
                        // reached, the session stays stored, and HostLogout is the way to clear it
                        // without the host.
                        await ClearSession();
                        // Cleared before publishing, so listeners that call CheckLogin on Logout
                        // already get false.
                        PublishSessionEvent(SessionEvent.Logout);

                        oExecuteResult.Success = true;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[SessionModel:ExecuteLogout] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }

            // Flattened to a plain ExecuteResult the same way as in ExecuteLogin.
            ExecuteResult oExecuteResult = new ExecuteResult();
            oExecuteResult.Success = oResult.Success;
            oExecuteResult.Executed = oResult.Executed;
            oExecuteResult.ErrorCode = oResult.ErrorCode;
            oExecuteResult.ErrorMessage = oResult.ErrorMessage;
            oExecuteResult.TransactionMetaData = oResult.TransactionMetaData;

            Logger.Trace("[SessionModel:ExecuteLogout] oExecuteResult=" + oExecuteResult.ToString());

            return oExecuteResult;
        }

        /// <summary>
        /// Forced logout: the host already closed the session (ErrorCode -100), so only the local
        /// session is cleared; the host is not called.
        /// </summary>
        public async Task HostLogout()
        {
            Logger.Trace("[SessionModel:HostLogout]");

            try
            {
                // Same order as the logout callback: clear first, then publish, so listeners see
                // no session.
                await ClearSession();
                PublishSessionEvent(SessionEvent.Logout);
            }
            catch (Exception E)
            {
                // The exception is only traced; if ClearSession threw, the Logout event was not
                // published.
                Logger.Trace("[SessionModel:HostLogout] EXCEPTION E=" + E.ToString());
            }
        }

        #endregion
    }
}
