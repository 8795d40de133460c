/*
 * Pulls the current session's properties, lots and per-lot waiting and violation counts from the
 * lot web services, converts them and writes them into the local PropertyDataModel, and also asks
 * the service for the status of one license plate at one lot. Each web method reads its inputs,
 * builds a request payload and passes it, with a new ExecuteResult, to
 * ServiceInvoker.InvokeWebServiceMethod together with a callback that handles the response payload
 * and sets Success on the result. The web methods catch and log any exception and return the
 * ExecuteResult as it stands at that point. The accessor methods read stored properties and lots
 * back, the debug method logs everything stored, and SessionClosed destroys the local store.
 * Collaborators are resolved from TinyIoCContainer.Current on every call, so their registrations
 * must exist before any method runs.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.PrivateProperty.Properties;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Geolocation;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.GetPlateStatus;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Properties
{
    /// <summary>
    /// Declares no fields of its own: every call resolves ConfigurationDataModel or
    /// PropertyDataModel from the container. When PropertyDataModel cannot be resolved, the readers
    /// return null and SessionClosed returns false.
    /// </summary>
    public class PropertyModel : RangerModel
    {
        public PropertyModel() : base()
        {
        }

        #region Database Management
        public async Task<ExecuteResult<ListLotsAndPropertiesBySessionResponsePayload>> ListLotsAndPropertiesBySession()
        {
            // Created before the try so that a failure before or during the invoke still returns a
            // non-null result to the caller, carrying whatever Success value it starts with.
            ExecuteResult<ListLotsAndPropertiesBySessionResponsePayload> oResult = new ExecuteResult<ListLotsAndPropertiesBySessionResponsePayload>();
            try
            {
                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession]");

                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                // SessionID is the only value the request sends; the company ID read on the next
                // line is used only for logging.
                long lSessionID = await oConfigDB.Get<long>("SessionID");
                long lCompanyID = await oConfigDB.Get<long>("CompanyID");

                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] lSessionID=" + lSessionID.ToString());
                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] lCompanyID=" + lCompanyID.ToString());

                ListLotsAndPropertiesBySessionRequestPayload oRequestPayload = new ListLotsAndPropertiesBySessionRequestPayload();
                oRequestPayload.SessionID = lSessionID;

                ServiceInvoker oInvoker = new ServiceInvoker();
                // The six type arguments name the request wrapper, request payload, response
                // wrapper, response payload, service and result payload type. oResult goes in and
                // the invoker's return value replaces it, so the caller gets the invoker's result
                // object.
                oResult = await oInvoker.InvokeWebServiceMethod<
                                                                ListLotsAndPropertiesBySessionRequest, 
                                                                ListLotsAndPropertiesBySessionRequestPayload, 
                                                                ListLotsAndPropertiesBySessionResponse, 
                                                                ListLotsAndPropertiesBySessionResponsePayload, 
                                                                ListLotsAndPropertiesBySessionService, 
                                                                ListLotsAndPropertiesBySessionResponsePayload
                                                               >(
                                                                    oRequestPayload, 
                                                                    oResult, 
                                                                    async (ListLotsAndPropertiesBySessionResponsePayload oResponsePayload, ExecuteResult<ListLotsAndPropertiesBySessionResponsePayload> oExecuteResult) =>
                                                                    {
                                                                        // This callback is the only place in this method
                                                                        // that sets Success, and it is the point where
                                                                        // service data reaches the local database.
                                                                        Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] Successful");
                                                                        Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] oResponsePayload=" + oResponsePayload?.ToString());

                                                                        PropertyDataModel oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
                                                                        // If PropertyDataModel cannot be resolved, nothing
                                                                        // is stored and the callback leaves Success
                                                                        // untouched.
                                                                        if (oPropertyDataModel != null)
                                                                        {
                                                                            // Populate gets both collections together with the
                                                                            // two converter methods of this class as method
                                                                            // groups. Each raw PropertyDataObject and
                                                                            // LotDataObject is mapped to a Property or Lot
                                                                            // before the bulk insert.
                                                                            bool bSuccess = await oPropertyDataModel.Populate<PropertyDataObject, LotDataObject>(
                                                                                                                                                                oResponsePayload.Properties, PropertyConverterForBulkInsert,
                                                                                                                                                                oResponsePayload.Lots, LotConverterForBulkInsert
                                                                                                                                                                );
                                                                            // Success reports only what Populate returned, so a
                                                                            // delivered response whose insert fails still comes
                                                                            // back as unsuccessful.
                                                                            oExecuteResult.Success = bSuccess;
                                                                        }
                                                                    }
                                                                );
                Logger.Trace("[PatrolModel:ListLotsAndPropertiesBySession] Invoke complete");
            }
            catch (Exception oEx)
            {
                // The exception is logged and swallowed. If the invoke itself threw, the caller
                // receives the result created at the top of the method.
                Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] EXEPTION E=" + oEx.ToString());
            }

            Logger.Trace("[PropertyModel:ListLotsAndPropertiesBySession] oResult=" + oResult?.ToString());

            return oResult;
        }


        public async Task<ExecuteResult<ListLotCountsBySessionResponsePayload>> ListLotCountsBySession()
        {
            // Same shape as ListLotsAndPropertiesBySession: the result is created first and
            // survives any exception.
            ExecuteResult<ListLotCountsBySessionResponsePayload> oResult = new ExecuteResult<ListLotCountsBySessionResponsePayload>();
            try
            {
                Logger.Trace("[PropertyModel:ListLotCountsBySession]");

                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                // Only the session ID is needed here; the counts come back already grouped by
                // company lot ID.
                long lSessionID = await oConfigDB.Get<long>("SessionID");

                Logger.Trace("[PropertyModel:ListLotCountsBySession] lSessionID=" + lSessionID.ToString());

                ListLotCountsBySessionRequestPayload oRequestPayload = new ListLotCountsBySessionRequestPayload();
                oRequestPayload.SessionID = lSessionID;

                ServiceInvoker oInvoker = new ServiceInvoker();
                oResult = await oInvoker.InvokeWebServiceMethod<
                                                                ListLotCountsBySessionRequest,
                                                                ListLotCountsBySessionRequestPayload,
                                                                ListLotCountsBySessionResponse,
                                                                ListLotCountsBySessionResponsePayload,
                                                                ListLotCountsBySessionService,
                                                                ListLotCountsBySessionResponsePayload
                                                               >(
                                                                    oRequestPayload,
                                                                    oResult,
                                                                    async (ListLotCountsBySessionResponsePayload oResponsePayload, ExecuteResult<ListLotCountsBySessionResponsePayload> oExecuteResult) =>
                                                                    {
                                                                        Logger.Trace("[PropertyModel:ListLotCountsBySession] !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!!");
                                                                        Logger.Trace("[PropertyModel:ListLotCountsBySession] !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!!");
                                                                        Logger.Trace("[PropertyModel:ListLotCountsBySession] !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!! !!!");
                                                                        
                                                                        Logger.Trace("[PropertyModel:ListLotCountsBySession] Successful");
                                                                        Logger.Trace("[PropertyModel:ListLotCountsBySession] oResponsePayload=" + oResponsePayload?.ToString());

                                                                        // The lot counts are taken from the result object
                                                                        // handed to the callback, not from oResponsePayload,
                                                                        // and are mapped into local summary objects.
                                                                        List<ISummaryCount> oSummaries = new List<ISummaryCount>();
                                                                        // One timestamp is taken before the loop, so every
                                                                        // summary in this batch carries the same time
                                                                        // instead of drifting by a few ticks per lot.
                                                                        DateTime oTimestamp = DateTime.Now;
                                                                        foreach (LotWithWaitingCountDataObject o in oExecuteResult?.Result?.LotsWithWaitingCounts)
                                                                        {
                                                                            // The field names are swapped in meaning:
                                                                            // opportunityViolations feeds SummaryCountViolation
                                                                            // and waitingViolations feeds SummaryCountWaiting.
                                                                            // For example, companyLotID 12 with
                                                                            // opportunityViolations 3 and waitingViolations 5
                                                                            // becomes CompanyLotId 12, SummaryCountViolation 3,
                                                                            // SummaryCountWaiting 5.
                                                                            oSummaries.Add(
                                                                                new SimpleSummaryCount()
                                                                                {
                                                                                    CompanyLotId = o.companyLotID,
                                                                                    SummaryCountViolation = o.opportunityViolations,
                                                                                    SummaryCountWaiting = o.waitingViolations,
                                                                                    SummaryCountTimestamp = oTimestamp
                                                                                }
                                                                            );
                                                                        }

                                                                        Logger.Trace("[PropertyModel:ListLotCountsBySession] oSummaries.Count=" + oSummaries.Count.ToString());

                                                                        // An empty response skips the database call entirely
                                                                        // instead of sending an empty update.
                                                                        if (oSummaries.Count() > 0)
                                                                        {
                                                                            PropertyDataModel oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
                                                                            if (oPropertyDataModel != null)
                                                                            {
                                                                                // All summaries go to the data model in a single
                                                                                // call, each keyed by its CompanyLotId.
                                                                                await oPropertyDataModel.UpdateSummaryCountForLot(oSummaries);
                                                                            }
                                                                        }

                                                                        // Success is set to true whether or not the update
                                                                        // ran, including when the list was empty or
                                                                        // PropertyDataModel could not be resolved.
                                                                        oExecuteResult.Success = true;
                                                                    }
                                                                );

                Logger.Trace("[PatrolModel:ListLotCountsBySession] oResult=" + oResult.ToString());
                Logger.Trace("[PatrolModel:ListLotCountsBySession] Invoke complete");
            }
            catch (Exception oEx)
            {
                // As in the other web methods, the error is only traced, and the caller has to
                // inspect the returned result to learn whether anything happened.
                Logger.Trace("[PropertyModel:ListLotCountsBySession] EXEPTION E=" + oEx.ToString());
            }

            Logger.Trace("[PropertyModel:ListLotCountsBySession] oResult=" + oResult?.ToString());
            return oResult;
        }

        /// <summary>
        /// A minimal carrier that lets this class hand counts to UpdateSummaryCountForLot through
        /// the ISummaryCount interface. It is protected and nested, so only this class and its
        /// subclasses build it.
        /// </summary>
        protected class SimpleSummaryCount : ISummaryCount
        {
            public long CompanyLotId { get; set; }
            public long SummaryCountWaiting { get; set; }
            public long SummaryCountViolation { get; set; }
            public DateTime SummaryCountTimestamp { get; set; }
        }


        /// <summary>
        /// Sends the company lot ID, plate and state as they are, with no trimming or validation.
        /// Nothing is stored locally, and the caller reads the plate status from the returned
        /// result.
        /// </summary>
        public async Task<ExecuteResult<GetPlateStatusResponsePayload>> CheckPlate(long companyLotID, string licensePlate, string licenseState)
        {
            ExecuteResult<GetPlateStatusResponsePayload> oResult = new ExecuteResult<GetPlateStatusResponsePayload>();
            try
            {
                Logger.Trace($"[PropertyModel:CheckPlate] companyLotID={companyLotID}, licensePlate={licensePlate}, licenseState={licenseState}");

                GetPlateStatusRequestPayload oRequestPayload = new GetPlateStatusRequestPayload();
                oRequestPayload.CompanyLotID = companyLotID;
                oRequestPayload.License = licensePlate;
                oRequestPayload.LicenseState = licenseState;

                // The whole request is serialized for the trace, so the plate and state appear in
                // the log as well.
                Logger.Trace("[PropertyModel:CheckPlate] oRequestPayload=" + oRequestPayload.ToDebugJson());

                ServiceInvoker oInvoker = new ServiceInvoker();
                oResult = await oInvoker.InvokeWebServiceMethod<
                                                                GetPlateStatusRequest,
                                                                GetPlateStatusRequestPayload,
                                                                GetPlateStatusResponse,
                                                                GetPlateStatusResponsePayload,
                                                                GetPlateStatusService,
                                                                GetPlateStatusResponsePayload
                                                               >(
                                                                    oRequestPayload,
                                                                    oResult,
                                                                    async (GetPlateStatusResponsePayload oResponsePayload, ExecuteResult<GetPlateStatusResponsePayload> oExecuteResult) =>
                                                                    {
                                                                        Logger.Trace("[PropertyModel:CheckPlate] Successful");
                                                                        Logger.Trace("[PropertyModel:CheckPlate] oResponsePayload=" + oResponsePayload.ToDebugJson());
                                                                        // Success here only means that a payload arrived. It
                                                                        // says nothing about the status of the plate inside
                                                                        // that payload.
                                                                        oExecuteResult.Success = (oResponsePayload != null);
                                                                    }
                                                                );
                Logger.Trace("[PropertyModel:CheckPlate] Invoke complete");
            }
            catch (Exception oEx)
            {
                Logger.Trace("[PropertyModel:CheckPlate] EXEPTION E=" + oEx.ToString());
            }

            Logger.Trace("[PropertyModel:CheckPlate] oResult=" + oResult?.ToString());

            return oResult;
        }

        #endregion

        #region Database Accesors
        /// <summary>
        /// Returns the stored properties, or null when the data model cannot be resolved.
        /// </summary>
        public async Task<List<Property>> GetProperties()
        {
            Logger.Trace("[PropertyModel:GetProperties]");

            List<Property> oProperties = null;

            PropertyDataModel oPropertyModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyModel != null)
            {
                oProperties = await oPropertyModel.QueryProperties();
            }

            // The trace joins each property's ToString with no separator, and it writes "NULL!!!"
            // when the list is null.
            Logger.Trace("[PropertyModel:GetProperties] oProperties=" + (oProperties != null ? string.Concat(oProperties.Select(o => o.ToString())) : "NULL!!!"));

            return oProperties;
        }

        /// <summary>
        /// Reads every stored lot without any filter. Null handling and logging match
        /// GetProperties.
        /// </summary>
        public async Task<List<Lot>> GetLots()
        {
            Logger.Trace("[PropertyModel:GetLots]");

            List<Lot> oLots = null;

            PropertyDataModel oPropertyModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyModel != null)
            {
                oLots = await oPropertyModel.QueryLots();
            }

            Logger.Trace("[PropertyModel:GetLots] oLots=" + (oLots != null ? string.Concat(oLots.Select(o => o.ToString())) : "NULL!!!"));

            return oLots;
        }

        /// <summary>
        /// Passes the given company lot IDs straight to QueryLots. Filtering, and what happens on
        /// an empty or null list, is left to the data model.
        /// </summary>
        public async Task<List<Lot>> GetLots(List<long> companyLotIds)
        {
            Logger.Trace("[PropertyModel:GetLots:2]");

            List<Lot> oLots = null;

            PropertyDataModel oPropertyModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyModel != null)
            {
                oLots = await oPropertyModel.QueryLots(companyLotIds);
            }

            Logger.Trace("[PropertyModel:GetLots:2] oLots=" + oLots.ToDebugJson());

            return oLots;
        }

        /// <summary>
        /// Delegates to QueryUnmatchedLots with the given IDs, and returns null if the data model
        /// cannot be resolved.
        /// </summary>
        public async Task<List<Lot>> GetUnmatchedLots(List<long> companyLotIds)
        {
            Logger.Trace("[PropertyModel:GetUnmatchedLots]");

            List<Lot> oLots = null;

            PropertyDataModel oPropertyModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyModel != null)
            {
                oLots = await oPropertyModel.QueryUnmatchedLots(companyLotIds);
            }

            Logger.Trace("[PropertyModel:GetUnmatchedLots] oLots=" + oLots.ToDebugJson());

            return oLots;
        }

        /// <summary>
        /// The lot comes from the configuration value stored under "PPCompanyLotID", so the result
        /// depends on whatever ID was last saved under that key.
        /// </summary>
        public async Task<Lot> GetLot()
        {
            Logger.Trace("[PropertyModel:GetLot]");

            long lCompanyLotID = await GetConfigurationValue<long>("PPCompanyLotID");

            return await GetLot(lCompanyLotID);
        }

        /// <summary>
        /// Looks up one lot by company lot ID. It returns null when the data model is missing or
        /// the query finds nothing.
        /// </summary>
        public async Task<Lot> GetLot(long lCompanyLotID)
        {
            Lot oResult = null;

            Logger.Trace("[PropertyModel:GetLot] lCompanyLotID=" + lCompanyLotID.ToString());

            PropertyDataModel oPropertyModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyModel != null)
            {
                oResult = await oPropertyModel.QueryLot(lCompanyLotID);
            }

            // ForceString lets a null lot be logged without a separate null check.
            Logger.Trace("[PropertyModel:GetLot] oResult=" + StringUtilities.ForceString(oResult));

            return oResult;
        }
        #endregion

        #region Converters

        /// <summary>
        /// Gets used when preprocessing bulk inserts
        /// </summary>
        protected Property PropertyConverterForBulkInsert(PropertyDataObject oPropertyDataObject)
        {
            Logger.Trace("[PropertyModel:PropertyConverterForBulkInsert]");

            // Most fields are copied unchanged. physicalState is trimmed through ?. so a null
            // state stays null, and latitude and longitude go through DegreesConverter's OTA
            // conversions so that stored properties hold the converted coordinates rather than the
            // raw service values.
            Property oResult = new Property()
            {
                PropertyID = oPropertyDataObject.propertyID,
                Name = oPropertyDataObject.propertyName,
                PhysicalAddressLine1 = oPropertyDataObject.physicalAddress1,
                PhysicalCity = oPropertyDataObject.physicalCity,
                PhysicalState = oPropertyDataObject.physicalState?.Trim(),
                PhysicalZip = oPropertyDataObject.physicalZip,
                PhysicalLatitude = DegreesConverter.FromOTALatitude(oPropertyDataObject.physicalLatitude),
                PhysicalLongitude = DegreesConverter.FromOTALongitude(oPropertyDataObject.physicalLongitude),
                BusinessUnitID = oPropertyDataObject.businessUnitID,
                BusinessUnitName = oPropertyDataObject.businessUnitName, 
                CorporationID = oPropertyDataObject.corporationID, 
                CorporationName = oPropertyDataObject.corporationName
            };

            return oResult;
        }

        /// <summary>
        /// Gets used when preprocessing bulk inserts
        /// </summary>
        protected Lot LotConverterForBulkInsert(LotDataObject oLotDataObject)
        {
            Logger.Trace("[PropertyModel:LotConverterForBulkInsert]");

            // LotID takes the service's id, while CompanyLotID, CompanyID and PropertyID are
            // copied separately. That keeps a lot linked to its property and addressable by the
            // company lot ID that the count and plate calls use.
            Lot oResult = new Lot()
            {
                LotID = oLotDataObject.id,

                CompanyLotID = oLotDataObject.companyLotID,
                CompanyID = oLotDataObject.companyID,
                PropertyID = oLotDataObject.propertyID,

                Priority = oLotDataObject.priority,
                Name = oLotDataObject.name,
                AccountID = StringUtilities.ForceString(oLotDataObject.acctID),
                PatrolFlag = oLotDataObject.patrolFlag,
                PatrolPriority = oLotDataObject.patrolPriority,
                Zone = oLotDataObject.zone,
                TemporaryHoldFlag = oLotDataObject.temporaryHoldFlag,
                TemporaryHoldStartDate = oLotDataObject.temporaryHoldStartDate,
                TemporaryHoldEndDate = oLotDataObject.temporaryHoldEndDate,
                ParkingGarageFlag = oLotDataObject.parkingGarageFlag,
                ParkingGarageHeightFeet = oLotDataObject.parkingGarageHeightFeet,
                ParkingGarageHeightInches = oLotDataObject.parkingGarageHeightInches,
                PermitsRequiredFlag = oLotDataObject.permitsRequiredFlag,
                LotSecurityFlag = oLotDataObject.lotSecurityFlag,
                CamerasFlag = oLotDataObject.camerasFlag,
                GuardedFlag = oLotDataObject.guardedFlag,
                GatedFlag = oLotDataObject.gatedFlag,
                GateCode = oLotDataObject.gateCode,
                OtherSecurityFlag = oLotDataObject.otherSecurityFlag,
                TruckEntryPreferredStreet = oLotDataObject.truckEntryPreferredStreet,
                CustomerPickupPreferredLot = oLotDataObject.customerPickupPreferredLot,
                PoliceJurisdiction = oLotDataObject.policeJurisdiction,
                PoliceJurisdictionPhone = oLotDataObject.policeJurisdictionPhone,
                NumberedSpacesFlag = oLotDataObject.numberedSpacesFlag,
                NumberOfSpaces = oLotDataObject.numberOfSpaces,
                NumberOfVehicles = oLotDataObject.numberOfVehicles,
                Notes = oLotDataObject.notes,
                MappingAvailableFlag = oLotDataObject.mappingAvailableFlag,
                ScheduleDaysOfWeek = oLotDataObject.scheduleDaysOfWeek,
                SchedulePeriod = oLotDataObject.schedulePeriod,

                PhysicalAddress = oLotDataObject.physicalAddress,
                PhysicalAddress1 = oLotDataObject.physicalAddress1,
                PhysicalCity = oLotDataObject.physicalCity,
                PhysicalState = oLotDataObject.physicalState?.Trim(),
                PhysicalZip = oLotDataObject.physicalZip,
                PhysicalPhone = oLotDataObject.physicalPhone,
                PhysicalLatitude = DegreesConverter.FromOTALatitude(oLotDataObject.physicalLatitude),
                PhysicalLongitude = DegreesConverter.FromOTALongitude(oLotDataObject.physicalLongitude),
                CorporateApprovalFlag = oLotDataObject.corporateApprovalFlag,
                BusinessUnitApprovalFlag = oLotDataObject.businessUnitApprovalFlag,
                PropertyApprovalFlag = oLotDataObject.propertyApprovalFlag,
                PropertyName = oLotDataObject.propertyName,
                BusinessUnitID = oLotDataObject.businessUnitID,
                BusinessUnitName = oLotDataObject.businessUnitName,
                CorporationID = oLotDataObject.corporationID,
                CorporationName = oLotDataObject.corporationName
            };

            return oResult;
        }

        #endregion

        #region Debug Helpers

        /// <summary>
        /// Logs every stored property, lot and space, one query after another. It returns true even
        /// when the data model cannot be resolved and nothing is logged.
        /// </summary>
        public async Task<bool> DumpAll()
        {
            PropertyDataModel oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyDataModel != null)
            {
                List<Property> oProperties = await oPropertyDataModel.QueryProperties();
                Logger.Trace("[PropertyModel:DumpAll] oProperties=" + (oProperties != null ? string.Concat(oProperties.Select(o => o.ToString())) : "NULL!!!"));

                List<Lot> oLots = await oPropertyDataModel.QueryLots();
                Logger.Trace("[PropertyModel:DumpAll] oLots=" + (oLots != null ? string.Concat(oLots.Select(o => o.ToString())) : "NULL!!!"));

                List<Space> oSpaces = await oPropertyDataModel.QuerySpaces();
                Logger.Trace("[PropertyModel:DumpAll] oSpaces=" + (oSpaces != null ? string.Concat(oSpaces.Select(o => o.ToString())) : "NULL!!!"));
            }

            return true;
        }
        #endregion

        #region Lifecycle Management

        /// <summary>
        /// Called when a session is closed
        /// </summary>
        public async Task<bool> SessionClosed()
        {
            // Starts as false, so the method reports failure when no PropertyDataModel is
            // registered.
            bool bSuccess = false;

            Logger.Trace("[PropertyModel:SessionClosed]");

            PropertyDataModel oPropertyDataModel = TinyIoCContainer.Current.Resolve<PropertyDataModel>();
            if (oPropertyDataModel != null)
            {
                // Destroy clears the local property store for the closed session. Any later reads
                // see only what Destroy leaves behind until the data is populated again.
                bSuccess = await oPropertyDataModel.Destroy();
            }

            Logger.Trace("[PropertyModel:SessionClosed] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }
        #endregion
    }
}
