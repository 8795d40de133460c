/*
 * Keeps the device's local copy of patrol jobs in step with the host through a store-and-forward
 * outbox. The selected patrol and lot live in the configuration values "PPPatrolJobID" and
 * "PPCompanyLotID", and each successful change to them is followed by a geofence rebuild from the
 * selected patrol. Public host operations update the local PatrolDataModel where they need to and
 * then queue a message on OutboxBackgroundModel, rather than calling a web service directly. The
 * outbox later hands each message back to SendMessage, which picks a handler by type name; the
 * handler deserializes the JSON, calls the host through an Execute helper, inserts, updates or
 * deletes local patrols, and raises alerts. A true handler result marks the message as handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using static BririDex.Shared.Core.Diagnostics.Logger;
using Newtonsoft.Json;
using TinyIoC;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession;
using QuameFen.Shared.Core.WebServices.Exceptions;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Models;
using QuameFen.Shared.Core.Exceptions;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.Geolocation;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListAssignedSpacesByLot;
using QuameFen.Shared.Core.Models.PrivateProperty.AssignedSpaces;
using BririDex.Shared.Core.Database.Outbox;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Cancel;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.CancelJobs;
using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using BririDex.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.Models.Configuration;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols
{
    /// <summary>
    /// Holds no fields of its own. Everything it reads or writes lives in configuration values, in
    /// the PatrolDataModel resolved from TinyIoC, or in the outbox, so any two instances see the
    /// same selection and the same patrol list. SendMessage is the IOutboxSender entry point that
    /// the outbox drives; the other public methods are called by the app to change or query state.
    /// </summary>
    public class PatrolModel : RangerModel, IOutboxSender
    {
        /// <summary>
        /// Sentinel written to both selection values when nothing is selected, and used as the job
        /// ID when a lot has no local patrol. Because it is negative, the lPatrolID &gt; 0 check in
        /// AssignedPatrol also rejects it.
        /// </summary>
        public const long INVALID_ID = -1;

        #region Constructor
        public PatrolModel()
            : base()
        {
            Trace($"[PatrolModel:GetPatrols]");
        }
        #endregion


        #region Patrol Primary Operations
        /// <summary>
        /// A null patrol returns false without touching configuration. Otherwise the job and lot
        /// IDs are taken straight from the patrol, with no check that it is stored locally.
        /// </summary>
        public async Task<bool> SetSelectedPatrolAndLot(Patrol oPatrol)
        {
            var bSuccess = false;
            if (null != oPatrol)
            {
                Trace($"[PatrolModel:SetSelectedPatrolAndLot:2] oPatrol={oPatrol}");
                bSuccess = await SetSelectedPatrolAndLot(oPatrol.PatrolJobID, oPatrol.CompanyLotID);
            }

            return bSuccess;
        }

        /// <summary>
        /// Selects a lot and derives the job ID from the local store. The first patrol returned by
        /// QueryByCompanyLotID wins, so that query's ordering decides which job is chosen when
        /// several patrols share the lot. With no match, or no data model, INVALID_ID is stored as
        /// the job. For example, lot 42 with no local patrol gives PPPatrolJobID = -1 and
        /// PPCompanyLotID = 42, and the geofence is then built from whatever GetPatrol finds for
        /// job -1.
        /// </summary>
        public async Task<bool> SetSelectedPatrolAndLot(long lCompanyLotID)
        {
            var bSuccess = false;
            var lPatrolJobID = INVALID_ID;
            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
            if (null != oPatrolDataModel)
            {
                var oPatrols = await oPatrolDataModel.QueryByCompanyLotID(lCompanyLotID);
                if ((null != oPatrols) && (oPatrols.Count > 0))
                {
                    lPatrolJobID = oPatrols[0].PatrolJobID;
                }
            }

            bSuccess = await SetSelectedPatrolAndLot(lPatrolJobID, lCompanyLotID);
            Trace($"[PatrolModel:SetSelectedPatrolAndLot:3] bSuccess={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// Writes the job ID before the lot ID and stops at the first failed write, so a failure on
        /// the second write leaves the new job ID paired with the old lot ID. The geofence step
        /// must come last because SetGeofence reads PPPatrolJobID back through GetPatrol. Its own
        /// result is ignored, so the return value reflects only the two configuration writes.
        /// </summary>
        protected async Task<bool> SetSelectedPatrolAndLot(long lPatrolJobID, long lCompanyLotID)
        {
            var bSuccess = false;
            Trace($"[PatrolModel:SetSelectedPatrolAndLot] lPatrolJobID={lPatrolJobID}, lCompanyLotID{lCompanyLotID}");

            bSuccess = await this.SetConfigurationValue("PPPatrolJobID", lPatrolJobID);
            if (bSuccess)
            {
                bSuccess = await this.SetConfigurationValue("PPCompanyLotID", lCompanyLotID);
            }
            if (bSuccess)
            {
                await SetGeofence();
            }
            Trace($"[PatrolModel:SetSelectedPatrolAndLot] bSuccess={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// Runs the same three-step sequence as the protected SetSelectedPatrolAndLot, with
        /// INVALID_ID for both values. The geofence rebuild then looks up job -1, and if
        /// PatrolGeofence reports the result as not valid, the geolocation model receives null.
        /// </summary>
        public async Task<bool> ClearSelectedPatrolAndLot()
        {
            var bSuccess = false;
            bSuccess = await this.SetConfigurationValue("PPPatrolJobID", INVALID_ID);

            if (bSuccess)
            {
                bSuccess = await this.SetConfigurationValue("PPCompanyLotID", INVALID_ID);
            }
            if (bSuccess)
            {
                await SetGeofence();
            }
            Trace($"[PatrolModel:ClearSelectedPatrolAndLot] bSuccess={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// Returns null, not an empty list, when PatrolDataModel cannot be resolved, so callers
        /// must handle both null and empty. The trace concatenates the ToString of every patrol, so
        /// its length grows with the list.
        /// </summary>
        public async Task<List<Patrol>> GetPatrols()
        {
            Trace($"[PatrolModel:GetPatrols]");
            List<Patrol> oPatrols = null;

            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
            if (null != oPatrolDataModel)
            {
                oPatrols = await oPatrolDataModel.QueryAllPatrols();
            }

            Trace($"[PatrolModel:GetPatrols] oPatrols={((null != oPatrols) ? string.Concat(oPatrols.Select(o => o.ToString())) : "NULL!!!")}");
            return oPatrols;
        }

        public async Task<Patrol> GetPatrol()
        {
            Trace($"[PatrolModel:GetPatrol]");

            // After ClearSelectedPatrolAndLot this reads INVALID_ID, so the lookup below then
            // searches for job -1.
            long lPatrolJobID = await this.GetConfigurationValue<long>("PPPatrolJobID");

            return await GetPatrol(lPatrolJobID);
        }

        /// <summary>
        /// Returns null when the job is not in the local store or PatrolDataModel cannot be
        /// resolved. Callers such as SetGeofence and OutboxPatrolUpdated pass that null on.
        /// </summary>
        public async Task<Patrol> GetPatrol(long lPatrolJobID)
        {
            Trace($"[PatrolModel:GetPatrol] lPatrolJobID={lPatrolJobID}");
            Patrol oPatrol = null;

            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
            if (null != oPatrolDataModel)
            {
                oPatrol = await oPatrolDataModel.QueryByPatrolID(lPatrolJobID);
            }
            Trace($"[PatrolModel:GetPatrols] oPatrol={oPatrol.ForceString("NULL!!")}");
            return oPatrol;
        }

        /// <summary>
        /// Answers from the local store only; the host is not consulted.
        /// </summary>
        public async Task<bool> IsPatrolAssigned(long lPatrolJobID)
        {
            var bAssigned = false;

            Trace($"[PatrolModel:IsPatrolAssigned] lPatrolJobID={lPatrolJobID}");

            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
            if (null != oPatrolDataModel)
            {
                bAssigned = await oPatrolDataModel.QueryIsPatrolAssigned(lPatrolJobID);
            }

            Trace($"[PatrolModel:IsPatrolAssigned] bAssigned={bAssigned}");
            return bAssigned;
        }

        /// <summary>
        /// Treats absence from the local store as unassigned. A job ID that was never assigned
        /// here, or one already deleted by an unassign or CLEAR message, therefore returns true. A
        /// stored patrol counts only if its IsUnassignmentRequested flag is set, which
        /// RequestPatrolCancellation does before any host call. If PatrolDataModel cannot be
        /// resolved, both flags stay false and the result is false.
        /// </summary>
        public async Task<bool> IsPatrolUnassignedOrRequestedUnassigned(long lPatrolJobID)
        {
            Trace($"[PatrolModel:IsPatrolUnassignedOrRequestedUnassigned] lPatrolJobID={lPatrolJobID}");

            bool isUnassigned = false;
            bool isUnassignmentRequested = false;
            bool isUnassignedOrRequestedUnasignment = false;

            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
            if (null != oPatrolDataModel)
            {
                var oPatrol = await oPatrolDataModel.QueryByPatrolID(lPatrolJobID);

                isUnassigned = oPatrol == null;
                isUnassignmentRequested = oPatrol?.IsUnassignmentRequested == true;                
            }

            isUnassignedOrRequestedUnasignment = isUnassigned || isUnassignmentRequested;

            Trace($"[PatrolModel:IsPatrolUnassignedOrRequestedUnassigned] isUnassigned={isUnassigned}, isUnassignmentRequested={isUnassignmentRequested}");
            Trace($"[PatrolModel:IsPatrolUnassignedOrRequestedUnassigned] isUnassignedOrRequestedUnasignment={isUnassignedOrRequestedUnasignment}");

            return isUnassignedOrRequestedUnasignment;
        }

        /// <summary>
        /// Same local-only check as IsPatrolAssigned, keyed by lot instead of job.
        /// </summary>
        public async Task<bool> IsLotAssigned(long lCompanyLotID)
        {
            var bAssigned = false;

            Trace($"[PatrolModel:IsLotAssigned] lCompanyLotID={lCompanyLotID}");

            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
            if (null != oPatrolDataModel)
            {
                bAssigned = await oPatrolDataModel.QueryIsPatrolAssignedByCompanyLotID(lCompanyLotID);
            }

            Trace($"[PatrolModel:IsLotAssigned] bAssigned={bAssigned}");
            return bAssigned;
        }

        /// <summary>
        /// Reads the current order, advances it with Next and stores it back as an int. The cycle
        /// is whatever Next defines on PatrolSortOrder. Because the current value comes through
        /// GetPatrolListSortOrder, an undefined stored number is first replaced by
        /// ProximityAscending and then advanced.
        /// </summary>
        public async Task TogglePatrolListSortOrder()
        {
            var oPatrolSortOrder = await GetPatrolListSortOrder();
            Trace($"[PatrolModel:TogglePatrolListSortOrder] Current patrolSortOrder={oPatrolSortOrder}");
            oPatrolSortOrder = oPatrolSortOrder.Next();
            await this.SetConfigurationValue("PPPatrolListSortOrder", (int)oPatrolSortOrder);
            Trace($"[PatrolModel:TogglePatrolListSortOrder] New patrolSortOrder={oPatrolSortOrder}");
        }

        public async Task<PatrolSortOrder> GetPatrolListSortOrder()
        {
            // This default is returned whenever the stored number does not match a defined
            // PatrolSortOrder member. Enum.IsDefined checks the raw int, so any number equal to a
            // member's value is accepted as is.
            var result = PatrolSortOrder.ProximityAscending; //Default        
            int lPatrolListSortOrder = await this.GetConfigurationValue<int>("PPPatrolListSortOrder");
            if (Enum.IsDefined(typeof(PatrolSortOrder), lPatrolListSortOrder))
            {
                result = (PatrolSortOrder)lPatrolListSortOrder;
            }

            Trace($"[PatrolModel:GetPatrolListSortOrder] result={result}");

            return result;
        }

        #endregion


        #region Host Ops
        /// <summary>
        /// Changes the status locally first and queues the host update only if that succeeds, so
        /// the device never sends a status it failed to store. One timestamp feeds both the local
        /// row and the payload, so the local row and the host payload carry the same status time.
        /// The return value is the outbox Add result once queuing is attempted. If
        /// OutboxBackgroundModel cannot be resolved, the local change stays and true is still
        /// returned.
        /// </summary>
        public async Task<bool> UpdatePatrolStatus(Patrol oPatrol, string sNewStatus)
        {
            var bSuccess = false;
            if (null != oPatrol)
            {
                var dStatusTime = DateTime.Now;
                var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
                if (null != oPatrolDataModel)
                {
                    //Update status locally
                    bSuccess = await oPatrolDataModel.UpdatePatrolStatus(oPatrol, sNewStatus, dStatusTime);
                    if (bSuccess)
                    {
                        //Request update on cloud
                        var oRequestPayload = new PatrolStatusUpdateOutboxMessage();
                        oRequestPayload.Context.patrolJobID = oPatrol.PatrolJobID;
                        // The session ID is read when the message is queued, not when it is sent,
                        // so a queued message keeps the session that was current at queuing time.
                        oRequestPayload.Context.sessionID = await this.GetConfigurationValue<long>("SessionID");
                        oRequestPayload.Status.status = sNewStatus;
                        oRequestPayload.Status.statusTime = dStatusTime;

                        // The context repeats the status in plain form so that
                        // OutboxPatrolStatusUpdate can decide on the CLEAR clean-up without
                        // reading the payload.
                        var oOutboxContext = new PatrolStatusUpdateOutboxContext() { PatrolJobID = oPatrol.PatrolJobID, Status = sNewStatus };

                        var oOutboxBackgroundSyncModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                        if (null != oOutboxBackgroundSyncModel)
                        {
                            bSuccess = oOutboxBackgroundSyncModel.Add(oRequestPayload, oOutboxContext);
                        }
                    }
                }
            }

            Trace($"[PatrolModel:UpdatePatrolStatus] bSuccess={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// Makes no local change. It only queues a request carrying the session ID, the lot and the
        /// all-lots flag. The context is null because OutboxPatrolAssignmentRequest reads nothing
        /// but the message JSON. The method neither waits for nor applies any resulting assignment.
        /// </summary>
        public async Task<bool> RequestPatrolAssignment(long lCompanyLotID, bool bAllLotsForCompany)
        {
            var bSuccess = false;

            var oRequestPayload = new PatrolAssignmentRequestOutboxMessage();
            oRequestPayload.SessionID = await this.GetConfigurationValue<long>("SessionID");
            oRequestPayload.CompanyLotID = lCompanyLotID;
            oRequestPayload.AllLotsInProperty = bAllLotsForCompany;

            var oOutboxBackgroundSyncModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
            if (null != oOutboxBackgroundSyncModel)
            {
                bSuccess = oOutboxBackgroundSyncModel.Add(oRequestPayload, null);
            }
            Trace($"[PatrolModel:RequestPatrolAssignment] bSuccess={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// Sets the local UnassignmentRequested flag before queuing, so
        /// IsPatrolUnassignedOrRequestedUnassigned reports the patrol straight away. The local row
        /// is not deleted here, and OutboxPatrolCancelRequest does not delete it either. The cancel
        /// request uses a fixed reason and username. If the flag update fails, nothing is queued;
        /// if OutboxBackgroundModel cannot be resolved, the flag stays set and true is returned.
        /// </summary>
        public async Task<bool> RequestPatrolCancellation(long patrolJobID)
        {
            var success = false;
            Trace($"[PatrolModel:RequestPatrolCancellation] patrolJobID={patrolJobID}");

            var dataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();

            if (dataModel != null)
            {
                success = await dataModel.UpdateUnassignmentRequested(patrolJobID, true);

                if (success)
                {
                    //Request cancel on cloud
                    var requestPayload = new PatrolCancelRequestOutboxMessage();
                    requestPayload.JobID = patrolJobID;
                    requestPayload.Reason = "Spotter Cancellation";
                    requestPayload.Username = "system";

                    var outboxModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                    if (outboxModel != null)
                    {
                        success = outboxModel.Add(requestPayload, null);
                    }
                }
            }

            Trace($"[PatrolModel:RequestPatrolCancellation] success={success}");
            return success;
        }

        #endregion


        #region QR Ops
        /// <summary>
        /// Unlike the updated and unassigned variants, this queues the message without checking the
        /// local store; OutboxPatrolAssigned later handles both the insert and the already-stored
        /// case. bHandled turns true as soon as Add is called, whatever Add returns, and any
        /// exception yields false.
        /// </summary>
        public async Task<bool> EnqueuePatrolAssigned(long lPatrolJobID)
        {
            var bHandled = false;
            try
            {
                Trace($"[PatrolModel:EnqueuePatrolAssigned]");
                var oOutboxMessage = new PatrolAssignedOutboxMessage();
                oOutboxMessage.ID = lPatrolJobID;
                var oOutboxContext = new PatrolOutboxContext() { PatrolJobID = lPatrolJobID };

                var oOutboxBackgroundSyncModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                if (null != oOutboxBackgroundSyncModel)
                {
                    oOutboxBackgroundSyncModel.Add(oOutboxMessage, oOutboxContext);
                    bHandled = true;
                }
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:EnqueuePatrolAssigned] EXCEPTION E={oException}");
            }

            Trace($"[PatrolModel:EnqueuePatrolAssigned] bHandled={bHandled}");

            return bHandled;
        }

        /// <summary>
        /// Queues a refresh only for jobs already stored locally. For any other job it queues
        /// nothing and still returns true, reporting the notice as handled. As in
        /// EnqueuePatrolAssigned, the return value of Add is not checked.
        /// </summary>
        public async Task<bool> EnqueuePatrolUpdated(long lPatrolJobID)
        {
            var bHandled = false;
            try
            {
                Trace($"[PatrolModel:EnqueuePatrolUpdated] lPatrolJobID={lPatrolJobID}");
                var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
                if (null != oPatrolDataModel)
                {
                    if (null != await oPatrolDataModel.QueryByPatrolID(lPatrolJobID))
                    {
                        Trace($"[PatrolModel:EnqueuePatrolUpdated] Patrol is assigned to this driver");
                        var oOutboxMessage = new PatrolUpdatedOutboxMessage();
                        oOutboxMessage.ID = lPatrolJobID;
                        var oOutboxContext = new PatrolOutboxContext() { PatrolJobID = lPatrolJobID };

                        var oOutboxBackgroundSyncModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                        if (null != oOutboxBackgroundSyncModel)
                        {
                            oOutboxBackgroundSyncModel.Add(oOutboxMessage, oOutboxContext);
                            bHandled = true;
                        }
                    }
                    else
                    {
                        Trace($"[PatrolModel:EnqueuePatrolUpdated] Patrol NOT assigned to this driver");
                        bHandled = true;
                    }
                }
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:EnqueuePatrolUpdated] EXCEPTION E={oException}");
            }

            Trace($"[PatrolModel:EnqueuePatrolUpdated] bHandled={bHandled}");

            return bHandled;
        }

        /// <summary>
        /// Follows the same local-presence rule as EnqueuePatrolUpdated. The payload is a status
        /// change to UNASSIGNED under the current session ID. OutboxPatrolUnassigned sends that
        /// change to the host before it deletes the local patrol.
        /// </summary>
        public async Task<bool> EnqueuePatrolUnassigned(long lPatrolJobID)
        {
            var bHandled = false;
            try
            {
                Trace($"[PatrolModel:EnqueuePatrolUnassigned] lPatrolJobID={lPatrolJobID}");
                var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
                if (null != oPatrolDataModel)
                {
                    if (null != await oPatrolDataModel.QueryByPatrolID(lPatrolJobID))
                    {
                        Trace($"[PatrolModel:EnqueuePatrolUnassigned] Patrol is assigned to this driver");
                        var oOutboxMessage = new PatrolUnassignedOutboxMessage();
                        oOutboxMessage.Context.sessionID = await this.GetConfigurationValue<long>("SessionID");
                        oOutboxMessage.Context.patrolJobID = lPatrolJobID;
                        oOutboxMessage.Status.status = "UNASSIGNED";
                        var oOutboxContext = new PatrolOutboxContext() { PatrolJobID = lPatrolJobID };

                        var oOutboxBackgroundSyncModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                        if (null != oOutboxBackgroundSyncModel)
                        {
                            oOutboxBackgroundSyncModel.Add(oOutboxMessage, oOutboxContext);
                            bHandled = true;
                        }
                    }
                    else
                    {
                        Trace($"[PatrolModel:EnqueuePatrolUnassigned] Patrol NOT assigned to this driver");
                        bHandled = true;
                    }
                }
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:EnqueuePatrolUnassigned] EXCEPTION E={oException}");
            }
            Trace($"[PatrolModel:EnqueuePatrolUnassigned] bHandled={bHandled}");

            return bHandled;
        }
        
        /// <summary>
        /// Builds a PatrolGeofence around the selected patrol with the fixed radius 804.67, in
        /// whatever unit PatrolGeofence uses. When the result is not valid, the geolocation model
        /// receives null instead. The result is true whenever GeolocationBackgroundModel resolves,
        /// regardless of what its SetGeofence did.
        /// </summary>
        protected async Task<bool> SetGeofence()
        {
            var bSuccess = false;
            Trace($"[PatrolModel:SetGeofence]");
            var oPatrol = await GetPatrol();

            var geofence = new PatrolGeofence(oPatrol, 804.67);

            if (!geofence.IsValid)
            {
                Trace($"[PatrolModel:SetGeofence] Invalid Geofence. Set to NULL.");
                geofence = null;
            }

            var oGeolocationBackgroundModel = TinyIoCContainer.Current.Resolve<GeolocationBackgroundModel>();
            if (null != oGeolocationBackgroundModel)
            {
                Trace($"[PatrolModel:SetGeofence] SET GEOFENCE <<<<<<<< <<<<<<<< <<<<<<<< <<<<<<<< <<<<<<<<");
                await oGeolocationBackgroundModel.SetGeofence(geofence);
                bSuccess = true;
            }
            Trace($"[PatrolModel:SetGeofence] bSuccess={bSuccess}");
            return bSuccess;
        }

        #endregion


        #region Outbox Processing
        /// <summary>
        /// The outbox calls this for each queued message. The handler is chosen by comparing
        /// MessageTypeName with the full type names of the seven message classes handled here, so
        /// renaming or moving one of those classes stops already-queued messages under the old name
        /// from matching. An unmatched name or a null message leaves the result null, which counts
        /// as not sent. Every call, matched or not, goes to LogAppEvent with the message and its
        /// result.
        /// </summary>
        public async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
        {
            OutboxResult oOutboxResult = null;

            Trace($"[PatrolModel:SendMessage] oOutboxMessage={oOutboxMessage.ForceString()}");
            if (null != oOutboxMessage)
            {

                if (oOutboxMessage.MessageTypeName.Equals(typeof(PatrolAssignedOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxPatrolAssigned(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(PatrolUpdatedOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxPatrolUpdated(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(PatrolUnassignedOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxPatrolUnassigned(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(PatrolStatusUpdateOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxPatrolStatusUpdate(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(PatrolAssignmentRequestOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxPatrolAssignmentRequest(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(PatrolCancelRequestOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxPatrolCancelRequest(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(PatrolCancelJobsRequestOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxPatrolCancelJobsRequest(oOutboxMessage);
                }
            }

            // A null result can only come from an unknown type or a null message, because each
            // handler returns a new OutboxResult even after an exception.
            var bSent = (null != oOutboxResult) ? oOutboxResult.Sent : false;

            Trace($"[PatrolModel:SendMessage] Log To AppEvents");
            await LogAppEvent(oOutboxMessage, oOutboxResult);

            Trace($"[PatrolModel:SendMessage] bSent={bSent}");
            return bSent;
        }

        /// <summary>
        /// Processes a queued assignment in four host steps, each run only after the previous one
        /// succeeded: fetch the job by ID and store it locally, load device configurations for its
        /// lot, load the lot's assigned spaces, then report the status ASSIGNED. When a step
        /// reached the host but the host refused it (Executed without Success), the message is
        /// reported as handled and the local patrol and its lot's violations are removed. When a
        /// step never reached the host, the result is false and whatever was stored stays for the
        /// next attempt. Only the first call's TransactionMetaData is returned.
        /// </summary>
        protected async Task<OutboxResult> OutboxPatrolAssigned(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            var bDeletePatrol = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Trace($"[PatrolModel:OutboxPatrolAssigned]");
                var oOutboxContext = JsonConvert.DeserializeObject<PatrolOutboxContext>(oOutboxMessage.ContextJson);
                var oPatrolAssignedOutboxMessage = JsonConvert.DeserializeObject<PatrolAssignedOutboxMessage>(oOutboxMessage.MessageJson);

                // A context or message that deserializes to null skips all the work below,
                // including the removal step, and returns false.
                if ((null != oOutboxContext) && (null != oPatrolAssignedOutboxMessage))
                {
                    var oExecuteResult = await ExecuteGetPatrolByID(oPatrolAssignedOutboxMessage);    //Get data from host for the patrol we want to save locally.
                    oMetaData = oExecuteResult.TransactionMetaData;
                    Trace($"[PatrolModel:OutboxPatrolAssigned] Execution 1 complete");
                    if (oExecuteResult.Success)
                    {
                        Patrol oPatrol = null;
                        // Only the first job in the response is used. A null result or a null job
                        // list leaves oPatrol null, which skips the local store and returns false
                        // without any safety net.
                        if ((null != oExecuteResult.Result) && (null != oExecuteResult.Result.PatrolJobs))
                        {
                            oPatrol = PatrolConverter(oExecuteResult.Result.PatrolJobs[0]);
                        }
                        if (null != oPatrol)
                        {
                            Trace($"[PatrolModel:OutboxPatrolAssigned] oPatrol={oPatrol}");
                            var dStatusTime = DateTime.Now;
                            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
                            if (null != oPatrolDataModel)
                            {
                                // A new row gets the status ASSIGNED and the shared timestamp. An
                                // already stored job is overwritten with the converted host
                                // fields, so it keeps the host's status instead of being forced to
                                // ASSIGNED.
                                if (!await oPatrolDataModel.QueryIsPatrolAssigned(oOutboxContext.PatrolJobID))
                                {
                                    Trace($"[PatrolModel:OutboxPatrolAssigned] Not already Assigned");
                                    oPatrol.Status = "ASSIGNED";
                                    oPatrol.StatusTime = dStatusTime;
                                    bSuccess = await oPatrolDataModel.InsertPatrol(oPatrol);

                                    // The read-back only feeds the trace below; it does not affect
                                    // bSuccess.
                                    var oReadBack = await oPatrolDataModel.QueryByPatrolID(oPatrol.PatrolJobID);
                                    Trace($"[PatrolModel:OutboxPatrolAssigned] $$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$");
                                    Trace($"[PatrolModel:OutboxPatrolAssigned] oReadBack={oReadBack.ForceString()}");
                                }
                                else
                                {
                                    Trace($"[PatrolModel:OutboxPatrolAssigned] Already Assigned");
                                    bSuccess = await oPatrolDataModel.UpdatePatrol(oPatrol);
                                }
                                Trace($"[PatrolModel:OutboxPatrolAssigned] Step 1 complete. bSuccess={bSuccess}");

                                if (bSuccess)
                                {
                                    var oViolationModel = new ViolationModel();

                                    // GET DATA FROM CLOUD (Device Configs by Session and Lot

                                    var companyLotId = oExecuteResult.Result.PatrolJobs[0].companyLotID;
                                    var oExecuteResultConfig = await oViolationModel.ExecuteListDeviceConfigBySessionAndLot(companyLotId);
                                    bSuccess = oExecuteResultConfig.Success;
                                    Trace($"[PatrolModel:OutboxPatrolAssigned] Step 2 complete. bSuccess={bSuccess}");

                                    if (bSuccess)
                                    {
                                        //Get data from host for the assigned spaces on the active lot.
                                        var oAssignedSpaceModel = new AssignedSpaceModel();
                                        var oExecuteResultAssignedSpaces = await oAssignedSpaceModel.ExecuteListAssignedSpacesByLot(companyLotId);
                                        bSuccess = oExecuteResultAssignedSpaces.Success;
                                        Trace($"[PatrolModel:OutboxPatrolAssigned] Step 3 complete. bSuccess={bSuccess}");

                                        if (bSuccess)
                                        {
                                            // Step 4 reuses dStatusTime, so on the insert path the
                                            // host records the same ASSIGNED time as the local
                                            // row.
                                            var oExecuteResultStatus = await ExecuteSaveStatus(oOutboxContext.PatrolJobID, "ASSIGNED", dStatusTime);
                                            bSuccess = oExecuteResultStatus.Success;
                                            Trace($"[PatrolModel:OutboxPatrolAssigned] Step 4 complete. bSuccess={bSuccess}");

                                            // Runs whether or not step 4 succeeded. If the
                                            // device's current lot matches this patrol's lot, the
                                            // selection is derived again through
                                            // SetSelectedPatrolAndLot(long), which picks the first
                                            // local patrol for that lot and rebuilds the geofence.
                                            var oPropertyModel = new PropertyModel();
                                            var oLot = await oPropertyModel.GetLot();
                                            if ((null != oLot) && (oLot.CompanyLotID == oPatrol.CompanyLotID))
                                            {
                                                Trace($"[PatrolModel:OutboxPatrolAssigned] Set Selected");
                                                await SetSelectedPatrolAndLot(oLot.CompanyLotID);
                                            }
                                            var bShouldAlert = false;
                                            if (bSuccess)
                                            {
                                                // With its update flag set, ShouldAlert both tests
                                                // and stamps LastAlertDateTime, so repeated messages
                                                // for the same job within the default 30 seconds
                                                // produce one alert. A freshly inserted row starts
                                                // at DateTime.MinValue through PatrolConverter, so
                                                // its first check passes.
                                                bShouldAlert = await ShouldAlert(oOutboxContext.PatrolJobID, true);
                                            }

                                            Trace($"[PatrolModel:OutboxPatrolAssigned] bShouldAlert={bShouldAlert}");

                                            if (bSuccess && bShouldAlert)
                                            {
                                                var oRangerNotifyCoordinator = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                                                if (null != oRangerNotifyCoordinator)
                                                {
                                                    oRangerNotifyCoordinator.Notify("New Lot", $"A Lot was added.  Detail:\n\nProperty: {oPatrol.PropertyName.ForceString()}\nLot: {oPatrol.LotName.ForceString()}\nAddress: {oPatrol.PhysicalAddress1.ForceString()}\nPatrol Job ID: {oPatrol.PatrolJobID.ForceString()}\n", RangerAlertType.TimedAndLogged, AlertPriority.Normal, true);
                                                }
                                            }

                                            // TOW NOW
                                            if (bSuccess)
                                            {
                                                // The Tow Now alert is not throttled by ShouldAlert
                                                // and uses the highest priority. The summary is
                                                // requested for this patrol alone and only its first
                                                // entry is read. The count gets a plural suffix
                                                // above one: 1 gives "1 violation" and 3 gives "3
                                                // violations".
                                                var towNowQueryResult = await oViolationModel.GetViolationSummary(new List<Patrol> { oPatrol });

                                                if (towNowQueryResult != null && towNowQueryResult.Count > 0)
                                                {
                                                    var firstPatrol = towNowQueryResult[0];

                                                    if (firstPatrol != null && firstPatrol.HasTowNow)
                                                    {
                                                        int count = firstPatrol.TowNowCount;
                                                        string suffix = firstPatrol.TowNowCount > 1 ? "s" : "";
                                                        string message = $"{count} violation{suffix}";

                                                        var oRangerNotifyCoordinator = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();

                                                        oRangerNotifyCoordinator.Notify("Tow Now", $"A Patrol has {message} flagged Tow Now.  Detail:\n\nProperty: {oPatrol?.PropertyName.ForceString()}\nLot: {oPatrol?.LotName.ForceString()}\nAddress: {oPatrol?.PhysicalAddress1.ForceString()}\nPatrol Job ID: {oPatrol?.PatrolJobID.ForceString()}\n", RangerAlertType.None, AlertPriority.Highest, true);
                                                    }
                                                }
                                            }

                                            // Safety net for step 4. A host refusal of the status
                                            // report still counts as handled, and the patrol
                                            // stored in step 1 is marked for removal below, even
                                            // though the selection and alerts above have already
                                            // run.
                                            if (!oExecuteResultStatus.Success && oExecuteResultStatus.Executed)
                                            {
                                                bSuccess = true;
                                                bDeletePatrol = true;
                                                Trace($"[PatrolModel:OutboxPatrolAssigned] Safety Net for oExecuteResultStatus.  Host reported error.");
                                            }
                                        }
                                        else
                                        {
                                            // Safety net for step 3, on the same terms. A refusal
                                            // returns true and removes the stored patrol; a call
                                            // that never reached the host returns false, so the
                                            // message runs again.
                                            if (oExecuteResultAssignedSpaces.Executed)
                                            {
                                                bSuccess = true;
                                                bDeletePatrol = true;
                                                Trace($"[PatrolModel:OutboxPatrolAssigned] Safety Net for oExecuteResultConfig.  Host reported error.");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Safety net for step 2. The row stored in step 1 is
                                        // removed only when the device configuration call was
                                        // refused by the host, not when it failed to reach it.
                                        if (oExecuteResultConfig.Executed)
                                        {
                                            bSuccess = true;
                                            bDeletePatrol = true;
                                            Trace($"[PatrolModel:OutboxPatrolAssigned] Safety Net for oExecuteResultConfig.  Host reported error.");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the job fetch itself is refused, this message stored nothing, but a
                        // row stored earlier under the same job ID is still removed below.
                        if (oExecuteResult.Executed)
                        {
                            //The host reported validation errors, exceptions, etc.  No point is retrying this...by returning bSuccess=true, we will know to try to delete the message.                            
                            bSuccess = true;
                            bDeletePatrol = true;
                            Trace($"[PatrolModel:OutboxPatrolAssigned] Safety Net for oExecuteResult.  Host reported error.");
                        }
                    }
                }


                Trace($"[PatrolModel:OutboxPatrolAssigned] bDeletePatrol={bDeletePatrol}");
                // Removal runs only if the job is present locally. The row is read before deletion
                // because its CompanyLotID is needed to delete the lot's violations and violation
                // types afterwards. The delete result is only traced and does not change bSuccess.
                if (bDeletePatrol)
                {
                    var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
                    if (null != oPatrolDataModel)
                    {
                        var bDeleted = false;

                        // SAFETY NET #2
                        if (await oPatrolDataModel.QueryIsPatrolAssigned(oOutboxContext.PatrolJobID))
                        {
                            var patrol = await oPatrolDataModel.QueryByPatrolID(oOutboxContext.PatrolJobID);

                            Trace($"[PatrolModel:OutboxPatrolAssigned] patrol?.CompanyLotID={patrol?.CompanyLotID}");

                            bDeleted = await oPatrolDataModel.DeletePatrol(oOutboxContext.PatrolJobID);

                            if (patrol != null)
                            {
                                var oViolationModel = new ViolationModel();
                                await oViolationModel.DeleteViolationsAndViolationTypes(patrol.CompanyLotID);
                            }
                        }

                        Trace($"[PatrolModel:OutboxPatrolAssigned] deleted={bDeleted}");
                    }
                }
            }
            catch (Exception oException)
            {
                // An exception returns whatever bSuccess held when it was thrown. That can be true
                // if the exception came after a step had succeeded, for example while raising an
                // alert.
                Trace($"[PatrolModel:OutboxPatrolAssigned] EXCEPTION E={oException}");
            }

            Trace($"[PatrolModel:OutboxPatrolAssigned] bSuccess={bSuccess}");

            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Refreshes a stored job from the host. A refused fetch gets none of the safety nets used
        /// in OutboxPatrolAssigned and simply returns false. A job not stored locally is reported
        /// as handled without any change, and an alert is still considered for it.
        /// </summary>
        protected async Task<OutboxResult> OutboxPatrolUpdated(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Trace($"[PatrolModel:OutboxPatrolUpdated]");
                var oOutboxContext = JsonConvert.DeserializeObject<PatrolOutboxContext>(oOutboxMessage.ContextJson);
                var oPatrolUpdatedOutboxMessage = JsonConvert.DeserializeObject<PatrolUpdatedOutboxMessage>(oOutboxMessage.MessageJson);

                var oExecuteResult = await ExecuteGetPatrolByID(oPatrolUpdatedOutboxMessage);    //Get data from host for the patrol we want to save locally.
                oMetaData = oExecuteResult.TransactionMetaData;
                Trace($"[PatrolModel:OutboxPatrolUpdated] Execution complete");
                if (oExecuteResult.Success)
                {
                    var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
                    if (null != oPatrolDataModel)
                    {
                        if (await oPatrolDataModel.QueryIsPatrolAssigned(oOutboxContext.PatrolJobID))
                        {
                            Trace($"[PatrolModel:OutboxPatrolUpdated] Assigned");
                            bSuccess = await oPatrolDataModel.UpdatePatrol(PatrolConverter(oExecuteResult.Result.PatrolJobs[0]));
                        }
                        else
                        {
                            Trace($"[PatrolModel:OutboxPatrolUpdated] Not Assigned");
                            bSuccess = true;    //Worked, even though we did nothing locally
                        }

                        var bShouldAlert = false;
                        if (bSuccess)
                        {
                            bShouldAlert = await ShouldAlert(oOutboxContext.PatrolJobID, true);
                        }

                        Trace($"[PatrolModel:OutboxPatrolAssigned] bShouldAlert={bShouldAlert}");

                        if (bSuccess && bShouldAlert)
                        {
                            // Reads the row again after the update so the alert shows the
                            // refreshed property, lot and address; a missing row falls back to a
                            // timestamp-only message.
                            var oPatrol = await oPatrolDataModel.QueryByPatrolID(oOutboxContext.PatrolJobID);

                            var oRangerNotifyCoordinator = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                            if (null != oRangerNotifyCoordinator)
                            {
                                string sAlertMessage = null;
                                if (oPatrol == null)
                                {
                                    sAlertMessage = $"A Lot was updated at {DateTime.Now.ToString()}";
                                }
                                else
                                {
                                    sAlertMessage = $"A Lot was updated.  Detail:\n\nProperty: {oPatrol.PropertyName.ForceString()}\nLot: {oPatrol.LotName.ForceString()}\nAddress: {oPatrol.PhysicalAddress1.ForceString()}\nPatrol Job ID: {oPatrol.PatrolJobID.ForceString()}\n";
                                }

                                oRangerNotifyCoordinator.Notify("Updated Lot", sAlertMessage, RangerAlertType.TimedAndLogged, AlertPriority.Normal, true);
                            }
                        }
                    }
                }
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:OutboxPatrolUpdated] EXCEPTION E={oException}");
            }

            Trace($"[PatrolModel:OutboxPatrolUpdated] bSuccess={bSuccess}");

            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Reports the UNASSIGNED status to the host first and changes local data only after the
        /// host accepts it, so a failed call leaves the patrol in place for the retry. The row is
        /// read before deletion so that the alert can still describe it and its lot's violations
        /// can be removed. Once the host accepts, true is returned whether or not anything was
        /// deleted.
        /// </summary>
        protected async Task<OutboxResult> OutboxPatrolUnassigned(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Trace($"[PatrolModel:OutboxPatrolUnassigned]");
                var oOutboxContext = JsonConvert.DeserializeObject<PatrolOutboxContext>(oOutboxMessage.ContextJson);
                var oPatrolUnassignedOutboxMessage = JsonConvert.DeserializeObject<PatrolUnassignedOutboxMessage>(oOutboxMessage.MessageJson);

                var oExecuteResult = await ExecuteSaveStatus(oPatrolUnassignedOutboxMessage);    //Request status update from host for the patrol we want delete locally.
                oMetaData = oExecuteResult.TransactionMetaData;
                Trace($"[PatrolModel:OutboxPatrolUnassigned] Execution complete");
                if (oExecuteResult.Success)
                {
                    var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
                    if (null != oPatrolDataModel)
                    {
                        var oPatrol = await oPatrolDataModel.QueryByPatrolID(oOutboxContext.PatrolJobID);

                        if (await oPatrolDataModel.QueryIsPatrolAssigned(oOutboxContext.PatrolJobID))
                        {
                            Trace($"[PatrolModel:OutboxPatrolUnassigned] Assigned");
                            bSuccess = await oPatrolDataModel.DeletePatrol(oOutboxContext.PatrolJobID);

                            if (oPatrol != null)
                            {
                                var oViolationModel = new ViolationModel();
                                await oViolationModel.DeleteViolationsAndViolationTypes(oPatrol.CompanyLotID);
                            }

                            Trace($"[PatrolModel:OutboxPatrolUnassigned] Delete operation bSuccess={bSuccess}");
                            bSuccess = true;    //Worked, even though we did nothing locally
                        }
                        else
                        {
                            Trace($"[PatrolModel:OutboxPatrolUnassigned] Not Assigned");
                            bSuccess = true;    //Worked, even though we did nothing locally
                        }

                        var bShouldAlert = false;
                        if (bSuccess)
                        {
                            bShouldAlert = await ShouldAlert(oOutboxContext.PatrolJobID, true);
                        }

                        Trace($"[PatrolModel:OutboxPatrolUnassigned] bShouldAlert={bShouldAlert}");

                        // The Unassigned Lot alert is raised whenever the host accepted the
                        // status. Its type becomes Home when the removed job is the one stored in
                        // PPPatrolJobID; that selection value is not cleared here.
                        if (bSuccess)
                        {
                            var oRangerNotifyCoordinator = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                            if (null != oRangerNotifyCoordinator)
                            {
                                var sAlertMessage = "";
                                if (oPatrol == null)
                                {
                                    sAlertMessage = $"A Lot was removed at {DateTime.Now.ToString()}";
                                }
                                else
                                {
                                    sAlertMessage = $"A Lot was removed.  Detail:\n\nProperty: {oPatrol.PropertyName.ForceString()}\nLot: {oPatrol.LotName.ForceString()}\nAddress: {oPatrol.PhysicalAddress1.ForceString()}\nPatrol Job ID: {oPatrol.PatrolJobID.ForceString()}\n";
                                }

                                var eRangerAlertType = RangerAlertType.TimedAndLogged;

                                if (await this.GetConfigurationValue<long>("PPPatrolJobID") == oOutboxContext.PatrolJobID)
                                {
                                    Trace($"[PatrolModel:OutboxPatrolUnassigned] Bounce");
                                    eRangerAlertType = RangerAlertType.Home;
                                }

                                oRangerNotifyCoordinator.Notify("Unassigned Lot", sAlertMessage, eRangerAlertType, AlertPriority.Normal, true);
                            }
                        }
                    }
                }
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:OutboxPatrolUnassigned] EXCEPTION E={oException}");
            }

            Trace($"[PatrolModel:OutboxPatrolUnassigned] bSuccess={bSuccess}");

            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Sends the queued status to the host and returns the host result. The exception is CLEAR:
        /// an accepted CLEAR also deletes the local patrol and its lot's violations, raises a
        /// Home-type alert, and returns true whatever the delete did. Other statuses, or a null
        /// context, leave local data as UpdatePatrolStatus already set it.
        /// </summary>
        protected async Task<OutboxResult> OutboxPatrolStatusUpdate(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Trace($"[PatrolModel:OutboxPatrolStatusUpdate]");
                var oOutboxContext = JsonConvert.DeserializeObject<PatrolStatusUpdateOutboxContext>(oOutboxMessage.ContextJson);
                var oPatrolStatusUpdateOutboxMessage = JsonConvert.DeserializeObject<PatrolStatusUpdateOutboxMessage>(oOutboxMessage.MessageJson);

                var oExecuteResult = await ExecuteSaveStatus(oPatrolStatusUpdateOutboxMessage);    //Request status update from host for the patrol we want delete locally.
                oMetaData = oExecuteResult.TransactionMetaData;
                bSuccess = oExecuteResult.Success;
                if (bSuccess)
                {
                    if (null != oOutboxContext)
                    {
                        // string.Equals here is an ordinal, case-sensitive comparison, so only the
                        // exact text CLEAR triggers the clean-up.
                        if (oOutboxContext.Status.Equals("CLEAR"))
                        {
                            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
                            if (null != oPatrolDataModel)
                            {
                                var oPatrol = await oPatrolDataModel.QueryByPatrolID(oOutboxContext.PatrolJobID);


                                Trace($"[PatrolModel:OutboxPatrolStatusUpdate] Delete");
                                bSuccess = await oPatrolDataModel.DeletePatrol(oOutboxContext.PatrolJobID);

                                if (oPatrol != null)
                                {
                                    var oViolationModel = new ViolationModel();
                                    await oViolationModel.DeleteViolationsAndViolationTypes(oPatrol.CompanyLotID);
                                }

                                Trace($"[PatrolModel:OutboxPatrolStatusUpdate] Delete operation bSuccess={bSuccess}");

                                bSuccess = true;    //Worked, even though we did nothing locally

                                var oRangerNotifyCoordinator = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                                if (null != oRangerNotifyCoordinator)
                                {
                                    var sAlertMessage = "";
                                    if (oPatrol == null)
                                    {
                                        sAlertMessage = $"A Patrol was cleared at {DateTime.Now.ToString()}";
                                    }
                                    else
                                    {
                                        sAlertMessage = $"A Patrol was cleared.  Detail:\n\nProperty: {oPatrol.PropertyName.ForceString()}\nLot: {oPatrol.LotName.ForceString()}\nAddress: {oPatrol.PhysicalAddress1.ForceString()}\nPatrol Job ID: {oPatrol.PatrolJobID.ForceString()}\n";
                                    }

                                    oRangerNotifyCoordinator.Notify("Cleared Patrol", sAlertMessage, RangerAlertType.Home, AlertPriority.Normal, true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:OutboxPatrolStatusUpdate] EXCEPTION E={oException}");
            }

            Trace($"[PatrolModel:OutboxPatrolStatusUpdate] bSuccess={bSuccess}");

            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// The deserialized message is passed straight to SaveFromSession as the request payload.
        /// The host result, including a refusal, becomes the outbox result.
        /// </summary>
        protected async Task<OutboxResult> OutboxPatrolAssignmentRequest(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Trace($"[PatrolModel:OutboxPatrolAssignmentRequest]");
                var oPatrolAssignmentRequestOutboxMessage = JsonConvert.DeserializeObject<PatrolAssignmentRequestOutboxMessage>(oOutboxMessage.MessageJson);

                var oExecuteResult = await ExecuteSaveFromSession(oPatrolAssignmentRequestOutboxMessage);    //Request cloud attempt to assign and send result.
                oMetaData = oExecuteResult.TransactionMetaData;
                bSuccess = oExecuteResult.Success;
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:OutboxPatrolAssignmentRequest] EXCEPTION E={oException}");
            }

            Trace($"[PatrolModel:OutboxPatrolAssignmentRequest] bSuccess={bSuccess}");

            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Follows the same shape for a single-job cancel. ExecuteCancel does not turn a host
        /// refusal into success, so a refused cancel returns false. No local data changes on
        /// success.
        /// </summary>
        protected async Task<OutboxResult> OutboxPatrolCancelRequest(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;

            try
            {
                Trace($"[PatrolModel:OutboxPatrolCancelRequest]");
                var oPatrolCancelRequestOutboxMessage = JsonConvert.DeserializeObject<PatrolCancelRequestOutboxMessage>(oOutboxMessage.MessageJson);

                var oExecuteResult = await ExecuteCancel(oPatrolCancelRequestOutboxMessage);    // Cancel
                oMetaData = oExecuteResult.TransactionMetaData;
                bSuccess = oExecuteResult.Success;
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:OutboxPatrolCancelRequest] EXCEPTION E={oException}");
            }

            Trace($"[PatrolModel:OutboxPatrolCancelRequest] bSuccess={bSuccess}");

            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Follows the same shape for the multi-job cancel. Because ExecuteCancelJobs folds
        /// Executed into Success, this returns false only when the host was never reached or an
        /// exception was thrown.
        /// </summary>
        protected async Task<OutboxResult> OutboxPatrolCancelJobsRequest(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;

            try
            {
                Trace($"[PatrolModel:OutboxPatrolCancelJobsRequest]");
                var oPatrolCancelJobsRequestOutboxMessage = JsonConvert.DeserializeObject<PatrolCancelJobsRequestOutboxMessage>(oOutboxMessage.MessageJson);

                var oExecuteResult = await ExecuteCancelJobs(oPatrolCancelJobsRequestOutboxMessage);    // Cancel
                oMetaData = oExecuteResult.TransactionMetaData;
                bSuccess = oExecuteResult.Success;
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:OutboxPatrolCancelJobsRequest] EXCEPTION E={oException}");
            }

            Trace($"[PatrolModel:OutboxPatrolCancelJobsRequest] bSuccess={bSuccess}");

            return new OutboxResult(bSuccess, oMetaData);
        }
        #endregion


        #region SignalR
        /// <summary>
        /// Inserts a job pushed by ID without going through the outbox. Only IDs above zero are
        /// fetched, so INVALID_ID and 0 return false. It sets no status, loads no lot data and
        /// raises no alerts, and a host refusal simply returns false.
        /// </summary>
        public async Task<bool> AssignedPatrol(long lPatrolID)
        {
            var bSuccess = false;
            Trace($"[PatrolModel:AssignedPatrol]");
            if (lPatrolID > 0)
            {
                var oExecuteResult = await ExecuteGetPatrolByID(lPatrolID);
                if (oExecuteResult.Success)
                {
                    var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
                    if (null != oPatrolDataModel)
                    {
                        // Only the first job in the response is converted, so a successful
                        // response is expected to hold at least one job.
                        bSuccess = await oPatrolDataModel.InsertPatrol(PatrolConverter(oExecuteResult.Result.PatrolJobs[0]));
                    }
                }
            }

            Trace($"[PatrolModel:AssignedPatrol] bSuccess={bSuccess}");

            return bSuccess;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Maps one host job record to a local Patrol, field by field. ReceivedDate is the
        /// conversion time, and LastAlertDateTime starts at DateTime.MinValue, which lets the first
        /// ShouldAlert for a newly stored row succeed. The two host times go through
        /// ToNullableLocalTime. The input is dereferenced directly, so it must not be null.
        /// </summary>
        protected Patrol PatrolConverter(WebServices.PrivateProperty.PatrolJobService.Common.PatrolDataObject oPatrolDataObject)
        {
            Trace($"[PatrolModel:PatrolConverter]");

            return new Patrol()
            {
                PatrolJobID = oPatrolDataObject.id,
                CompanyLotID = oPatrolDataObject.companyLotID,
                LotID = oPatrolDataObject.lotID,
                ReceivedDate = DateTime.Now,
                LastAlertDateTime = DateTime.MinValue,
                CompanyID = oPatrolDataObject.companyID,
                CreateTime = oPatrolDataObject.createTime.ToNullableLocalTime(),
                JobDescription = oPatrolDataObject.jobDescription,
                Reason = oPatrolDataObject.reason,
                Notes = oPatrolDataObject.notes,
                ScheduledDate = oPatrolDataObject.scheduledDate.ToNullableLocalTime(),
                Status = oPatrolDataObject.status,
                AssignmentStatus = oPatrolDataObject.assignmentStatus,
                AssignedUsername = oPatrolDataObject.assignedUsername,
                AssignedSessionID = oPatrolDataObject.assignedSessionID,
                IsDeleted = oPatrolDataObject.isDeleted,
                PhysicalAddress = oPatrolDataObject.physicalAddress,
                PhysicalAddress1 = oPatrolDataObject.physicalAddress1,
                PhysicalCity = oPatrolDataObject.physicalCity,
                PhysicalState = oPatrolDataObject.physicalState,
                PhysicalZip = oPatrolDataObject.physicalZip,
                PhysicalPhone = oPatrolDataObject.physicalPhone,
                PhysicalLatitude = oPatrolDataObject.physicalLatitude,
                PhysicalLongitude = oPatrolDataObject.physicalLongitude,
                LotName = oPatrolDataObject.lotName,
                PropertyName = oPatrolDataObject.propertyName,
                AcctID = oPatrolDataObject.acctID,
                AccountCode = oPatrolDataObject.accountCode,
                AccountName = oPatrolDataObject.accountName,
                PatrolFlag = oPatrolDataObject.patrolFlag,
                PatrolPriority = oPatrolDataObject.patrolPriority,
                Zone = oPatrolDataObject.zone,
                ParkingGarageFlag = oPatrolDataObject.parkingGarageFlag,
                ParkingGarageHeightFeet = oPatrolDataObject.parkingGarageHeightFeet,
                ParkingGarageHeightInches = oPatrolDataObject.parkingGarageHeightInches,
                PermitsRequiredFlag = oPatrolDataObject.permitsRequiredFlag,
                LotSecurityFlag = oPatrolDataObject.lotSecurityFlag,
                TruckEntryPreferredStreet = oPatrolDataObject.truckEntryPreferredStreet,
                CustomerPickupPreferredLot = oPatrolDataObject.customerPickupPreferredLot,
                PoliceJurisdiction = oPatrolDataObject.policeJurisdiction,
                PoliceJurisdictionPhone = oPatrolDataObject.policeJurisdictionPhone,
                NumberedSpacesFlag = oPatrolDataObject.numberedSpacesFlag,
                NumberOfSpaces = oPatrolDataObject.numberOfSpaces,
                NumberOfVehicles = oPatrolDataObject.numberOfVehicles,
                LotNotes = oPatrolDataObject.lotNotes,
                MappingAvailableFlag = oPatrolDataObject.mappingAvailableFlag,
                Username = oPatrolDataObject.username
            };
        }

        /// <summary>
        /// Builds the status payload with the current SessionID configuration value and the given
        /// status and time, then defers to the payload overload.
        /// </summary>
        protected async Task<ExecuteResult<SaveStatusResponsePayload>> ExecuteSaveStatus(long lPatrolJobID, string sStatus, DateTime dStatusTime)
        {
            Trace($"[PatrolModel:ExecuteSaveStatus:2]");
            var oRequestPayload = new SaveStatusRequestPayload();
            oRequestPayload.Context.patrolJobID = lPatrolJobID;
            oRequestPayload.Context.sessionID = await this.GetConfigurationValue<long>("SessionID");
            oRequestPayload.Status.status = sStatus;
            oRequestPayload.Status.statusTime = dStatusTime;
            return await ExecuteSaveStatus(oRequestPayload);
        }

        /// <summary>
        /// This helper and the four below share one pattern. A fresh ExecuteResult is created,
        /// passed to ServiceInvoker, and replaced by the invoker's return value. The success
        /// callback only sets Success; response data reaches callers through that returned result,
        /// as the Result reads in the handlers show. If the invocation throws, the assignment never
        /// happens and the initial result is returned unchanged.
        /// </summary>
        protected async Task<ExecuteResult<SaveStatusResponsePayload>> ExecuteSaveStatus(SaveStatusRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<SaveStatusResponsePayload>();
            try
            {
                Trace($"[PatrolModel:ExecuteSaveStatus]");
                var oServiceInvoker = new WebServices.Common.ServiceInvoker();
                // The six type arguments bind together the request, request payload, response,
                // response payload, service and result types of the SaveStatus call.
                oResult = await oServiceInvoker.InvokeWebServiceMethod<SaveStatusRequest, SaveStatusRequestPayload, SaveStatusResponse, SaveStatusResponsePayload, SaveStatusService, SaveStatusResponsePayload>(
                oRequestPayload,
                oResult,
                async (oResponsePayload, oExecuteResult) =>
                {
                    Trace($"[PatrolModel:ExecuteSaveStatus:Success] Success");
                    Trace($"[PatrolModel:ExecuteSaveStatus:Success] oResponsePayload={oResponsePayload.ForceString()}");
                    oExecuteResult.Success = true;
                    await Task.CompletedTask;
                });
                Trace($"[PatrolModel:ExecuteSaveStatus] Invoke complete");
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:ExecuteSaveStatus] EXEPTION E={oException}");
            }
            Trace($"[PatrolModel:ExecuteSaveStatus] oResult={oResult}");
            return oResult;
        }

        /// <summary>
        /// Works like ExecuteSaveStatus, for the session-based assignment request queued by
        /// RequestPatrolAssignment.
        /// </summary>
        protected async Task<ExecuteResult<SaveFromSessionResponsePayload>> ExecuteSaveFromSession(SaveFromSessionRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<SaveFromSessionResponsePayload>();
            try
            {
                Trace($"[PatrolModel:ExecuteSaveFromSession]");
                var oServiceInvoker = new WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<SaveFromSessionRequest, SaveFromSessionRequestPayload, SaveFromSessionResponse, SaveFromSessionResponsePayload, SaveFromSessionService, SaveFromSessionResponsePayload>(
                oRequestPayload,
                oResult,
                async (oResponsePayload, oExecuteResult) =>
                {
                    Trace($"[PatrolModel:ExecuteSaveFromSession:Success] Success");
                    Trace($"[PatrolModel:ExecuteSaveFromSession:Success] oResponsePayload={oResponsePayload.ForceString()}");
                    oExecuteResult.Success = true;
                    await Task.CompletedTask;
                });
                Trace($"[PatrolModel:ExecuteSaveFromSession] Invoke complete");
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:ExecuteSaveFromSession] EXEPTION E={oException}");
            }
            Trace($"[PatrolModel:ExecuteSaveFromSession] oResult={oResult}");
            return oResult;
        }

        /// <summary>
        /// Works like ExecuteSaveStatus, for the single-job cancel queued by
        /// RequestPatrolCancellation. A host refusal is returned as a failure.
        /// </summary>
        protected async Task<ExecuteResult<CancelResponsePayload>> ExecuteCancel(CancelRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<CancelResponsePayload>();
            try
            {
                Trace($"[PatrolModel:ExecuteCancel]");
                var oServiceInvoker = new WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<CancelRequest, CancelRequestPayload, CancelResponse, CancelResponsePayload, CancelService, CancelResponsePayload>(
                oRequestPayload,
                oResult,
                async (oResponsePayload, oExecuteResult) =>
                {
                    Trace($"[PatrolModel:ExecuteCancel:Success] Success");
                    Trace($"[PatrolModel:ExecuteCancel:Success] oResponsePayload={oResponsePayload.ForceString()}");
                    oExecuteResult.Success = true;
                    await Task.CompletedTask;
                });
                Trace($"[PatrolModel:ExecuteCancel] Invoke complete");
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:ExecuteCancel] EXEPTION E={oException}");
            }
            Trace($"[PatrolModel:ExecuteCancel] oResult={oResult}");
            return oResult;
        }

        protected async Task<ExecuteResult<CancelJobsResponsePayload>> ExecuteCancelJobs(CancelJobsRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<CancelJobsResponsePayload>();
            try
            {
                Trace($"[PatrolModel:ExecuteCancelJobs]");
                var oServiceInvoker = new WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<CancelJobsRequest, CancelJobsRequestPayload, CancelJobsResponse, CancelJobsResponsePayload, CancelJobsService, CancelJobsResponsePayload>(
                oRequestPayload,
                oResult,
                async (oResponsePayload, oExecuteResult) =>
                {
                    Trace($"[PatrolModel:ExecuteCancelJobs:Success] Success");
                    Trace($"[PatrolModel:ExecuteCancelJobs:Success] oResponsePayload={oResponsePayload.ForceString()}");
                    oExecuteResult.Success = true;
                    await Task.CompletedTask;
                });
                Trace($"[PatrolModel:ExecuteCancelJobs] Invoke complete");
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:ExecuteCancelJobs] EXEPTION E={oException}");
            }

            // A host-reported error (Executed but not Success) is treated as final, so the
            // cancel-jobs message is removed from the outbox. A call that never reached the host
            // stays unsuccessful and the message is kept for retry.
            oResult.Success = oResult.Success || oResult.Executed;

            Trace($"[PatrolModel:ExecuteCancelJobs] oResult={oResult}");
            return oResult;
        }

        /// <summary>
        /// Wraps a bare job ID in a request payload for AssignedPatrol. The outbox handlers pass
        /// their deserialized message directly to the payload overload instead.
        /// </summary>
        protected async Task<ExecuteResult<GetByIDResponsePayload>> ExecuteGetPatrolByID(long lPatrolJobID)
        {
            Trace($"[PatrolModel:ExecuteGetPatrolByID:2]");
            var oRequestPayload = new GetByIDRequestPayload();
            oRequestPayload.ID = lPatrolJobID;
            return await ExecuteGetPatrolByID(oRequestPayload);
        }

        protected async Task<ExecuteResult<GetByIDResponsePayload>> ExecuteGetPatrolByID(GetByIDRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<GetByIDResponsePayload>();
            try
            {
                Trace($"[PatrolModel:ExecuteGetPatrolByID]");
                var oServiceInvoker = new WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<GetByIDRequest, GetByIDRequestPayload, GetByIDResponse, GetByIDResponsePayload, GetByIDService, GetByIDResponsePayload>(
                oRequestPayload,
                oResult,
                async (oResponsePayload, oExecuteResult) =>
                {
                    Trace($"[PatrolModel:ExecuteGetPatrolByID:Success] Success");
                    Trace($"[PatrolModel:ExecuteGetPatrolByID:Success] oResponsePayload={oResponsePayload.ForceString()}");
                    oExecuteResult.Success = true;
                    await Task.CompletedTask;
                });
                Trace($"[PatrolModel:ExecuteGetPatrolByID] Invoke complete");
            }
            catch (Exception oException)
            {
                Trace($"[PatrolModel:ExecuteGetPatrolByID] EXEPTION E={oException}");
            }
            Trace($"[PatrolModel:ExecuteGetPatrolByID] oResult={oResult}");
            return oResult;
        }

        /// <summary>
        /// Limits alerts per job using the stored LastAlertDateTime. It returns true only when
        /// strictly more than the interval, 30 seconds by default, has passed. For example, with a
        /// last alert at 10:00:00, a check at 10:00:45 gives 45 &gt; 30 and returns true, and also
        /// asks the data model to update the stored time when bUpdateIfShouldAlert is set. A job
        /// not stored locally, or no data model, returns false.
        /// </summary>
        protected async Task<bool> ShouldAlert(long lPatrolJobID, bool bUpdateIfShouldAlert, TimeSpan? tsInterval = null)
        {
            var bShouldAlert = false;
            tsInterval ??= TimeSpan.FromSeconds(30);
            Trace($"[PatrolModel:ShouldAlert] bUpdateIfShouldAlert={bUpdateIfShouldAlert}");
            Trace($"[PatrolModel:ShouldAlert] tsInterval.Value.TotalSeconds={tsInterval.Value.TotalSeconds}");

            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
            if (null != oPatrolDataModel)
            {
                var oPatrol = await oPatrolDataModel.QueryByPatrolID(lPatrolJobID);

                if (null != oPatrol)
                {
                    // For a row still at DateTime.MinValue this span is very large, so a job that
                    // has never alerted always passes.
                    var tsSinceLastAlert = DateTime.Now - oPatrol.LastAlertDateTime;
                    Trace($"[PatrolModel:ShouldAlert] tsSinceLastAlert.TotalSeconds={tsSinceLastAlert.TotalSeconds}");

                    bShouldAlert = TimeSpan.Compare(tsSinceLastAlert, tsInterval.Value) > 0;

                    if ((bShouldAlert) && (bUpdateIfShouldAlert))
                    {
                        Trace($"[PatrolModel:ShouldAlert] Update LastAlertDateTime");
                        // The update's result is only traced, so a failed stamp still returns true
                        // and the next check within the interval may alert again.
                        bool bSuccess = await oPatrolDataModel.UpdateLastAlertDateTime(lPatrolJobID);
                        Trace($"[PatrolModel:ShouldAlert] bSuccess={bSuccess}");
                    }
                }
            }
            Trace($"[PatrolModel:ShouldAlert] bShouldAlert={bShouldAlert}");
            return bShouldAlert;
        }
        #endregion

        #region Session Closed
        /// <summary>
        /// Clears the local patrol store through Destroy when the session ends. The selection
        /// values in configuration are left unchanged.
        /// </summary>
        public async Task<bool> SessionClosed()
        {
            var bSuccess = false;
            Trace($"[PatrolModel:SessionClosed]");

            var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
            if (null != oPatrolDataModel)
            {
                bSuccess = await oPatrolDataModel.Destroy();
            }
            Trace($"[PatrolModel:SessionClosed] bSuccess={bSuccess}");
            return bSuccess;
        }
        #endregion

        #region Dump
        public async Task<bool> DumpAll()
        {
            return true;
        }
        #endregion
    }
}
