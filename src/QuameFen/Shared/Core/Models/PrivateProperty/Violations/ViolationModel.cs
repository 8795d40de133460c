/*
 * Manages vehicle violations on the device. Each user change is written to the local violation
 * store first and then queued as an outbox message. As IOutboxSender, the class later turns those
 * messages into host web service calls and applies the answers back to the store. The selected
 * violation is kept in configuration as a server ID plus an offline ID. Records made offline carry
 * a generated offline ID that comes back from the host as the historical offline ID, which links
 * them to their Dropbox files for renaming. Deleted ticketed or warning records are purged at most
 * every thirty minutes, when the list is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Extensions;
using BririDex.Shared.Core.Models;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Database.Common;
using QuameFen.Shared.Core.Database.PrivateProperty.Common;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus;
using TinyIoC;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference;
using QuameFen.Shared.Core.UI.Alert;
using Newtonsoft.Json;
using QuameFen.Shared.Core.Models.AppEvents;
using BririDex.Shared.Core.UI.Alert;
using Humanizer;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations
{
    /// <summary>
    /// Storage goes through a ViolationDataModel and host traffic goes through the
    /// OutboxBackgroundModel queue or a ServiceInvoker, each resolved from TinyIoCContainer at the
    /// point of use. Most methods test the resolved object for null and, when it is missing, skip
    /// that step and return their not-done value instead of throwing.
    /// </summary>
    public class ViolationModel : RangerModel, IOutboxSender
    {
        #region Constants
        /// <summary>
        /// The value is -1, the same number ClearSelectedViolation stores as the selected ID and
        /// OutboxViolationUpdated starts its ID from before the host record is read.
        /// </summary>
        public const long INVALID_ID = -1;
        #endregion

        // Internal Methods for Recent Updates
        protected static ViolationRecentUpdatesList m_oRecentUpdated = new ViolationRecentUpdatesList();

        // CRON
        private readonly TimeSpan CheckForIsDeletedInterval = TimeSpan.FromMinutes(30);
        /// <summary>
        /// Passed as the expiration to the purge of deleted ticketed and warning records, which
        /// CheckForIsDeletedViolations runs only once CheckForIsDeletedInterval has elapsed.
        /// </summary>
        private readonly TimeSpan DeleteIsDeletedInterval = TimeSpan.FromHours(1);
        /// <summary>
        /// Static, so the thirty-minute throttle is shared by every instance for the life of the
        /// process. It starts at DateTime.MinValue, so the first list read always runs the purge,
        /// because now minus MinValue far exceeds thirty minutes.
        /// </summary>
        private static DateTime LastCheckForIsDeleted { get; set; } = DateTime.MinValue;

        #region Constructors

        public ViolationModel()
        {
        }

        #endregion

        /// <summary>
        /// Stores the violation's server ID and offline ID as the selection, then publishes a
        /// Selected event carrying both IDs. A null violation does nothing and returns false. The
        /// event is published even when storing failed, and PublishAsync is called without await,
        /// so this method does not wait for listeners.
        /// </summary>
        public async Task<bool> SetSelectedViolation(Database.PrivateProperty.Violations.Violation oViolation)
        {
            bool bSuccess = false;
            if (oViolation != null)
            {
                Logger.Trace($"[ViolationModel:SetSelectedViolation:2] {nameof(oViolation)}={oViolation}");
                bSuccess = await SetSelectedViolation(oViolation.ViolationID, oViolation.OfflineID);
                var oViolationEventMessage = new ViolationEventMessage
                {
                    ViolationEvent = ViolationEvent.Selected,
                    ViolationID = oViolation.ViolationID,
                    OfflineID = oViolation.OfflineID
                };
                oViolationEventMessage.PublishAsync();
            }
            return bSuccess;
        }

        /// <summary>
        /// Writes the ID first and the offline ID only if that write succeeded, so a false result
        /// can leave the new ID stored beside the previous offline ID. Example: a violation created
        /// offline has ID 0 and an offline ID of G plus 32 hex digits, so GetViolation later finds
        /// it through the offline-ID branch.
        /// </summary>
        protected async Task<bool> SetSelectedViolation(long lViolationID, string sOfflineID)
        {
            bool bSuccess = false;
            Logger.Trace($"[ViolationModel:SetSelectedViolation] {nameof(lViolationID)}={lViolationID}");
            // Keys are the PersistenceKeys member names taken through nameof, so renaming a member
            // changes the stored key and loses the value saved under the old one.
            bSuccess = await this.SetConfigurationValue(nameof(PersistenceKeys.PPViolationID), lViolationID);
            if (bSuccess)
            {
                bSuccess = await this.SetConfigurationValue(nameof(PersistenceKeys.PPOfflineID), sOfflineID);
            }

            Logger.Trace($"[ViolationModel:SetSelectedViolation] {nameof(bSuccess)}={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// Resets the selection to ID -1 and an empty offline ID, in the same order and with the
        /// same stop-on-first-failure rule as the setter.
        /// </summary>
        public async Task<bool> ClearSelectedViolation()
        {
            bool bSuccess = false;
            bSuccess = await this.SetConfigurationValue<long>(nameof(PersistenceKeys.PPViolationID), -1);
            if (bSuccess)
            {
                bSuccess = await this.SetConfigurationValue<string>(nameof(PersistenceKeys.PPOfflineID), "");
            }

            Logger.Trace($"[ViolationModel:ClearSelectedViolation] {nameof(bSuccess)}={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// OutboxViolationUpdated calls this after inserting a host record. If the record's
        /// HistoricalOfflineID equals the stored selected offline ID, the selection still points at
        /// the offline copy, so it is replaced with the host record. Host records carry an empty
        /// OfflineID, so the stored pair becomes the server ID plus an empty string, and later
        /// lookups go by ID. Records whose historical offline ID is null are ignored.
        /// </summary>
        protected async Task<bool> UpdateSelectedViolation(Database.PrivateProperty.Violations.Violation oViolation)
        {
            bool bUpdated = false;
            Logger.Trace($"[ViolationModel:UpdateSelectedViolation]");
            if (oViolation != null && oViolation.HistoricalOfflineID != null)
            {
                //If earlier notification is a match on current selection, update the current selection
                var selectedOfflineId = await this.GetConfigurationValue<string>(nameof(PersistenceKeys.PPOfflineID));
                if (selectedOfflineId == oViolation.HistoricalOfflineID)
                {
                    Logger.Trace($"[ViolationModel:UpdateSelectedViolation] Match! Reset the selected violation");
                    await SetSelectedViolation(oViolation);
                    bUpdated = true;
                }
            }
            Logger.Trace($"[ViolationModel:UpdateSelectedViolation] {nameof(bUpdated)}={bUpdated}");
            return bUpdated;
        }

        /// <summary>
        /// Checks the currently selected violation, as resolved by GetViolation().
        /// </summary>
        public async Task<bool> IsViolationAssignedToDifferentDriver()
        {
            var oViolation = await GetViolation();
            return await IsViolationAssignedToDifferentDriver(oViolation);
        }

        /// <summary>
        /// Returns true only when four values are all non-empty: the device's stored driver and
        /// truck numbers, and the violation's assigned tow driver and truck numbers. Both pairs
        /// must also differ. ForceString is applied to each value first, and an empty value on
        /// either side gives false. Example: device driver 12 and truck 5 against assigned driver
        /// 40 and truck 9 gives true. Assigned driver 40 and truck 5 gives false, because the truck
        /// numbers match.
        /// </summary>
        public async Task<bool> IsViolationAssignedToDifferentDriver(Database.PrivateProperty.Violations.Violation oViolation)
        {
            bool bAssignedToDifferentDriver = false;
            Logger.Trace($"[ViolationModel:IsViolationAssignedToDifferentDriver]");
            if (oViolation != null)
            {
                var sDriverNumber = StringUtilities.ForceString(await this.GetConfigurationValue<string>(nameof(PersistenceKeys.DriverNumber)));
                var sTruckNumber = StringUtilities.ForceString(await this.GetConfigurationValue<string>(nameof(PersistenceKeys.TruckNumber)));
                Logger.Trace($"[ViolationModel:IsViolationAssignedToDifferentDriver] {nameof(sDriverNumber)}={StringUtilities.ForceString(sDriverNumber, "NULL")}");
                Logger.Trace($"[ViolationModel:IsViolationAssignedToDifferentDriver] {nameof(sTruckNumber)}={StringUtilities.ForceString(sTruckNumber, "NULL")}");
                var sAssignedDriverNumber = StringUtilities.ForceString(oViolation.TowJobAssignedDriverNumber);
                var sAssignedTruckNumber = StringUtilities.ForceString(oViolation.TowJobAssignedTruckNumber);
                Logger.Trace($"[ViolationModel:IsViolationAssignedToDifferentDriver] {nameof(sAssignedDriverNumber)}={sAssignedDriverNumber}");
                Logger.Trace($"[ViolationModel:IsViolationAssignedToDifferentDriver] {nameof(sAssignedTruckNumber)}={sAssignedTruckNumber}");
                if (sDriverNumber.Length > 0
                    && sTruckNumber.Length > 0
                    && sAssignedDriverNumber.Length > 0
                    && sAssignedTruckNumber.Length > 0
                    && !sDriverNumber.Equals(sAssignedDriverNumber)
                    && !sTruckNumber.Equals(sAssignedTruckNumber))
                {
                    bAssignedToDifferentDriver = true;
                }
            }
            Logger.Trace($"[ViolationModel:IsViolationAssignedToDifferentDriver] {nameof(bAssignedToDifferentDriver)}={bAssignedToDifferentDriver}");
            return bAssignedToDifferentDriver;
        }

        /// <summary>
        /// Builds a violation locally, stores it under its new offline ID, and queues a create
        /// message for the host; the host call itself happens later in OutboxViolationCreated.
        /// Success is set only when the queue was resolved, and the result carries an error message
        /// only when the local insert failed. Exceptions are logged and return a result whose
        /// Success was never set.
        /// </summary>
        public async Task<ExecuteResult> CreateViolation(string sVehicleYear, string sVehicleColor, string sVehicleMake, string sVehicleModel, string sLicensePlate, string sLicenceState, string sVIN, long lViolationTypeID, string sViolationTypeDescription, string sSpace, bool bIsTowNow, bool isTagged, string sDriverNotes)
        {
            ExecuteResult oResult = new ExecuteResult();
            Logger.Trace($"[ViolationModel:CreateViolation]");
            try
            {
                var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                if (oViolationDataModel != null)
                {
                    // Create the offline Violation object
                    Database.PrivateProperty.Violations.Violation oOfflineViolation = await CreateOfflineViolation(sVehicleYear, sVehicleColor, sVehicleMake, sVehicleModel, sLicensePlate, sLicenceState, sVIN, lViolationTypeID, sViolationTypeDescription, sSpace, bIsTowNow, isTagged, sDriverNotes);

                    // Insert it offline so we have it stored
                    Logger.Trace($"[ViolationModel:CreateViolation] Insert the Offline Violation");
                    // The local copy is saved before anything is queued, so the violation appears
                    // on the device before the host has seen it. The queued message is built only
                    // after a successful insert.
                    var bInserted = await oViolationDataModel.InsertOfflineViolation(oOfflineViolation);
                    Logger.Trace($"[ViolationModel:CreateViolation] {nameof(bInserted)}={bInserted}");
                    if (bInserted)
                    {
                        //The offline violation was successfully created, we now want to queue up the Submit Violation Outbox Message
                        var oRequestPayload = new ViolationCreatedOutboxMessage
                        {
                            companyID = oOfflineViolation.CompanyID,
                            companyLotID = oOfflineViolation.CompanyLotID,
                            patrolJobID = oOfflineViolation.PatrolJobID,
                            sessionID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.SessionID)),
                            violationID = null, // Should be NULL when passing to server
                            vehicleID = null, // Should be NULL when passing to server
                            clientToken = oOfflineViolation.OfflineID,
                            username = "", // N/A
                            space = sSpace ?? "",
                            isTowNow = bIsTowNow,
                            warningTaggedFlag = isTagged,
                            driverNotes = sDriverNotes ?? "",
                            vehicleYear = oOfflineViolation.VehicleYear,
                            vehicleColor = oOfflineViolation.VehicleColor,
                            vehicleMake = oOfflineViolation.VehicleMake,
                            vehicleModel = oOfflineViolation.VehicleModel,
                            license = oOfflineViolation.License,
                            licenseState = oOfflineViolation.LicenseState,
                            vin = oOfflineViolation.Vin,
                            violationTypeID = oOfflineViolation.ViolationTypeID,
                            statusTime = oOfflineViolation.CreatedDate
                        };

                        // The context carries ViolationID 0 because no server ID exists yet. The
                        // host identifies the record through clientToken, which is the offline ID
                        // and comes back on host records as HistoricalOfflineID.
                        var oOutboxContext = new ViolationOutboxContext
                        {
                            ViolationID = 0
                        };

                        // SendMessage later matches the queued message by its type name and hands
                        // it to OutboxViolationCreated. When no outbox is registered, the local
                        // record stays but nothing is queued and Success remains unset.
                        var oBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                        if (oBackgroundModel != null)
                        {
                            oBackgroundModel.Add(oRequestPayload, oOutboxContext);
                            oResult.Success = true;
                        }
                    }
                    else
                    {
                        oResult.ErrorMessage = "Could not save Violation.  Please try again";
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:CreateViolation] EXCEPTION E={ex.ToString()}");
            }

            Logger.Trace($"[ViolationModel:CreateViolation] {nameof(oResult)}={oResult}");
            return oResult;
        }

        /// <summary>
        /// Writes the new status, one timestamp and the notes locally, then queues a status message
        /// stamped with the same time, so the host and the device record identical status times.
        /// Returns false for a null violation, an unresolved store or a failed local write.
        /// Otherwise it returns the queue result, or true from the local write when no outbox is
        /// registered.
        /// </summary>
        public async Task<bool> UpdateViolationStatus(Database.PrivateProperty.Violations.Violation oViolation, string sNewStatus, string sDriverNotes)
        {
            bool bSuccess = false;
            if (oViolation != null)
            {
                // Taken once and reused for both the local write and the queued message, so the
                // two never drift apart by the time the awaits take.
                var dStatusTime = DateTime.Now;

                var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                if (oViolationDataModel != null)
                {
                    // Update our local Database
                    bSuccess = await oViolationDataModel.UpdateViolationStatus(oViolation, sNewStatus, dStatusTime, sDriverNotes);

                    if (bSuccess)
                    {
                        // Queue an message to update it on the host 
                        var oRequestPayload = new ViolationStatusUpdateOutboxMessage
                        {
                            sessionID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.SessionID)),
                            violationID = oViolation.ViolationID,
                            status = sNewStatus,
                            statusTime = dStatusTime,
                            driverNotes = sDriverNotes
                        };

                        var oOutboxContext = new ViolationOutboxContext
                        {
                            ViolationID = oViolation.ViolationID
                        };

                        var oBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                        if (oBackgroundModel != null)
                        {
                            // The queue's result replaces the local result, so true here means the
                            // row was written and the message was accepted.
                            bSuccess = oBackgroundModel.Add(oRequestPayload, oOutboxContext);
                        }
                    }
                }
            }
            Logger.Trace($"[ViolationModel:UpdateViolationStatus] {nameof(bSuccess)}={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// True only when all three checks pass: the stored credentials type is 1, the violation is
        /// towable, and IsHookedTowStatusWithDroppedFee reports false for it. Towability is tested
        /// only inside the credentials branch, so for other session types it stays false without
        /// being checked. A null violation gives false.
        /// </summary>
        public async Task<bool> IsTowJobStatusUpdatable(Database.PrivateProperty.Violations.Violation oViolation)
        {
            bool bUpdatable = false;
            bool isDriverSession = false;
            bool isTowable = false;
            bool isNotHookedWithDroppedFee = false;
            //Determine if user is a driver
            if (await GetConfigurationValue<int>(nameof(PersistenceKeys.SessionCredentialsType)) == 1)
            {
                isDriverSession = true;
                if (oViolation != null && oViolation.IsTowable())
                {
                    isTowable = true;
                }
            }
            if (oViolation != null && !oViolation.IsHookedTowStatusWithDroppedFee())
            {
                isNotHookedWithDroppedFee = true;
            }
            bUpdatable = isDriverSession && isTowable && isNotHookedWithDroppedFee;
            Logger.Trace($"[ViolationModel:IsTowJobStatusUpdatable] {nameof(isDriverSession)}={isDriverSession}, {nameof(isTowable)}={isTowable}, {nameof(isNotHookedWithDroppedFee)}={isNotHookedWithDroppedFee}");
            Logger.Trace($"[ViolationModel:IsTowJobStatusUpdatable] {nameof(bUpdatable)}={bUpdatable}");
            return bUpdatable;
        }

        /// <summary>
        /// Same local-then-queue flow as UpdateViolationStatus, for the first tow job. The local
        /// write keeps every argument, but the queued message filters two of them: the dropped fee
        /// is sent only for status 1005, and the lot ID only for status 1018; both are null
        /// otherwise. Example: status 1005 with fee 25 and lot 7 sends fee 25 and a null lot.
        /// Status 1018 with the same inputs sends lot 7 and a null fee.
        /// </summary>
        public async Task<bool> UpdateTowJobStatus(Database.PrivateProperty.Violations.Violation oViolation, long lStatusID, string sBootID, string sDroppedFee, long? lLotID, string sTicketNumber, string sDriverNotes)
        {
            bool bSuccess = false;
            if (oViolation != null)
            {
                var dStatusTime = DateTime.Now;

                var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                if (oViolationDataModel != null)
                {
                    // Update our local Database
                    bSuccess = await oViolationDataModel.UpdateViolationTowJobStatus(oViolation, lStatusID, dStatusTime, sBootID, sDroppedFee, lLotID, sTicketNumber, sDriverNotes);

                    if (bSuccess)
                    {
                        // Queue an message to update it on the host 
                        var oRequestPayload = new ViolationTowJobStatusUpdateOutboxMessage
                        {
                            sessionID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.SessionID)),
                            violationID = oViolation.ViolationID,
                            towJobStatusID = lStatusID,
                            towJobStatusTime = dStatusTime,
                            towJobBootID = sBootID,
                            towJobDroppedFee = (lStatusID == 1005 ? sDroppedFee : null),
                            towJobLotID = (lStatusID == 1018 ? lLotID : null),
                            towJobTicketNumber = sTicketNumber,
                            DriverNotes = sDriverNotes
                        };

                        var oOutboxContext = new ViolationOutboxContext
                        {
                            ViolationID = oViolation.ViolationID
                        };

                        var oBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                        if (oBackgroundModel != null)
                        {
                            bSuccess = oBackgroundModel.Add(oRequestPayload, oOutboxContext);
                        }
                    }
                }
            }
            Logger.Trace($"[ViolationModel:UpdateTowJobStatus] {nameof(bSuccess)}={bSuccess}");
            return bSuccess;
        }

        /// <summary>
        /// Second-tow-job version of UpdateTowJobStatus. The queued message also sets towJobID to
        /// the violation's TowJobSecondJobID. OutboxViolationTowJobStatusUpdate compares that ID
        /// with the stored record to route the host's answer to the second job; the first-job
        /// message leaves the field unset. The booting fee is sent as the unbooted fee, and only
        /// for status 1005.
        /// </summary>
        public async Task<bool> UpdateTowJobSecondStatus(
            Database.PrivateProperty.Violations.Violation violation,
            long statusID,
            string bootID,
            string bootingFee,
            string ticketNumber,
            string driverNotes
        )
        {
            var success = false;

            if (violation != null)
            {
                var statusTime = DateTime.Now;

                var viewModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();

                if (viewModel != null)
                {
                    success = await viewModel.UpdateViolationTowJobSecondStatus(violation, statusID, statusTime, bootID, bootingFee, ticketNumber, driverNotes);

                    if (success)
                    {
                        var payload = new ViolationTowJobStatusUpdateOutboxMessage
                        {
                            towJobID = violation.TowJobSecondJobID,
                            violationID = violation.ViolationID,
                            sessionID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.SessionID)),
                            towJobStatusID = statusID,
                            towJobStatusTime = statusTime,
                            towJobBootID = bootID,
                            towJobUnbootedFee = (statusID == 1005 ? bootingFee : null),
                            towJobTicketNumber = ticketNumber,
                            DriverNotes = driverNotes
                        };

                        var context = new ViolationOutboxContext
                        {
                            ViolationID = violation.ViolationID
                        };

                        var backgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();

                        if (backgroundModel != null)
                        {
                            success = backgroundModel.Add(payload, context);
                        }
                    }
                }
            }

            Logger.Trace($"[ViolationModel:UpdateTowJobSecondStatus] {nameof(success)}={success}");

            return success;
        }

        /// <summary>
        /// Writes the edited vehicle, plate, case and space fields locally and queues a detail
        /// message. Tow-now and driver notes are not parameters; they are read from the passed
        /// violation object, so the message sends whatever that object holds. Success is set only
        /// from the queue; a null violation, a missing store, a failed write or a missing queue
        /// leaves it unset.
        /// </summary>
        public async Task<ExecuteResult> UpdateViolationDetail(Database.PrivateProperty.Violations.Violation oViolation, string sVehicleYear, string sVehicleColor, string sVehicleMake, string sVehicleModel, string sVIN, string sLicensePlate, string sLicenseState, string sCaseNumber, string sSpaceLandmark, bool isTagged)
        {
            ExecuteResult oResult = new ExecuteResult();
            if (oViolation != null)
            {
                var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                if (oViolationDataModel != null)
                {
                    bool bUpdated = await oViolationDataModel.UpdateViolationDetail(oViolation, sVehicleYear, sVehicleColor, sVehicleMake, sVehicleModel, sVIN, sLicensePlate, sLicenseState, sCaseNumber, sSpaceLandmark, isTagged);
                    if (bUpdated)
                    {
                        // Now that the database has been updated, queue an update to inform the host.
                        var oUpdatePayload = new ViolationDetailUpdateOutboxMessage
                        {
                            violationID = oViolation.ViolationID,
                            vehicleYear = sVehicleYear,
                            vehicleColor = sVehicleColor,
                            vehicleMake = sVehicleMake,
                            vehicleModel = sVehicleModel,
                            vin = sVIN,
                            license = sLicensePlate,
                            licenseState = sLicenseState,
                            caseNumber = sCaseNumber,
                            space = sSpaceLandmark,
                            warningTaggedFlag = isTagged,
                            isTowNow = oViolation.IsTowNow,
                            driverNotes = oViolation.DriverNotes,
                        };

                        var oOutboxContext = new ViolationOutboxContext
                        {
                            ViolationID = oViolation.ViolationID
                        };

                        var oBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                        if (oBackgroundModel != null)
                        {
                            oResult.Success = oBackgroundModel.Add(oUpdatePayload, oOutboxContext);
                        }
                    }
                }
            }
            Logger.Trace($"[ViolationModel:SaveDocumentReference] {nameof(oResult)}={oResult}");
            return oResult;
        }

        /// <summary>
        /// Queues a document reference for an existing violation without touching the local store.
        /// Source and path must both be non-null, or nothing is queued and false is returned. The
        /// text fields go through ForceString before sending. The session ID comes from the caller
        /// rather than from configuration.
        /// </summary>
        public async Task<bool> SaveDocumentReference(string sSource, string sPath, long lViolationID, long lSessionID, string sDescription, string sLabel)
        {
            bool bStored = false;
            if (sSource != null && sPath != null)
            {
                // Queue an update to inform the host.
                var oUpdatePayload = new ViolationSaveDocumentReferenceOutboxMessage
                {
                    description = sDescription.ForceString(),
                    label = sLabel.ForceString(),
                    location = 1, // Dropbox
                    path = sPath.ForceString(),
                    sessionID = lSessionID,
                    violationID = lViolationID
                };

                var oOutboxContext = new ViolationOutboxContext
                {
                    ViolationID = lViolationID
                };

                var oBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                if (oBackgroundModel != null)
                {
                    bStored = oBackgroundModel.Add(oUpdatePayload, oOutboxContext);
                }
            }
            Logger.Trace($"[ViolationModel:SaveDocumentReference] bSuccess={bStored}");
            return bStored;
        }

        /// <summary>
        /// Resolves the selected violation first; if none is found, the overload returns false.
        /// </summary>
        public async Task<bool> UpdateLastApprovedSignatureDateTime()
        {
            var oViolation = await GetViolation();
            return await UpdateLastApprovedSignatureDateTime(oViolation);
        }

        /// <summary>
        /// Only the local store is changed; nothing is queued for the host.
        /// </summary>
        public async Task<bool> UpdateLastApprovedSignatureDateTime(Database.PrivateProperty.Violations.Violation oViolation)
        {
            bool bUpdated = false;
            if (oViolation != null)
            {
                var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                if (oViolationDataModel != null)
                {
                    bUpdated = await oViolationDataModel.UpdateLastApprovedSignatureDateTime(oViolation.ViolationID);
                }
            }
            return bUpdated;
        }

        /// <summary>
        /// Local-only flag used by the smart sort in GetViolations. Host records arrive with
        /// IsPinned false from ViolationConverter, and this method queues nothing for the host.
        /// </summary>
        public async Task<bool> UpdatePinned(Database.PrivateProperty.Violations.Violation oViolation, bool isPinned)
        {
            bool bUpdated = false;

            if (oViolation != null)
            {
                var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                if (oViolationDataModel != null)
                {
                    bUpdated = await oViolationDataModel.UpdatePinned(oViolation.ViolationID, isPinned);
                }
            }

            return bUpdated;
        }

        #region Notification Queue Callbacks

        /// <summary>
        /// Entry point for a host notice that a violation changed. It records the ID in the shared
        /// recent-updates list, then queues a fetch message carrying only the ID.
        /// OutboxViolationUpdated later fetches the full record and applies it. Returns true once
        /// the message is handed to Add, whatever Add reports. Exceptions are logged and give
        /// false.
        /// </summary>
        public async Task<bool> EnqueueViolationUpdated(long lViolationID)
        {
            bool bHandled = false;
            try
            {
                // Add the ViolationID to the recently updated queue
                Logger.Trace($"[ViolationModel:EnqueueViolationUpdated] {nameof(lViolationID)}={lViolationID}");
                // Recorded before the store is resolved, so the ID is tracked even when queuing
                // later fails.
                m_oRecentUpdated.RecentlyUpdated(lViolationID);
                Logger.Trace($"[ViolationModel:EnqueueViolationUpdated] Added to Recent List");
                var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                if (oViolationDataModel != null)
                {
                    //Queue a request for the Violation
                    Logger.Trace($"[ViolationModel:EnqueueViolationUpdated] Request the Violation");
                    var oRequestPayload = new ViolationUpdatedOutboxMessage
                    {
                        ID = lViolationID,
                    };

                    var oContext = new ViolationOutboxContext
                    {
                        ViolationID = lViolationID,
                    };

                    var oBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
                    if (oBackgroundModel != null)
                    {
                        oBackgroundModel.Add(oRequestPayload, oContext);
                        bHandled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:EnqueueViolationUpdated] EXCEPTION E={ex.ToString()}");
            }
            Logger.Trace($"[ViolationModel:EnqueueViolationUpdated] {nameof(bHandled)}={bHandled}");
            return bHandled;
        }

        #endregion 

        #region Internal/Private Functions

        /// <summary>
        /// Produces G followed by the GUID's 32 hexadecimal digits without hyphens, 33 characters
        /// in all. The value is sent to the host as clientToken. It is the key that later ties the
        /// offline record and its Dropbox files to the server record.
        /// </summary>
        protected string GenerateOfflineID()
        {
            return "G" + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Fills a new record from configuration (company, lot and patrol IDs) and from the
        /// caller's fields. The record starts with status NEW, ViolationID 0 and an empty
        /// historical offline ID, and CreatedDate and StatusTime share one timestamp. Nothing is
        /// stored here; CreateViolation inserts the record.
        /// </summary>
        protected async Task<Database.PrivateProperty.Violations.Violation> CreateOfflineViolation(string sVehicleYear, string sVehicleColor, string sVehicleMake, string sVehicleModel, string sLicensePlate, string sLicenceState, string sVIN, long lViolationTypeID, string sViolationTypeDescription, string sSpace, bool bIsTowNow, bool isTagged, string sDriverNotes)
        {
            Database.PrivateProperty.Violations.Violation oViolation = new Database.PrivateProperty.Violations.Violation();
            var dNow = DateTime.Now;
            oViolation.CompanyID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.CompanyID));
            oViolation.CompanyLotID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.PPCompanyLotID));
            oViolation.PatrolJobID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.PPPatrolJobID));
            oViolation.CreatedDate = dNow;
            oViolation.Status = "NEW";
            oViolation.StatusTime = dNow;
            // ViolationID 0 marks the record as not yet known to the host. GetViolation relies on
            // 0 to fall back to the offline-ID lookup when this record is selected.
            oViolation.ViolationID = 0;
            // Each call yields a fresh ID, so every created violation sends its own clientToken.
            oViolation.OfflineID = GenerateOfflineID();
            oViolation.HistoricalOfflineID = "";
            // Fields chosen from user navigation
            oViolation.VehicleYear = sVehicleYear;
            oViolation.VehicleColor = sVehicleColor;
            oViolation.VehicleMake = sVehicleMake;
            oViolation.VehicleModel = sVehicleModel;
            oViolation.VehicleDescription = oViolation.GenerateVehicleDescription();
            oViolation.License = sLicensePlate;
            oViolation.LicenseState = sLicenceState;
            oViolation.Vin = sVIN;
            oViolation.ViolationTypeID = lViolationTypeID;
            oViolation.ViolationDescription = sViolationTypeDescription;
            oViolation.Space = sSpace;
            oViolation.IsTowNow = bIsTowNow;
            oViolation.WarningTaggedFlag = isTagged;
            oViolation.DriverNotes = sDriverNotes;
            Logger.Trace($"[ViolationModel:CreateOfflineViolation] {nameof(oViolation)}={oViolation}");
            return oViolation;
        }

        /// <summary>
        /// Removes the Dropbox background files tied to an offline ID and returns the count the
        /// background model reports. A blank or whitespace ID does nothing and returns 0. The work
        /// runs synchronously and is wrapped in a completed task.
        /// </summary>
        public Task<int> DeleteFilesForOfflineViolation(string offlineID)
        {
            var iDeletedCount = 0;
            Logger.Trace($"[ViolationModel:DeleteFilesForOfflineViolation]");
            if (!string.IsNullOrWhiteSpace(offlineID))
            {
                var oDropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
                if (oDropboxBackgroundModel != null)
                {
                    Logger.Trace($"[ViolationModel:DeleteFilesForOfflineViolation] Delete Dropbox Files");
                    iDeletedCount = oDropboxBackgroundModel.DeleteFilesForOfflineViolation(offlineID);
                }
            }
            Logger.Trace($"[ViolationModel:DeleteFilesForOfflineViolation] {nameof(iDeletedCount)}={iDeletedCount}");
            return Task.FromResult(iDeletedCount);
        }

        /// <summary>
        /// Uses the host record's HistoricalOfflineID, since that is the offline ID the files were
        /// saved under. A null violation passes null and 0, which the overload rejects.
        /// </summary>
        public async Task<int> RenameFilesForOfflineViolation(Database.PrivateProperty.Violations.Violation oViolation)
        {
            return await RenameFilesForOfflineViolation(oViolation?.HistoricalOfflineID, oViolation?.ViolationID ?? 0);
        }

        /// <summary>
        /// Requires both an offline ID and a non-zero server ID; otherwise it returns 0. The count
        /// comes from the Dropbox background model, which does the renaming.
        /// </summary>
        public Task<int> RenameFilesForOfflineViolation(string offlineId, long violationId)
        {
            var iRenamedCount = 0;
            Logger.Trace($"[ViolationModel:RenameFilesForOfflineViolation] {nameof(offlineId)}={offlineId}, {nameof(violationId)}={violationId}");
            if (!string.IsNullOrWhiteSpace(offlineId) && violationId != 0)
            {
                var oDropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
                if (oDropboxBackgroundModel != null)
                {
                    Logger.Trace($"[ViolationModel:RenameFilesForOfflineViolation] Rename Dropbox Files");
                    iRenamedCount = oDropboxBackgroundModel.RenameFilesForOfflineViolation(offlineId, violationId);
                }
            }
            Logger.Trace($"[ViolationModel:RenameFilesForOfflineViolation] {nameof(iRenamedCount)}={iRenamedCount}");
            return Task.FromResult(iRenamedCount);
        }

        /// <summary>
        /// Works on the selected violation; if none is found, the null-safe arguments make the
        /// overload only log and return.
        /// </summary>
        public async Task RecoverFilesForOfflineViolation()
        {
            var oViolation = await GetViolation();
            await RecoverFilesForOfflineViolation(oViolation?.HistoricalOfflineID, oViolation?.ViolationID ?? 0);
        }

        /// <summary>
        /// Renames the offline files to the server ID. Only when at least one file was renamed does
        /// it prod the uploader and refresh the thumbnail URLs, so the renamed files are picked up.
        /// OutboxViolationCreated calls this when the patrol is unassigned or requested unassigned.
        /// </summary>
        public async Task RecoverFilesForOfflineViolation(string offlineId, long violationId)
        {
            Logger.Trace($"[ViolationModel:RecoverFilesForOfflineViolation] {nameof(offlineId)}={offlineId}, {nameof(violationId)}={violationId}");
            if (!string.IsNullOrWhiteSpace(offlineId) && violationId != 0)
            {
                //Rename all the files for drop box uploading
                var iRenameCount = await RenameFilesForOfflineViolation(offlineId, violationId);
                Logger.Trace($"[ViolationModel:RecoverFilesForOfflineViolation] {nameof(iRenameCount)}={iRenameCount}");
                if (iRenameCount > 0)
                {
                    var oDropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
                    if (oDropboxBackgroundModel != null)
                    {
                        Logger.Trace($"[ViolationModel:RecoverFilesForOfflineViolation] Tickle");
                        oDropboxBackgroundModel.TickleUploader();
                        Logger.Trace($"[ViolationModel:RecoverFilesForOfflineViolation] Full Refresh");
                        await oDropboxBackgroundModel.RefreshThumbnailUrls();
                    }
                }
            }
            else
            {
                Logger.Trace($"[ViolationModel:RecoverFilesForOfflineViolation] No Violation");
            }
            Logger.Trace($"[ViolationModel:RecoverFilesForOfflineViolation] Complete");
        }

        /// <summary>
        /// Fetches a lot's device configuration from the host. Inside the success callback it
        /// stores the lot's violation types and violations locally, then renames the Dropbox files
        /// for each returned record by its historical offline ID. Exceptions are logged, and the
        /// result object created before the call is returned.
        /// </summary>
        public async Task<ExecuteResult<ListDeviceConfigBySessionAndLotResponsePayload>> ExecuteListDeviceConfigBySessionAndLot(long lCompanyLotID)
        {
            var oResult = new ExecuteResult<ListDeviceConfigBySessionAndLotResponsePayload>();
            try
            {
                Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot]");
                // Construct a Request Payload
                var oRequestPayload = new ListDeviceConfigBySessionAndLotRequestPayload
                {
                    companyLotID = lCompanyLotID,
                    SessionID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.SessionID))
                };

                // Invoke the web service
                var oServiceInvoker = new QuameFen.Shared.Core.WebServices.Common.ServiceInvoker();
                // The six type arguments name the request wrapper, request payload, response
                // wrapper, response payload, service and result payload. The lambda receives the
                // response payload and the shared result, and runs only on a successful response.
                oResult = await oServiceInvoker.InvokeWebServiceMethod<QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot.ListDeviceConfigBySessionAndLotRequest,
                ListDeviceConfigBySessionAndLotRequestPayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot.ListDeviceConfigBySessionAndLotResponse,
                ListDeviceConfigBySessionAndLotResponsePayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot.ListDeviceConfigBySessionAndLotService,
                ListDeviceConfigBySessionAndLotResponsePayload>(
            oRequestPayload,
            oResult,
            async (oResponsePayload, oExecuteResult) =>
            {
                Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] Success");
                Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] {nameof(oResponsePayload)}={oResponsePayload}");

                // Record the ViolationTypes
                var oViolationTypes = new List<ViolationType>();
                foreach (var oViolationTypeDataObject in oResponsePayload.ViolationTypes)
                {
                    // The lot ID is passed in because the type converter takes CompanyLotID from
                    // the lot being listed, not from the host object.
                    oViolationTypes.Add(ViolationTypeConverter(oViolationTypeDataObject, lCompanyLotID));
                }
                Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] {nameof(oViolationTypes)}=" + (oViolationTypes != null ? String.Concat(oViolationTypes.Select(o => o.ToString())) : "NULL!!!"));
                var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                if (oViolationDataModel != null)
                {
                    // Whenever the store resolves, the violations insert below overwrites this
                    // flag, so the final Success reflects the violations write.
                    oExecuteResult.Success = await oViolationDataModel.InsertViolationTypes(lCompanyLotID, oViolationTypes);
                }
                // Record the Violations
                var oViolations = new List<Database.PrivateProperty.Violations.Violation>();
                // Violations and Opportunities may each be null and are then skipped.
                // Opportunities are converted the same way and stored in the same list, so both go
                // through one InsertViolations call.
                if (oResponsePayload.Violations != null)
                {
                    foreach (var oViolationDataObject in oResponsePayload.Violations)
                    {
                        oViolations.Add(ViolationConverter(oViolationDataObject));
                    }
                }
                if (oResponsePayload.Opportunities != null)
                {
                    foreach (var oViolationDataObject in oResponsePayload.Opportunities)
                    {
                        oViolations.Add(ViolationConverter(oViolationDataObject));
                    }
                }
                Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] {nameof(oViolations)}=" + (oViolations != null ? String.Concat(oViolations.Select(o => o.ToString())) : "NULL!!!"));
                if (oViolationDataModel != null)
                {
                    oExecuteResult.Success = await oViolationDataModel.InsertViolations(lCompanyLotID, oViolations);
                }

                var oBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
                if (oBackgroundModel != null)
                {
                    Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] Recover Dropbox Files");
                    var iTotalViolations = 0;
                    var iRenamedFiles = 0;
                    // Each record's HistoricalOfflineID and server ID go to the rename, which
                    // itself ignores blank IDs. The totals here only feed the trace log.
                    foreach (var oViolation in oViolations)
                    {
                        if (oViolation != null)
                        {
                            iRenamedFiles += oBackgroundModel.RenameFilesForOfflineViolation(oViolation.HistoricalOfflineID, oViolation.ViolationID);
                            iTotalViolations += 1;
                        }
                    }
                    Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] {nameof(iTotalViolations)}={iTotalViolations}");
                    Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] iTotalRenamed={iRenamedFiles}");
                }
                Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] oExecuteResult.Success={oExecuteResult.Success}");
            });
                Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot] Invoke complete");
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot] EXEPTION E={ex.ToString()}");
            }

            Logger.Trace($"[ViolationModel:ExecuteListDeviceConfigBySessionAndLot] {nameof(oResult)}={oResult}");
            return oResult;
        }

        /// <summary>
        /// Calls the host Save service. The callback runs on a successful response and only sets
        /// Success; the response stays in the returned result for OutboxViolationCreated to read.
        /// Exceptions are logged, and the empty result created at the start is returned.
        /// </summary>
        protected async Task<ExecuteResult<SaveResponsePayload>> ExecuteSave(SaveRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<SaveResponsePayload>();
            try
            {
                Logger.Trace($"[ViolationModel:ExecuteSave]");

                // Invoke the web service
                var oServiceInvoker = new QuameFen.Shared.Core.WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save.SaveRequest,
            SaveRequestPayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save.SaveResponse,
                SaveResponsePayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save.SaveService,
                SaveResponsePayload>(
            oRequestPayload,
            oResult,
            async (oResponsePayload, oExecuteResult) =>
            {
                Logger.Trace($"[ViolationModel:ExecuteSave:Success] Success");
                Logger.Trace($"[ViolationModel:ExecuteSave:Success] {nameof(oResponsePayload)}={oResponsePayload}");
                oExecuteResult.Success = true;
            });
                Logger.Trace($"[ViolationModel:ExecuteSave] Invoke complete");
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:ExecuteSave] EXEPTION E={ex.ToString()}");
            }

            Logger.Trace($"[ViolationModel:ExecuteSave] {nameof(oResult)}={oResult}");
            return oResult;
        }

        /// <summary>
        /// Same shape as ExecuteSave, for the SaveStatus service: a successful response sets the
        /// flag, and an exception returns the fresh result.
        /// </summary>
        protected async Task<ExecuteResult<SaveStatusResponsePayload>> ExecuteSaveStatus(SaveStatusRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<SaveStatusResponsePayload>();
            try
            {
                Logger.Trace($"[ViolationModel:ExecuteSaveStatus]");

                // Invoke the web service
                var oServiceInvoker = new QuameFen.Shared.Core.WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus.SaveStatusRequest,
                SaveStatusRequestPayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus.SaveStatusResponse,
                SaveStatusResponsePayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus.SaveStatusService,
                SaveStatusResponsePayload>(
            oRequestPayload,
            oResult,
            async (oResponsePayload, oExecuteResult) =>
            {
                Logger.Trace($"[ViolationModel:ExecuteSaveStatus:Success] Success");
                Logger.Trace($"[ViolationModel:ExecuteSaveStatus:Success] {nameof(oResponsePayload)}={oResponsePayload}");
                oExecuteResult.Success = true;
            });
                Logger.Trace($"[ViolationModel:ExecuteSaveStatus] Invoke complete");
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:ExecuteSaveStatus] EXEPTION E={ex.ToString()}");
            }

            Logger.Trace($"[ViolationModel:ExecuteSaveStatus] {nameof(oResult)}={oResult}");
            return oResult;
        }

        /// <summary>
        /// Same shape, for the single-violation fetch; OutboxViolationUpdated reads the returned
        /// Violations list and applies only its first entry.
        /// </summary>
        protected async Task<ExecuteResult<GetViolationByIDResponsePayload>> ExecuteGetViolationByID(GetViolationByIDRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<GetViolationByIDResponsePayload>();
            try
            {
                Logger.Trace($"[ViolationModel:ExecuteGetViolationByID]");

                // Invoke the web service
                var oServiceInvoker = new QuameFen.Shared.Core.WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID.GetViolationByIDRequest,
                GetViolationByIDRequestPayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID.GetViolationByIDResponse,
                GetViolationByIDResponsePayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID.GetViolationByIDService,
                GetViolationByIDResponsePayload>(
            oRequestPayload,
            oResult,
            async (oResponsePayload, oExecuteResult) =>
            {
                Logger.Trace($"[ViolationModel:ExecuteGetViolationByID:Success] Success");
                Logger.Trace($"[ViolationModel:ExecuteGetViolationByID:Success] {nameof(oResponsePayload)}={oResponsePayload}");
                oExecuteResult.Success = true;
            });
                Logger.Trace($"[ViolationModel:ExecuteGetViolationByID] Invoke complete");
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:ExecuteGetViolationByID] EXEPTION E={ex.ToString()}");
            }

            Logger.Trace($"[ViolationModel:ExecuteGetViolationByID] {nameof(oResult)}={oResult}");
            return oResult;
        }

        /// <summary>
        /// Same shape, for tow job status. OutboxViolationTowJobStatusUpdate reads Result.Status
        /// from the returned result even when Success is false.
        /// </summary>
        protected async Task<ExecuteResult<HandleTowJobStatusResponsePayload>> ExecuteHandleTowJobStatus(HandleTowJobStatusRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<HandleTowJobStatusResponsePayload>();
            try
            {
                Logger.Trace($"[ViolationModel:ExecuteHandleTowJobStatus]");

                // Invoke the web service

                var oServiceInvoker = new QuameFen.Shared.Core.WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<
                    QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus.HandleTowJobStatusRequest,
                    HandleTowJobStatusRequestPayload,
                    QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus.HandleTowJobStatusResponse,
                    HandleTowJobStatusResponsePayload,
                    QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus.HandleTowJobStatusService,
                    HandleTowJobStatusResponsePayload>(
                        oRequestPayload,
                        oResult,
                        async (oResponsePayload, oExecuteResult) =>
                        {
                            Logger.Trace($"[ViolationModel:ExecuteHandleTowJobStatus:Success] Success");
                            oExecuteResult.Success = true;
                        }
                );
                Logger.Trace($"[ViolationModel:ExecuteHandleTowJobStatus] Invoke complete");
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:ExecuteHandleTowJobStatus] EXCEPTION E={ex.ToString()}");
            }

            Logger.Trace($"[ViolationModel:ExecuteHandleTowJobStatus] {nameof(oResult)}={oResult}");
            return oResult;
        }

        /// <summary>
        /// Same shape, for the detail Update service used by OutboxViolationDetailUpdate.
        /// </summary>
        protected async Task<ExecuteResult<UpdateResponsePayload>> ExecuteUpdate(UpdateRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<UpdateResponsePayload>();
            try
            {
                Logger.Trace($"[ViolationModel:ExecuteUpdate]");


                // Invoke the web service
                var oServiceInvoker = new QuameFen.Shared.Core.WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update.UpdateRequest,
                UpdateRequestPayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update.UpdateResponse,
                UpdateResponsePayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update.UpdateService,
                UpdateResponsePayload>(
            oRequestPayload,
            oResult,
            async (oResponsePayload, oExecuteResult) =>
            {
                Logger.Trace($"[ViolationModel:ExecuteUpdate:Success] Success");
                oResult.Success = true;
            });
                Logger.Trace($"[ViolationModel:ExecuteUpdate] Invoke complete");
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:ExecuteUpdate] EXCEPTION E={ex.ToString()}");
            }

            Logger.Trace($"[ViolationModel:ExecuteUpdate] {nameof(oResult)}={oResult}");
            return oResult;
        }

        /// <summary>
        /// Same shape, for document references. OutboxViolationSaveDocumentReference reads
        /// ErrorMessage from the result to spot references the host already holds.
        /// </summary>
        protected async Task<ExecuteResult<SaveDocumentReferenceResponsePayload>> ExecuteSaveDocumentReference(SaveDocumentReferenceRequestPayload oRequestPayload)
        {
            var oResult = new ExecuteResult<SaveDocumentReferenceResponsePayload>();
            try
            {
                Logger.Trace($"[ViolationModel:ExecuteSaveDocumentReference]");

                // Invoke the web service
                var oServiceInvoker = new QuameFen.Shared.Core.WebServices.Common.ServiceInvoker();
                oResult = await oServiceInvoker.InvokeWebServiceMethod<QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference.SaveDocumentReferenceRequest,
                SaveDocumentReferenceRequestPayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference.SaveDocumentReferenceResponse,
                SaveDocumentReferenceResponsePayload,
                QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference.SaveDocumentReferenceService,
                SaveDocumentReferenceResponsePayload>(
            oRequestPayload,
            oResult,
            async (oResponsePayload, oExecuteResult) =>
            {
                Logger.Trace($"[ViolationModel:ExecuteSaveDocumentReference:Success] Success");
                oExecuteResult.Success = true;
            });
                Logger.Trace($"[ViolationModel:ExecuteSaveDocumentReference] Invoke complete");
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:ExecuteSaveDocumentReference] EXCEPTION E={ex.ToString()}");
            }

            Logger.Trace($"[ViolationModel:ExecuteSaveDocumentReference] {nameof(oResult)}={oResult}");
            return oResult;
        }

        #endregion

        #region Public Database Management (Query/Delete/Update/(Replace|Insert))

        /// <summary>
        /// Resolves the selected violation: a non-zero stored ID is looked up by ID, otherwise the
        /// stored offline ID is used. Example: right after a violation is created offline, the
        /// stored ID is 0 and the offline ID is set, so the offline lookup runs. Once
        /// UpdateSelectedViolation swaps in the host record, the ID branch runs.
        /// </summary>
        public async Task<Database.PrivateProperty.Violations.Violation> GetViolation()
        {
            Database.PrivateProperty.Violations.Violation oViolation = null;

            long lViolationID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.PPViolationID));
            if (lViolationID != 0)
            {
                Logger.Trace($"[ViolationModel:GetViolation] ViolationID={lViolationID}");
                oViolation = await GetViolation(lViolationID);
            }
            else
            {
                var sOfflineID = await this.GetConfigurationValue<string>(nameof(PersistenceKeys.PPOfflineID));
                Logger.Trace($"[ViolationModel:GetViolation] {nameof(sOfflineID)}={sOfflineID}");
                oViolation = await GetViolation(sOfflineID);
            }

            return oViolation;
        }

        /// <summary>
        /// Returns null when the store is unresolved or has no row with that ID; the trace then
        /// shows NULL!! in place of the record.
        /// </summary>
        public async Task<Database.PrivateProperty.Violations.Violation> GetViolation(long lViolationID)
        {
            Logger.Trace($"[ViolationModel:GetViolation] {nameof(lViolationID)}={lViolationID}");
            Database.PrivateProperty.Violations.Violation oViolation = null;
            var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
            if (oViolationDataModel != null)
            {
                oViolation = await oViolationDataModel.QueryViolationByViolationID(lViolationID);
            }
            Logger.Trace($"[ViolationModel:GetViolation] {nameof(oViolation)}={oViolation.ForceString("NULL!!")}");
            return oViolation;
        }

        /// <summary>
        /// Offline-ID counterpart of the ID lookup, with the same null result when nothing matches.
        /// </summary>
        protected async Task<Database.PrivateProperty.Violations.Violation> GetViolation(string sOfflineID)
        {
            Logger.Trace($"[ViolationModel:GetViolation:2] {nameof(sOfflineID)}={sOfflineID}");
            Database.PrivateProperty.Violations.Violation oViolation = null;
            var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
            if (oViolationDataModel != null)
            {
                oViolation = await oViolationDataModel.QueryViolationByOfflineID(sOfflineID);
            }
            Logger.Trace($"[ViolationModel:GetViolation:2] {nameof(oViolation)}={oViolation.ForceString("NULL!!")}");
            return oViolation;
        }

        /// <summary>
        /// Flips the stored ascending flag. GetViolations reads the flag on each call, so the next
        /// list comes back in the new order.
        /// </summary>
        public async Task ToggleViolationListSortOrder()
        {
            bool bSortOrder = await this.GetConfigurationValue<bool>(nameof(PersistenceKeys.PPViolationListSortAsc));
            Logger.Trace($"[ViolationModel:ToggleViolationListSortOrder] Current {nameof(bSortOrder)}={bSortOrder}");
            await this.SetConfigurationValue(nameof(PersistenceKeys.PPViolationListSortAsc), !bSortOrder);
            Logger.Trace($"[ViolationModel:ToggleViolationListSortOrder] New {nameof(bSortOrder)}={!bSortOrder}");
        }

        public async Task<bool> IsViolationListSortOrderAscending()
        {
            bool bSortOrder = await this.GetConfigurationValue<bool>(nameof(PersistenceKeys.PPViolationListSortAsc));
            Logger.Trace($"[ViolationModel:IsViolationListSortOrderAscending] {bSortOrder}");
            return bSortOrder;
        }

        /// <summary>
        /// Uses the stored current lot; the overload also triggers the periodic purge.
        /// </summary>
        public async Task<List<Database.PrivateProperty.Violations.Violation>> GetViolations(bool bSmartSort = false)
        {
            long lCompanyLotID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.PPCompanyLotID));
            Logger.Trace($"[ViolationModel:GetViolations:2] {nameof(lCompanyLotID)}={lCompanyLotID}");
            return await GetViolations(lCompanyLotID, bSmartSort);
        }

        /// <summary>
        /// Runs the throttled purge first, then asks the store for the lot's rows sorted by created
        /// date in the stored direction. With smart sort, tow-now rows come first, pinned rows
        /// next, and created date breaks ties in the same direction; OrderByDescending on a bool
        /// puts true before false. Example, ascending: A is tow-now at 9:00, B pinned at 8:00, C
        /// plain at 7:00, giving A, B, C even though C is oldest. A null result becomes an empty
        /// list.
        /// </summary>
        protected async Task<List<Database.PrivateProperty.Violations.Violation>> GetViolations(long lCompanyLotID, bool bSmartSort)
        {
            Logger.Trace($"[ViolationModel:GetViolations] {nameof(lCompanyLotID)}={lCompanyLotID}");
            List<Database.PrivateProperty.Violations.Violation> oViolations = null;

            // Check for recent IsDeleted violations
            await CheckForIsDeletedViolations();

            bool bSortAscendingOnCreatedDate = await IsViolationListSortOrderAscending();
            var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
            if (oViolationDataModel != null)
            {
                oViolations = await oViolationDataModel.QueryViolationsByLot(lCompanyLotID, bSortAscendingOnCreatedDate); ;
            }

            // Smart sort needs a non-empty list; otherwise the store's order is returned as is.
            if (bSmartSort && oViolations != null && oViolations.Count > 0)
            {
                if (bSortAscendingOnCreatedDate)
                {
                    oViolations = oViolations.OrderByDescending(v => v.IsTowNow).ThenByDescending(v => v.IsPinned).ThenBy(v => v.CreatedDate).ToList();
                }
                else
                {
                    oViolations = oViolations.OrderByDescending(v => v.IsTowNow).ThenByDescending(v => v.IsPinned).ThenByDescending(v => v.CreatedDate).ToList();
                }
            }

            if (oViolations == null)
            {
                oViolations = new List<Database.PrivateProperty.Violations.Violation>();
            }

            Logger.Trace($"[ViolationModel:GetViolations] {nameof(oViolations)}=" + (oViolations != null ? String.Concat(oViolations.Select(o => o.ToString())) : "NULL!!!"));
            return oViolations;
        }

        /// <summary>
        /// Reads the lot ID from configuration and delegates.
        /// </summary>
        public async Task<List<ViolationType>> GetViolationTypes()
        {
            long lCompanyLotID = await this.GetConfigurationValue<long>(nameof(PersistenceKeys.PPCompanyLotID));
            Logger.Trace($"[ViolationModel:GetViolationTypes:2] {nameof(lCompanyLotID)}={lCompanyLotID}");
            return await GetViolationTypes(lCompanyLotID);
        }

        /// <summary>
        /// Never returns null: a missing store or a null query result becomes an empty list.
        /// </summary>
        public async Task<List<ViolationType>> GetViolationTypes(long lCompanyLotID)
        {
            Logger.Trace($"[ViolationModel:GetViolationTypes] {nameof(lCompanyLotID)}={lCompanyLotID}");
            List<ViolationType> oViolationTypes = null;
            var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
            if (oViolationDataModel != null)
            {
                oViolationTypes = await oViolationDataModel.QueryViolationTypesByLot(lCompanyLotID);
            }
            if (oViolationTypes == null)
            {
                oViolationTypes = new List<ViolationType>();
            }
            Logger.Trace($"[ViolationModel:GetViolationTypes] {nameof(oViolationTypes)}=" + (oViolationTypes != null ? String.Concat(oViolationTypes.Select(o => o.ToString())) : "NULL!!!"));
            return oViolationTypes;
        }

        /// <summary>
        /// Hands the items, each exposing a company lot ID, to the store for per-item summaries,
        /// and returns an empty list instead of null.
        /// </summary>
        public async Task<List<ViolationSummary<T>>> GetViolationSummary<T>(List<T> oItems) where T : class, ICompanyLotID
        {
            Logger.Trace($"[ViolationModel:GetViolationSummary]");
            List<ViolationSummary<T>> oViolationSummaries = null;
            var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
            if (oViolationDataModel != null)
            {
                oViolationSummaries = await oViolationDataModel.QueryViolationSummary(oItems);
            }
            if (oViolationSummaries == null)
            {
                oViolationSummaries = new List<ViolationSummary<T>>();
            }
            Logger.Trace($"[ViolationModel:GetViolationSummary] {nameof(oViolationSummaries)}=" + (oViolationSummaries != null ? String.Concat(oViolationSummaries.Select(o => o.ToString())) : "NULL!!!"));
            return oViolationSummaries;
        }

        public async Task<bool> DumpAll()
        {
            var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
            return true;
        }

        #endregion

        #region IOutboxSender Implementation

        /// <summary>
        /// Outbox entry point. It picks the handler by comparing the message's type name with the
        /// full names of the six message types this class queues, and reports Sent from the
        /// handler's result. A null message or an unknown type name gives a null result and false.
        /// Every call, matched or not, is then logged as an app event with the message and the
        /// result.
        /// </summary>
        public async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
        {
            OutboxResult oOutboxResult = null;
            Logger.Trace($"[ViolationModel:SendMessage] {(nameof(oOutboxMessage))}={oOutboxMessage?.ForceString()}");
            if (oOutboxMessage != null)
            {
                if (oOutboxMessage.MessageTypeName.Equals(typeof(ViolationStatusUpdateOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxViolationStatusUpdate(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(ViolationCreatedOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxViolationCreated(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(ViolationUpdatedOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxViolationUpdated(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(ViolationSaveDocumentReferenceOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxViolationSaveDocumentReference(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(ViolationTowJobStatusUpdateOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxViolationTowJobStatusUpdate(oOutboxMessage);
                }
                else if (oOutboxMessage.MessageTypeName.Equals(typeof(ViolationDetailUpdateOutboxMessage).FullName))
                {
                    oOutboxResult = await OutboxViolationDetailUpdate(oOutboxMessage);
                }
            }
            bool bSent = oOutboxResult?.Sent ?? false;
            Logger.Trace($"[ViolationModel:SendMessage] Log to AppEvents");
            await LogAppEvent(oOutboxMessage, oOutboxResult);
            Logger.Trace($"[ViolationModel:SendMessage] {nameof(bSent)}={bSent}");
            return bSent;
        }

        #endregion

        #region Outbox Operations

        /// <summary>
        /// Sends a queued status change. A host rejection is reported through
        /// NotifyHostTransactionRejected and counted as sent, so the queue drops it; otherwise only
        /// a successful call counts as sent. The call's transaction metadata goes back in the
        /// OutboxResult in every case, and stays null if deserializing threw.
        /// </summary>
        protected async Task<OutboxResult> OutboxViolationStatusUpdate(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Logger.Trace($"[ViolationModel:OutboxViolationStatusUpdate]");

                var oOutboxContext = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
                // The stored JSON is read back as the outbox message type and passed straight to
                // ExecuteSaveStatus as its request payload.
                var oRequestPayload = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationStatusUpdateOutboxMessage>(oOutboxMessage.MessageJson);

                var oExecuteResult = await ExecuteSaveStatus(oRequestPayload);
                oMetaData = oExecuteResult.TransactionMetaData;
                if (oExecuteResult.IsHostTransactionRejected())
                {
                    NotifyHostTransactionRejected(oExecuteResult);
                    bSuccess = true;
                }
                else
                {
                    if (oExecuteResult.Success)
                    {
                        Logger.Trace($"[ViolationModel:OutboxViolationStatusUpdate] Success");
                        bSuccess = oExecuteResult.Success;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:OutboxViolationStatusUpdate] EXCEPTION E={ex.ToString()}");
            }
            Logger.Trace($"[ViolationModel:OutboxViolationStatusUpdate] {nameof(bSuccess)}={bSuccess}");
            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Submits an offline-created violation and settles the queue entry in one of three ways. A
        /// host rejection is notified and counted as sent. A host error or a disallowed status
        /// aborts: it deletes the offline record and its files, alerts the user, and also counts as
        /// sent. Otherwise the call's own Success decides, so a failure with Executed false is
        /// returned as not sent.
        /// </summary>
        protected async Task<OutboxResult> OutboxViolationCreated(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Logger.Trace($"[ViolationModel:OutboxViolationCreated]");

                var oOutboxContext = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
                var oRequestPayload = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationCreatedOutboxMessage>(oOutboxMessage.MessageJson);

                // Resolve the offline violation
                var oResult = await ExecuteSave(oRequestPayload);
                oMetaData = oResult.TransactionMetaData;

                Logger.Trace($"[ViolationModel:OutboxViolationCreated] {nameof(oResult)}={oResult}");
                if (oResult.IsHostTransactionRejected())
                {
                    NotifyHostTransactionRejected(oResult);
                    bSuccess = true;
                }
                else
                {
                    // Error code 30, which the trace calls a duplicate, is turned into success.
                    // Without this, the check below would treat it as a host error and delete the
                    // offline record.
                    if (!oResult.Success && oResult.ErrorCode == 30)
                    {
                        Logger.Trace($"[ViolationModel:OutboxViolationCreated] DUPLICATE VIOLATION. FORCE TO SUCCESS.");
                        oResult.Success = true;
                    }

                    var abort = false;
                    // The status is upper-cased before the test, so any status containing
                    // disallowed counts in any letter case, for example Disallowed-Rule. A missing
                    // result, context or status counts as false.
                    var disallowed = oResult.Result?.Context?.Status?.ToUpper().Contains("DISALLOWED") ?? false;
                    string abortMessage = null;

                    // Only failures with Executed true abort; a failure with Executed false skips
                    // both abort branches and is reported as not sent.
                    if (!oResult.Success && oResult.Executed)
                    {
                        abort = true;
                        abortMessage = $"{oResult?.ErrorMessage} ({oResult?.ErrorCode})";
                        Logger.Trace($"[ViolationModel:OutboxViolationCreated] Host returned Error");
                    }

                    if (oResult.Success && disallowed)
                    {
                        abort = true;
                        // Uses the host's first display line when Display has entries, an empty
                        // string if that line is null, and a fixed text when there are no entries.
                        abortMessage = oResult?.Result?.Display is { Count: > 0 }
                            ? oResult.Result.Display[0] ?? ""
                            : "Violation disallowed by host";
                        Logger.Trace($"[ViolationModel:OutboxViolationCreated] Host disallowed");
                    }

                    Logger.Trace($"[ViolationModel:OutboxViolationCreated] {nameof(abort)}={abort}");

                    // clientToken is the offline ID generated at creation, so it locates both the
                    // local offline record and its Dropbox files.
                    var offlineId = oRequestPayload?.clientToken;
                    Logger.Trace($"[ViolationModel:OutboxViolationCreated] {nameof(offlineId)}={offlineId}");

                    // The abort deletes the row through the store and then the Dropbox files; the
                    // files are deleted only if the store resolved.
                    if (abort)
                    {
                        Logger.Trace($"[ViolationModel:OutboxViolationCreated] ABORTED VIOLATION.  Delete the offline violation. offlineId={offlineId}");
                        var deleted = false;
                        var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                        if (oViolationDataModel != null)
                        {
                            deleted = await oViolationDataModel.DeleteOfflineViolation(offlineId);
                            await DeleteFilesForOfflineViolation(offlineId);
                        }

                        Logger.Trace($"[ViolationModel:OutboxViolationCreated] {nameof(deleted)}={deleted}");

                        // The alert is raised only when a local record was actually removed.
                        if (deleted)
                        {
                            // This error message is designed to help field supervisors to identify bad violations
                            var title = "Violation not Created";
                            var message = "Violation could not be created.\n\nReason: " + abortMessage;
                            var alertType = RangerAlertType.Home;
                            var alertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                            alertManager?.Notify(title, message, alertType, AlertPriority.Normal, true);
                        }

                        // Abort/force the queue to be cleared, as this violation did not submit successfully.
                        Logger.Trace($"[ViolationModel:OutboxViolationCreated] FORCE SUCCESS");
                        bSuccess = true;
                    }
                    else
                    {
                        if (oResult.Success)
                        {
                            // After a successful save, files are renamed to the new ID right away
                            // only when the patrol is unassigned or requested unassigned.
                            // Otherwise the rename is left to OutboxViolationUpdated and
                            // ExecuteListDeviceConfigBySessionAndLot, which both rename by
                            // HistoricalOfflineID.
                            var bIsPatrolUnassignedOrRequestedUnassigned = await new PatrolModel().IsPatrolUnassignedOrRequestedUnassigned(oRequestPayload.patrolJobID);
                            Logger.Trace($"[ViolationModel:OutboxViolationCreated] isPatrolUnassignedOrRequestedUnassigned={bIsPatrolUnassignedOrRequestedUnassigned}");
                            if (bIsPatrolUnassignedOrRequestedUnassigned)
                            {
                                var lViolationID = oResult.Result?.Context?.ID;
                                // Comparing a null long? with 0 gives false, so a missing ID skips
                                // the recovery.
                                if (lViolationID > 0)
                                {
                                    Logger.Trace($"[ViolationModel:OutboxViolationCreated] RECOVER VIOLATION - RENAME FILES NOW");
                                    await RecoverFilesForOfflineViolation(offlineId, lViolationID.Value);
                                }
                            }
                        }
                        // Here bSuccess follows the save result, so a failure that did not abort
                        // is reported as not sent.
                        bSuccess = oResult.Success;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:OutboxViolationCreated] EXCEPTION E={ex.ToString()}");
            }
            Logger.Trace($"[ViolationModel:OutboxViolationCreated] {nameof(bSuccess)}={bSuccess}");
            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Fetches a changed violation from the host and applies it locally, but only if this
        /// device should hold it: its patrol is assigned, a local row with that ID exists, or its
        /// lot is assigned. Deleted records are removed unless they are ticketed or warning; others
        /// are updated or inserted, and the user is alerted. A tow-now record alerts once.
        /// Unrelated records and empty fetches count as sent; a local failure after a good fetch
        /// returns false and writes an app event.
        /// </summary>
        protected async Task<OutboxResult> OutboxViolationUpdated(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            var bWebServiceSuccess = false;
            TransactionMetaData oMetaData = null;
            var lViolationID = -1L;
            // Numeric markers record how far processing got and are written into the app event at
            // the end. Example: 10,20,30,50,60,65,110,140,145,160,170,180 with no 150 means the
            // patrol was assigned and the insert path ran, but the insert failed.
            var oMarkers = new List<int> { };
            var bCheckForTowNowNotification = false;
            try
            {
                Logger.Trace($"[ViolationModel:OutboxViolationUpdated]");
                oMarkers.Add(10);

                var oOutboxContext = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
                var oRequestPayload = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationUpdatedOutboxMessage>(oOutboxMessage.MessageJson);

                var oResult = await ExecuteGetViolationByID(oRequestPayload);
                oMetaData = oResult.TransactionMetaData;

                oMarkers.Add(20);
                bWebServiceSuccess = oResult.Success;

                // Only the first returned violation is applied. A successful call that returns no
                // violations counts as sent below.
                if (oResult.Success && oResult.Result.Violations != null && oResult.Result.Violations.Count > 0)
                {
                    oMarkers.Add(30);
                    var oViolation = ViolationConverter(oResult.Result.Violations[0]);
                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] {nameof(oViolation)}=" + oViolation);
                    lViolationID = oViolation.ViolationID;

                    //Determine if this user is assigned to the patrol or lot. Otherwise, ignore the update completely.. host already forbid the user from performing anything for this patrol.
                    var bAssignedPatrol = false;
                    var bMatchedViolation = false;
                    var bMatchedAssignedLot = false;
                    var oPatrolModel = new PatrolModel();
                    // The checks run in order and stop at the first match: assigned patrol, then
                    // an existing local row with the same ID, then an assigned lot.
                    bAssignedPatrol = await oPatrolModel.IsPatrolAssigned(oViolation.PatrolJobID);
                    if (!bAssignedPatrol)
                    {
                        //Look for match on violation ID (used to update if moved to new patrol.. rare conditions do this in OpsCenter, and will not impact the business if we update the violation here)
                        bMatchedViolation = false;
                        var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                        if (oViolationDataModel != null)
                        {
                            var oExistingViolation = await oViolationDataModel.QueryViolationByViolationID(oViolation.ViolationID);
                            if (oExistingViolation != null)
                            {
                                bMatchedViolation = true;
                                Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Found match on ViolationID even though PatrolJobID doesn't match. Update it anyhow");
                            }
                        }
                        oMarkers.Add(40);
                    }
                    if (!bAssignedPatrol && !bMatchedViolation)
                    {
                        bMatchedAssignedLot = await oPatrolModel.IsLotAssigned(oViolation.CompanyLotID);
                        if (bMatchedAssignedLot)
                        {
                            Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Found match on CompanyLotID even though PatrolJobID doesn't match.  Update it anyhow");
                        }
                        oMarkers.Add(45);
                    }
                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] {nameof(bAssignedPatrol)}={bAssignedPatrol}, {nameof(bMatchedViolation)}={bMatchedViolation}, {nameof(bMatchedAssignedLot)}={bMatchedAssignedLot}");
                    if (bAssignedPatrol || bMatchedViolation || bMatchedAssignedLot)
                    {
                        Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Update Database");
                        oMarkers.Add(50);
                        var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                        if (oViolationDataModel != null)
                        {
                            oMarkers.Add(60);
                            var sViolationTitle = (string)null;
                            var sViolationMessage = (string)null;
                            var violationAlertType = RangerAlertType.TimedAndLogged;
                            // Files saved under the offline ID are renamed to the server ID before
                            // the local row changes; the rename does nothing when
                            // HistoricalOfflineID is blank.
                            await RenameFilesForOfflineViolation(oViolation);
                            oMarkers.Add(65);
                            Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Lookup.  oViolation.ViolationID={oViolation?.ViolationID}");
                            // Looked up again here because the earlier existence check runs only
                            // when the patrol is not assigned; this result chooses between update
                            // and insert, or between the two delete paths.
                            var oMatch = await oViolationDataModel.QueryViolationByViolationID(oViolation.ViolationID);
                            Logger.Trace($"[ViolationModel:OutboxViolationUpdated] {nameof(oMatch)}={oMatch}");
                            var bForceSuccess = false;
                            // Ticketed and warning records are kept even when the host marks them
                            // deleted, and go through update or insert. DeleteIsDeletedViolations
                            // later purges deleted records with these two statuses.
                            if (oViolation.Status == "TICKETED" || oViolation.Status == "WARNING")
                            {
                                bForceSuccess = true;
                                Logger.Trace($"[ViolationModel:OutboxViolationUpdated] OVERRIDE oViolation.Status={oViolation.Status} oViolation.StatusTime={oViolation.StatusTime?.ToOTADate()}");
                            }
                            Logger.Trace($"[ViolationModel:OutboxViolationUpdated] oViolation.IsDeleted={oViolation.IsDeleted} overrideDeleted={bForceSuccess}");
                            // Deletion goes by ID when a local row exists, and by historical
                            // offline ID otherwise; the second path also removes that offline
                            // copy's files. The store's result is only logged, and bSuccess is
                            // then set true in both branches, so the message counts as sent.
                            if (oViolation.IsDeleted && !bForceSuccess)
                            {
                                Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Remove. DELETE.");
                                oMarkers.Add(70);
                                if (oMatch != null)
                                {
                                    bSuccess = await oViolationDataModel.DeleteViolation(oViolation);
                                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Delete operation bSuccess={bSuccess}");
                                    bSuccess = true;
                                    oMarkers.Add(80);
                                }
                                else
                                {
                                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] oViolation.HistoricalOfflineID={oViolation.HistoricalOfflineID}");
                                    bSuccess = await oViolationDataModel.DeleteOfflineViolation(oViolation.HistoricalOfflineID);
                                    await DeleteFilesForOfflineViolation(oViolation.HistoricalOfflineID);
                                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Delete OFFLINE operation bSuccess={bSuccess}");
                                    bSuccess = true;
                                    oMarkers.Add(90);
                                }
                                if (bSuccess)
                                {
                                    sViolationTitle = "Violation Deleted";
                                    sViolationMessage = "A violation was deleted";
                                    // If the violation deleted is the one on screen... force a bounce by changing notification type.
                                    if (await GetConfigurationValue<long>(nameof(PersistenceKeys.PPViolationID)) == lViolationID)
                                    {
                                        Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Bounce");
                                        violationAlertType = RangerAlertType.Home;
                                    }
                                    oMarkers.Add(100);
                                }
                            }
                            else
                            {
                                // Captured for the tow-now check below, which only runs on the
                                // update or insert path.
                                bCheckForTowNowNotification = oViolation.IsTowNow;
                                oMarkers.Add(110);
                                if (oMatch != null)
                                {
                                    oMarkers.Add(120);
                                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Match Found. UPDATE.");
                                    bSuccess = await oViolationDataModel.UpdateViolation(oViolation);
                                    if (bSuccess)
                                    {
                                        sViolationTitle = "Violation Updated";
                                        sViolationMessage = "A violation was updated";
                                        oMarkers.Add(130);
                                    }
                                }
                                else
                                {
                                    oMarkers.Add(140);
                                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] No Match Found. INSERT.");
                                    // After inserting, the selection is moved from an offline copy
                                    // to this host record when their offline IDs match, even if
                                    // the insert reported failure.
                                    bSuccess = await oViolationDataModel.InsertViolation(oViolation);
                                    oMarkers.Add(145);
                                    await UpdateSelectedViolation(oViolation);
                                    if (bSuccess)
                                    {
                                        sViolationTitle = "Violation Added";
                                        sViolationMessage = "A violation was added";
                                        oMarkers.Add(150);
                                    }
                                }
                            }
                            oMarkers.Add(160);
                            //User facing notification
                            if (sViolationTitle != null && sViolationMessage != null)
                            {
                                // The alert type stays TimedAndLogged unless the deleted record is
                                // the selected one, in which case it was switched to Home above.
                                var oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                                if (oAlertManager != null)
                                {
                                    oAlertManager.Notify(sViolationTitle, $"{sViolationMessage}.  Detail:\n\nLot: {oViolation.LotName}\nVehicle: {oViolation.GetFormattedVehicleDescription("No Vehicle Description")}\nViolation: {oViolation.ViolationDescription}\nViolation ID: {oViolation.ViolationID}\n", violationAlertType, AlertPriority.Normal, true);
                                }
                            }
                            oMarkers.Add(170);
                            //Tow Now Alert
                            Logger.Trace($"[ViolationModel:OutboxViolationUpdated] TOW NOW - {nameof(bCheckForTowNowNotification)}={bCheckForTowNowNotification}");
                            if (bCheckForTowNowNotification)
                            {
                                // Reads the stored row rather than the host object, because
                                // LastTowNowAlertDateTime is device-side state. A value still
                                // equal to DateTime.MinValue means no tow-now alert has been shown
                                // yet; the alert is then raised at highest priority and the call
                                // that follows records it.
                                var vTowNow = await oViolationDataModel.QueryViolationByViolationID(oViolation.ViolationID);
                                Logger.Trace($"[ViolationModel:OutboxViolationUpdated] TOW NOW - Found record");
                                if (vTowNow != null)
                                {
                                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] TOW NOW - vTowNow.LastTowNowAlertDateTime.Ticks={vTowNow?.LastTowNowAlertDateTime.Ticks}");
                                }
                                if (vTowNow != null && vTowNow.LastTowNowAlertDateTime.Ticks == DateTime.MinValue.Ticks)
                                {
                                    var oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                                    oAlertManager.Notify("Tow Now", $"A violation has been flagged Tow Now.  Detail:\n\nLot: {vTowNow.LotName}\nVehicle: {vTowNow.GetFormattedVehicleDescription("No Vehicle Description")}\nViolation: {vTowNow.ViolationDescription}\nViolation ID: {vTowNow.ViolationID}\n", RangerAlertType.None, AlertPriority.Highest, true);

                                    var bMarked = await oViolationDataModel.UpdateLastTowNowAlertDateTime(vTowNow.ViolationID);
                                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] TOW NOW - {nameof(bMarked)}={bMarked}");
                                }
                            }
                            oMarkers.Add(180);
                            sViolationTitle = null;
                            sViolationMessage = null;
                        }
                    }
                    else
                    {
                        Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Violation not assigned to this driver");
                        // Records this device should not hold are acknowledged, so they leave the
                        // queue without any local change.
                        bSuccess = true;
                    }
                }
                else if (oResult.Success)
                {
                    Logger.Trace($"[ViolationModel:OutboxViolationUpdated] WARNING - No Violations");
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:OutboxViolationUpdated] EXCEPTION E={ex.ToString()}");
                oMarkers.Add(500);
            }
            try
            {
                //Write an app event
                if (bWebServiceSuccess && !bSuccess)
                {
                    // Written only when the host fetch succeeded but the local apply did not, with
                    // the ID and the markers. Failures while writing it are logged and do not
                    // change the returned result.
                    var oAppEventModel = new AppEventModel();
                    await oAppEventModel.Add($"Violation Update", $"{nameof(bSuccess)}={bSuccess}, {nameof(bWebServiceSuccess)}={bWebServiceSuccess}\nViolationID={lViolationID}\nMarkers={string.Join(",", oMarkers.Select(x => x))}", AppEventCategoryType.General, AppEventPriorityType.Informative);
                }
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:OutboxViolationUpdated] EXCEPTION E2={ex.ToString()}");
            }
            Logger.Trace($"[ViolationModel:OutboxViolationUpdated] {nameof(bWebServiceSuccess)}={bWebServiceSuccess}");
            Logger.Trace($"[ViolationModel:OutboxViolationUpdated] {nameof(bSuccess)}={bSuccess}");
            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Sends a queued document reference. A failure whose error message contains document
        /// already exists, in any letter case, is turned into success. Host rejections are notified
        /// and counted as sent, and any other failure is reported as not sent.
        /// </summary>
        protected async Task<OutboxResult> OutboxViolationSaveDocumentReference(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Logger.Trace($"[ViolationModel:OutboxViolationSaveDocumentReference]");

                var oOutboxContext = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
                var oRequestPayload = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationSaveDocumentReferenceOutboxMessage>(oOutboxMessage.MessageJson);

                var oResult = await ExecuteSaveDocumentReference(oRequestPayload);
                oMetaData = oResult.TransactionMetaData;
                // ForceString guards a null error message before lowering it, and this duplicate
                // test runs before the rejection test.
                if (!oResult.Success && StringUtilities.ForceString(oResult.ErrorMessage).ToLower().Contains("document already exists"))
                {
                    Logger.Trace($"[ViolationModel:OutboxViolationSaveDocumentReference] DUPLICATE DOCUMENT REFERENCE. FORCE TO SUCCESS.");
                    oResult.Success = true;
                }
                if (oResult.IsHostTransactionRejected())
                {
                    NotifyHostTransactionRejected(oResult);
                    bSuccess = true;
                }
                else
                {
                    if (oResult.Success)
                    {
                        Logger.Trace($"[ViolationModel:OutboxViolationSaveDocumentReference] Success");
                        bSuccess = oResult.Success;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:OutboxViolationSaveDocumentReference] EXCEPTION E={ex.ToString()}");
            }
            Logger.Trace($"[ViolationModel:OutboxViolationSaveDocumentReference] {nameof(bSuccess)}={bSuccess}");
            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Sends a queued tow job status and copies the host's resulting status back into the local
        /// row. The answer is accepted if the call succeeded or, failing that, if the host still
        /// returned a status with an ID above 0; either way the message counts as sent, even when
        /// no local row exists. The status time comes from the host, converted to local time,
        /// unless it equals DateTime.MinValue; then the row keeps its current tow job time.
        /// </summary>
        protected async Task<OutboxResult> OutboxViolationTowJobStatusUpdate(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Logger.Trace($"[ViolationModel:OutboxViolationTowJobStatusUpdate]");

                var oOutboxContext = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
                var oRequestPayload = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationTowJobStatusUpdateOutboxMessage>(oOutboxMessage.MessageJson);

                var oExecuteResultStatus = await ExecuteHandleTowJobStatus(oRequestPayload);
                //Update our db if the web service was successful in updating
                oMetaData = oExecuteResultStatus.TransactionMetaData;
                if (oExecuteResultStatus.IsHostTransactionRejected())
                {
                    NotifyHostTransactionRejected(oExecuteResultStatus);
                    bSuccess = true;
                }
                else
                {
                    if (oExecuteResultStatus.Success || (oExecuteResultStatus.Result != null && oExecuteResultStatus.Result.Status != null && oExecuteResultStatus.Result.Status.StatusID > 0))
                    {
                        Logger.Trace($"[ViolationModel:OutboxViolationTowJobStatusUpdate] Success");
                        Logger.Trace($"[ViolationModel:OutboxViolationTowJobStatusUpdate] {nameof(oExecuteResultStatus)}={oExecuteResultStatus}");
                        var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
                        if (oViolationDataModel != null)
                        {
                            Logger.Trace($"[ViolationModel:OutboxViolationTowJobStatusUpdate] ViolationID={oOutboxContext.ViolationID}");
                            // The row is found by the context's ViolationID, which
                            // UpdateTowJobStatus and UpdateTowJobSecondStatus set to the
                            // violation's server ID.
                            var vwViolation = await oViolationDataModel.QueryViolationByViolationID(oOutboxContext.ViolationID);
                            if (vwViolation != null)
                            {
                                Logger.Trace($"[ViolationModel:OutboxViolationTowJobStatusUpdate] oViolation={vwViolation}");

                                var jobStatusID = oExecuteResultStatus.Result.Status.StatusID;

                                var towJobStatusTime =
                                    !oExecuteResultStatus.Result.Status.StatusTime.Equals(DateTime.MinValue)
                                        ? oExecuteResultStatus.Result.Status.StatusTime.ToLocalTime()
                                        : vwViolation.TowJobStatusTime;

                                var isFirstTowJob = true;

                                // A message built by UpdateTowJobSecondStatus carries the second
                                // job's ID, so it matches TowJobSecondJobID and updates the second
                                // job. A first-job message leaves the nullable towJobID null and
                                // updates the first job. Example: second job ID 88 in both the
                                // message and the row gives isFirstTowJob false.
                                if (oRequestPayload.towJobID != null && oRequestPayload.towJobID == vwViolation.TowJobSecondJobID)
                                {
                                    isFirstTowJob = false;
                                }

                                Logger.Trace($"[ViolationModel:OutboxViolationTowJobStatusUpdate] isFirstTowJob={isFirstTowJob}");

                                var updateSuccess = false;

                                if (isFirstTowJob)
                                {
                                    // Boot, fee, lot, ticket and notes are passed as null because
                                    // only the host's status ID and time are carried over here.
                                    updateSuccess = await oViolationDataModel.UpdateViolationTowJobStatus(
                                        vwViolation,
                                        jobStatusID,
                                        towJobStatusTime,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null
                                    );
                                }
                                else
                                {
                                    updateSuccess = await oViolationDataModel.UpdateViolationTowJobSecondStatus(
                                        vwViolation,
                                        jobStatusID,
                                        towJobStatusTime,
                                        null,
                                        null,
                                        null,
                                        null
                                    );
                                }

                                Logger.Trace($"[ViolationModel:OutboxViolationTowJobStatusUpdate] updateSuccess={updateSuccess}");

                            }
                        }
                        bSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:OutboxViolationTowJobStatusUpdate] EXCEPTION E={ex.ToString()}");
            }
            Logger.Trace($"[ViolationModel:OutboxViolationTowJobStatusUpdate] {nameof(bSuccess)}={bSuccess}");
            return new OutboxResult(bSuccess, oMetaData);
        }

        /// <summary>
        /// Sends a queued detail edit. Host rejections are notified and counted as sent; otherwise
        /// the result's Success flag decides. Nothing is written locally, since
        /// UpdateViolationDetail stored the edit before queuing it.
        /// </summary>
        protected async Task<OutboxResult> OutboxViolationDetailUpdate(OutboxMessage oOutboxMessage)
        {
            var bSuccess = false;
            TransactionMetaData oMetaData = null;
            try
            {
                Logger.Trace($"[ViolationModel:OutboxViolationDetailUpdate]");

                var oOutboxContext = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
                var oRequestPayload = Newtonsoft.Json.JsonConvert.DeserializeObject<ViolationDetailUpdateOutboxMessage>(oOutboxMessage.MessageJson);

                var oResult = await ExecuteUpdate(oRequestPayload);
                oMetaData = oResult.TransactionMetaData;
                if (oResult.IsHostTransactionRejected())
                {
                    NotifyHostTransactionRejected(oResult);
                    bSuccess = true;
                }
                else
                {
                    if (oResult.Success)
                    {
                        Logger.Trace($"[ViolationModel:OutboxViolationDetailUpdate] Success");
                        bSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Trace($"[ViolationModel:OutboxViolationDetailUpdate] EXCEPTION E={ex.ToString()}");
            }
            Logger.Trace($"[ViolationModel:OutboxViolationDetailUpdate] {nameof(bSuccess)}={bSuccess}");
            return new OutboxResult(bSuccess, oMetaData);
        }

        #endregion

        #region Converters - Host Objects Into Local Database Models

        /// <summary>
        /// Maps a host record to a local row. OfflineID is empty and the host's clientToken becomes
        /// HistoricalOfflineID, which later code uses to tie the row back to its offline copy and
        /// files. Dates are converted to local time, and nullable ones stay null. Device-only
        /// fields start fresh: both alert timestamps at DateTime.MinValue and IsPinned false.
        /// </summary>
        protected Database.PrivateProperty.Violations.Violation ViolationConverter(QuameFen.Shared.Core.WebServices.PrivateProperty.Common.ViolationDataObject oViolationDataObject)
        {
            Logger.Trace($"[ViolationModel:ViolationConverter]");

            return new Database.PrivateProperty.Violations.Violation
            {
                ViolationID = oViolationDataObject.violationID,
                OfflineID = "",
                HistoricalOfflineID = oViolationDataObject.clientToken,
                LastAlertDateTime = DateTime.MinValue,

                ViolationTypeID = oViolationDataObject.violationTypeID,
                PatrolJobID = oViolationDataObject.patrolJobID,
                CompanyID = oViolationDataObject.companyID,
                CompanyLotID = oViolationDataObject.companyLotID,
                VehicleID = oViolationDataObject.vehicleID,
                SessionID = oViolationDataObject.sessionID,
                Username = oViolationDataObject.username,
                Space = oViolationDataObject.space,
                StatusTime = oViolationDataObject.statusTime.ToLocalTime(),
                Category = oViolationDataObject.category,
                DriverNotes = oViolationDataObject.driverNotes,
                Latitude = oViolationDataObject.GPS.Latitude,
                Longitude = oViolationDataObject.GPS.Longitude,
                GpsTime = oViolationDataObject.GPS.GpsTime,
                Address1 = oViolationDataObject.address1,
                City = oViolationDataObject.city,
                State = oViolationDataObject.state,
                Zip = oViolationDataObject.zip,
                VehicleYear = oViolationDataObject.vehicleYear,
                VehicleColor = oViolationDataObject.vehicleColor,
                VehicleMake = oViolationDataObject.vehicleMake,

                VehicleModel = oViolationDataObject.vehicleModel,
                Vin = oViolationDataObject.vin,
                License = oViolationDataObject.license,
                LicenseState = oViolationDataObject.licenseState,
                DisallowmentRuleID = oViolationDataObject.disallowmentRuleID,
                Status = oViolationDataObject.status,
                WarningTagRequiredFlag = oViolationDataObject.warningTagRequiredFlag,
                UserEntryFlag = oViolationDataObject.userEntryFlag,
                PreapprovalRequiredFlag = oViolationDataObject.preapprovalRequiredFlag,
                AttendanceRequiredFlag = oViolationDataObject.attendanceRequiredFlag,
                GracePeriod = oViolationDataObject.gracePeriod,
                DocumentsAvailableFlag = oViolationDataObject.documentsAvailableFlag,
                WarningTagTime = oViolationDataObject.warningTagTime.ToNullableLocalTime(),
                PreapprovalUsername = oViolationDataObject.preapprovalUsername,
                PreapprovalTime = oViolationDataObject.preapprovalTime.ToNullableLocalTime(),
                LastApprovalNoticeTime = oViolationDataObject.lastApprovalNoticeTime.ToNullableLocalTime(),
                CreatedDate = oViolationDataObject.createdDate.ToLocalTime(),
                OpportunityTime = oViolationDataObject.opportunityTime.ToNullableLocalTime(),
                OpportunityTimeCalculated = oViolationDataObject.opportunityTimeCalculated,
                CancelledTime = oViolationDataObject.cancelledTime.ToNullableLocalTime(),
                TowJobID = oViolationDataObject.towJobID,
                TowJobHostStatusID = oViolationDataObject.towJobStatusID,
                TowJobHostStatusDescription = oViolationDataObject.towJobStatus,
                TowJobAssignedDriverNumber = oViolationDataObject.towJobAssignedDriverNumber,
                TowJobAssignedDriverName = oViolationDataObject.towJobAssignedDriverName,
                TowJobAssignedTruckNumber = oViolationDataObject.towJobAssignedTruckNumber,
                IsDeleted = oViolationDataObject.isDeleted,

                LotName = oViolationDataObject.lotName,
                ViolationDescription = oViolationDataObject.violationDescription,
                JobStatus = oViolationDataObject.jobStatus,
                DriverUsername = oViolationDataObject.driverUsername,
                VehicleDescription = oViolationDataObject.vehicleDescription,
                CaseNumber = oViolationDataObject.caseNumber,
                CaseNumberTime = oViolationDataObject.caseNumberTime.ToNullableLocalTime(),
                IsTowNow = oViolationDataObject.isTowNow,
                LastTowNowAlertDateTime = DateTime.MinValue, // Client device context
                OutcomeBootingFlag = oViolationDataObject.outcomeBootingFlag,
                TowJobBootID = oViolationDataObject.bootID,
                TowJobIsDeleted = oViolationDataObject.towJobIsDeleted,
                TowJobSecondJobID = oViolationDataObject.towJobSecondID,
                TowJobSecondHostStatusID = oViolationDataObject.towJobSecondStatusID,
                TowJobSecondHostStatusDescription = oViolationDataObject.towJobSecondStatus,
                TowJobSecondIsDeleted = oViolationDataObject.towJobSecondIsDeleted,
                WarningTaggedFlag = oViolationDataObject.warningTaggedFlag,
                IsPinned = false
            };
        }

        /// <summary>
        /// Builds a local violation type. CompanyLotID comes from the lot being listed, not from
        /// the host object, so the same host type is stored once per lot.
        /// </summary>
        protected Database.PrivateProperty.Violations.ViolationType ViolationTypeConverter(QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common.ViolationTypeDataObject oViolationTypeDataObject, long lCompanyLotID)
        {
            Logger.Trace($"[ViolationModel:ViolationTypeConverter]");
            return new Database.PrivateProperty.Violations.ViolationType
            {
                ViolationTypeID = oViolationTypeDataObject.violationTypeID,
                CompanyLotID = lCompanyLotID,
                CompanyID = oViolationTypeDataObject.companyID,
                Description = oViolationTypeDataObject.description,
                Order = oViolationTypeDataObject.order,
                Category = oViolationTypeDataObject.category,
                RulesCount = oViolationTypeDataObject.rulesCount,
                LotCount = oViolationTypeDataObject.lotCount,
                WarningTagRequiredPossibly = oViolationTypeDataObject.warningTagRequiredPossibly,
                IsDeleted = oViolationTypeDataObject.isDeleted
            };
        }

        #endregion

        /// <summary>
        /// On session close, runs the violation store's Destroy and returns its result; returns
        /// false when no store is registered.
        /// </summary>
        public async Task<bool> SessionClosed()
        {
            bool bSuccess = false;
            Logger.Trace("[ViolationModel:SessionClosed]");
            var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
            if (oViolationDataModel != null)
            {
                bSuccess = await oViolationDataModel.Destroy();
            }
            Logger.Trace($"[ViolationModel:SessionClosed] {nameof(bSuccess)}={bSuccess}");
            return bSuccess;
        }

        #region CRON JOBS

        /// <summary>
        /// Throttles the purge: it runs only when at least thirty minutes have passed since the
        /// last run, then records the current time. Example: last run at 10:00; a list read at
        /// 10:20 skips, and one at 10:31 purges and sets the mark to 10:31. Skipped reads do not
        /// move the mark.
        /// </summary>
        private async Task<int> CheckForIsDeletedViolations()
        {
            var iDeleted = 0;
            var now = DateTime.Now;
            var lastChecked = now - LastCheckForIsDeleted;
            Logger.Trace($"[ViolationModel:CheckForIsDeletedViolations] {nameof(lastChecked)}={lastChecked}, {nameof(CheckForIsDeletedInterval)}={CheckForIsDeletedInterval}");
            if (lastChecked >= CheckForIsDeletedInterval)
            {
                Logger.Trace($"[ViolationModel:CheckForIsDeletedViolations] DELETE NOW");
                iDeleted = await DeleteIsDeletedViolations(DeleteIsDeletedInterval);
                LastCheckForIsDeleted = now;
            }
            Logger.Trace($"[ViolationModel:CheckForIsDeletedViolations] numDeleted={iDeleted}");
            return iDeleted;
        }

        /// <summary>
        /// Asks the store to remove deleted records whose status is TICKETED or WARNING, the two
        /// statuses OutboxViolationUpdated keeps despite deletion, passing the one-hour expiration.
        /// The store decides which records qualify and returns the count.
        /// </summary>
        private async Task<int> DeleteIsDeletedViolations(TimeSpan expiration)
        {
            var iDeleted = 0;
            Logger.Trace($"[ViolationModel:DeleteIsDeletedViolations] expiration={expiration}");
            var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
            if (oViolationDataModel != null)
            {
                iDeleted = await oViolationDataModel.DeleteOldIsDeletedViolations(new List<string> { "TICKETED", "WARNING" }, expiration);
            }
            Logger.Trace($"[ViolationModel:DeleteIsDeletedViolations] numDeleted={iDeleted}");
            return iDeleted;
        }

        #endregion

        #region Testing Support

        /// <summary>
        /// Deletes the lot's violations and violation types, attempting both even if the first
        /// fails, and returns true only when both succeed.
        /// </summary>
        public async Task<bool> DeleteViolationsAndViolationTypes(long companyLotID)
        {
            var result = false;
            Logger.Trace($"[ViolationModel:DeleteViolationsAndViolationTypes] {nameof(companyLotID)}={companyLotID}");
            var oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
            if (oViolationDataModel != null)
            {
                var isViolationsDeleted = await oViolationDataModel.DeleteViolations(companyLotID, false);
                var isViolationTypesDeleted = await oViolationDataModel.DeleteViolationTypes(companyLotID);
                Logger.Trace($"[ViolationModel:DeleteViolationsAndViolationTypes] {nameof(isViolationsDeleted)}={isViolationsDeleted}, {nameof(isViolationTypesDeleted)}={isViolationTypesDeleted}");
                result = isViolationsDeleted && isViolationTypesDeleted;
            }
            Logger.Trace($"[ViolationModel:DeleteViolationsAndViolationTypes] success={result}");
            return result;
        }

        #endregion
    }
}
