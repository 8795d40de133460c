/*
 * Keeps a local store of assigned spaces per company lot and reads it back in a sort order the
 * user can cycle. The sort order and the current lot ID are kept as configuration values, under
 * the keys "PPAssignedSpaceListSortOrder" and "PPCompanyLotID", through the base class helpers.
 * GetAssignedSpaces reads the stored order and uses it to pick one of two queries on
 * AssignedSpaceDataModel. ExecuteListAssignedSpacesByLot calls the lot web service, deletes the
 * lot's stored rows and bulk-inserts the response through a converter, so GetAssignedSpaces sees
 * only what the last successful refresh wrote. SessionClosed hands teardown of the store to the
 * data model.
 */
#region UsingDirectives

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.PrivateProperty.AssignedSpaces;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListAssignedSpacesByLot;
using BririDex.Shared.Core.Diagnostics;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using TinyIoC;

#endregion

namespace QuameFen.Shared.Core.Models.PrivateProperty.AssignedSpaces
{
    /// <summary>
    /// Holds no state of its own: each call reads configuration again and resolves the data model
    /// again from the TinyIoC container.
    /// </summary>
    public class AssignedSpaceModel
        : RangerModel
    {
        #region Constructors, Destructors

        /// <summary>
        /// Main constructor
        /// </summary>
        public AssignedSpaceModel()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// ToggleAssignedSpaceListSortOrder
        /// </summary>
        public async Task ToggleAssignedSpaceListSortOrder()
        {
            // Starts from the validated order, so an unknown stored integer is toggled from
            // SpaceAscending rather than from that integer.
            var assignedSpaceSortOrder = await GetAssignedSpaceListSortOrder();
            Logger.Trace($"[AssignedSpaceModel:ToggleAssignedSpaceListSortOrder] Current assignedSpaceSortOrder={assignedSpaceSortOrder}");

            // Which order follows the current one, and whether the sequence wraps, is decided by
            // the Next extension.
            assignedSpaceSortOrder = assignedSpaceSortOrder.Next();

            // Stored as Int32 because GetAssignedSpaceListSortOrder reads an Int32 and checks it
            // against the enum; the next GetAssignedSpaces call picks up the new order.
            await SetConfigurationValue<Int32>("PPAssignedSpaceListSortOrder", (Int32)assignedSpaceSortOrder);
            Logger.Trace($"[AssignedSpaceModel:ToggleAssignedSpaceListSortOrder] New assignedSpaceSortOrder={assignedSpaceSortOrder}");
        }

        /// <summary>
        /// GetAssignedSpaceListSortOrder
        /// </summary>
        /// <returns></returns>
        public async Task<AssignedSpaceSortOrder> GetAssignedSpaceListSortOrder()
        {
            // Default used when the stored integer is not a member of AssignedSpaceSortOrder.
            var result = AssignedSpaceSortOrder.SpaceAscending;

            var iAssignedSpaceSortOrder = await GetConfigurationValue<Int32>("PPAssignedSpaceListSortOrder");
            // IsDefined is given the boxed Int32, so it matches against the enum's underlying
            // values; any integer outside them keeps the default.
            if (Enum.IsDefined(typeof(AssignedSpaceSortOrder), iAssignedSpaceSortOrder))
            {
                result = (AssignedSpaceSortOrder)iAssignedSpaceSortOrder;
            }
            Logger.Trace($"[AssignedSpaceModel:GetAssignedSpaceListSortOrder] result={result}");

            return result;
        }

        /// <summary>
        /// Get assigned spaces from current company lot.
        /// </summary>
        /// <param name="bSmartSort">Sort by space number?</param>
        /// <returns></returns>
        public async Task<List<AssignedSpace>> GetAssignedSpaces(Boolean bSmartSort = false)
        {
            // Uses the same lot key that the parameterless ExecuteListAssignedSpacesByLot
            // refreshes, so the two overloads work on the same lot.
            var lCompanyLotID = await GetConfigurationValue<Int64>("PPCompanyLotID");
            Logger.Trace("[AssignedSpaceModel:GetAssignedSpaces:2] lCompanyLotID=" + lCompanyLotID);

            return await GetAssignedSpaces(lCompanyLotID, bSmartSort);
        }

        /// <summary>
        /// GetAssignedSpaces
        /// </summary>
        /// <param name="lCompanyLotID"></param>
        /// <param name="bSmartSort">Sort by space number?</param>
        /// <returns></returns>
        public async Task<List<AssignedSpace>> GetAssignedSpaces(Int64 lCompanyLotID, Boolean bSmartSort = false)
        {
            Logger.Trace("[AssignedSpaceModel:GetAssignedSpaces] lCompanyLotID=" + lCompanyLotID);

            // Stays null when the data model does not resolve; the coalesce below turns that into
            // an empty list.
            List<AssignedSpace> oAssignedSpaces = null;

            var oAssignedSpaceDataModel = TinyIoCContainer.Current.Resolve<AssignedSpaceDataModel>();
            if (oAssignedSpaceDataModel != null)
            {
                // Worked cases: SpaceDescending gives bSortBySpace true and bSortAscending false,
                // so the by-space query runs descending; LicensePlateAscending gives false and
                // true, so the by-licence query runs ascending.
                var assignedSpaceSortOrder = await GetAssignedSpaceListSortOrder();

                // Only SpaceAscending and SpaceDescending select the by-space query. Every other order
                // goes to the by-licence query.
                Boolean bSortBySpace = assignedSpaceSortOrder == AssignedSpaceSortOrder.SpaceAscending ||
                    assignedSpaceSortOrder == AssignedSpaceSortOrder.SpaceDescending;

                // Only SpaceAscending and LicensePlateAscending request ascending order. Every other
                // order is passed as descending to whichever query was chosen.
                Boolean bSortAscending = assignedSpaceSortOrder == AssignedSpaceSortOrder.SpaceAscending ||
                    assignedSpaceSortOrder == AssignedSpaceSortOrder.LicensePlateAscending;

                Logger.Trace($"[AssignedSpaceModel:GetAssignedSpaces] sortBySpace={bSortBySpace}, sortAscending={bSortAscending}, assignedSpaceSortOrder={assignedSpaceSortOrder}");

                if (bSortBySpace)
                {
                    oAssignedSpaces = await oAssignedSpaceDataModel.QueryAssignedSpacesByLotSortBySpace(lCompanyLotID, bSortAscending);
                }
                else
                {
                    oAssignedSpaces = await oAssignedSpaceDataModel.QueryAssignedSpacesByLotSortByLicense(lCompanyLotID, bSortAscending);
                }
            }
            // Callers always get a non-null list, whether the data model was missing or the query
            // returned null.
            oAssignedSpaces = oAssignedSpaces ?? new List<AssignedSpace>();
            Logger.Trace("[AssignedSpaceModel:GetAssignedSpaces] oAssignedSpaces=" + oAssignedSpaces.JoinSafe(","));
            return oAssignedSpaces;
        }

        /// <summary>
        /// Refresh assigned spaces for company lot ID.
        /// </summary>
        /// <returns></returns>
        public async Task<ExecuteResult<ListAssignedSpacesByLotResponsePayload>> ExecuteListAssignedSpacesByLot()
        {
            // Same configuration key that GetAssignedSpaces reads, so a refresh through this
            // overload fills the rows that the parameterless read returns.
            var lCompanyLotID = await GetConfigurationValue<Int64>("PPCompanyLotID");
            Logger.Trace($"[AssignedSpaceModel:ExecuteListAssignedSpacesByLot:2] lCompanyLotID={lCompanyLotID}");

            return await ExecuteListAssignedSpacesByLot(lCompanyLotID);
        }

        /// <summary>
        /// Refresh assigned spaces for specified company lot ID.
        /// </summary>
        /// <param name="companyLotID"></param>
        /// <returns></returns>
        public async Task<ExecuteResult<ListAssignedSpacesByLotResponsePayload>> ExecuteListAssignedSpacesByLot(Int64 companyLotID)
        {
            // Created before the try so that something is returned even when the invocation
            // throws; in that case the caller gets this object as it stood.
            var oResult = new ExecuteResult<ListAssignedSpacesByLotResponsePayload>();
            try
            {
                Logger.Trace("[AssignedSpaceModel:ExecuteListAssignedSpacesByLot]");

                var oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

                // Session and company IDs are only read and logged here, and the session ID only
                // as whether it is nonzero; neither goes into the request payload.
                var lSessionID = await oConfigDB.Get<Int64>("SessionID");
                var lCompanyID = await oConfigDB.Get<Int64>("CompanyID");
                Logger.Trace("[AssignedSpaceModel:ExecuteListAssignedSpacesByLot] lSessionID set=" + (lSessionID != 0));
                Logger.Trace("[AssignedSpaceModel:ExecuteListAssignedSpacesByLot] lCompanyID=" + lCompanyID);

                // The request carries only the lot ID passed in.
                var oRequestPayload = new ListAssignedSpacesByLotRequestPayload
                {
                    ID = companyLotID
                };

                var oServiceInvoker = new ServiceInvoker();
                // The callback gets the response payload and the result object, and sets Success
                // on that object; when it runs is decided by InvokeWebServiceMethod. The object
                // the invoker returns replaces oResult.
                oResult = await oServiceInvoker.InvokeWebServiceMethod<ListAssignedSpacesByLotRequest,
                    ListAssignedSpacesByLotRequestPayload, ListAssignedSpacesByLotResponse,
                    ListAssignedSpacesByLotResponsePayload, ListAssignedSpacesByLotService,
                    ListAssignedSpacesByLotResponsePayload>(oRequestPayload, oResult,
                    async (ListAssignedSpacesByLotResponsePayload oResponsePayload,
                        ExecuteResult<ListAssignedSpacesByLotResponsePayload> oExecuteResult) =>
                    {
                        Logger.Trace("[AssignedSpaceModel:ExecuteListAssignedSpacesByLot] Successful");

                        Logger.Trace("[AssignedSpaceModel:ExecuteListAssignedSpacesByLot] oResponsePayload=" + oResponsePayload);

                        var oAssignedSpaceDataModel = TinyIoCContainer.Current.Resolve<AssignedSpaceDataModel>();
                        if (oAssignedSpaceDataModel != null)
                        {
                            // Deleting first makes the refresh replace the lot's rows instead of
                            // adding a second copy of each space next to the old ones.
                            await oAssignedSpaceDataModel.DeleteByLot(companyLotID);

                            // Each item of the response list is mapped by the Convert method of a
                            // converter bound to this lot, and Success takes Populate's Boolean as
                            // is.
                            var bBulkInsert = await oAssignedSpaceDataModel.Populate(oResponsePayload.List,
                                new AssignedSpaceConverterForBulkInsert(companyLotID).Convert);
                            Logger.Trace($"[AssignedSpaceModel:ExecuteListAssignedSpacesByLot] bBulkInsert={bBulkInsert}");

                            oExecuteResult.Success = bBulkInsert;
                        }
                        // If the data model did not resolve, Success was not set in this callback
                        // and is logged as the invoker left it.
                        Logger.Trace($"[AssignedSpaceModel:ExecuteListAssignedSpacesByLot] oExecuteResult.Success={oExecuteResult.Success}");
                    });

                Logger.Trace("[AssignedSpaceModel:ExecuteListAssignedSpacesByLot] Invoke complete");
            }
            catch (Exception E)
            {
                // The exception is logged and not rethrown, so callers learn of a failure only
                // through the returned result.
                Logger.Trace("[AssignedSpaceModel:ExecuteListAssignedSpacesByLot] EXEPTION E=" + E);
            }
            Logger.Trace("[AssignedSpaceModel:ExecuteListAssignedSpacesByLot] oResult=" + oResult);
            return oResult;
        }

        /// <summary>
        /// Session closed.
        /// </summary>
        /// <returns></returns>
        public async Task<Boolean> SessionClosed()
        {
            // Stays false when the data model does not resolve; otherwise the Boolean from Destroy
            // is returned unchanged.
            var bSuccess = false;
            Logger.Trace("[AssignedSpaceModel:SessionClosed]");

            var oAssignedSpaceDataModel = TinyIoCContainer.Current.Resolve<AssignedSpaceDataModel>();
            if (oAssignedSpaceDataModel != null)
            {
                bSuccess = await oAssignedSpaceDataModel.Destroy();
            }

            Logger.Trace("[AssignedSpaceModel:SessionClosed] bSuccess=" + bSuccess);
            return bSuccess;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// AssignedSpaceConverter
        /// </summary>
        protected class AssignedSpaceConverterForBulkInsert
        {
            #region AutoProperties

            /// <summary>
            /// CompanyLotID
            /// </summary>
            private Int64 CompanyLotID { get; set; }

            #endregion

            #region Constructors, Destructors

            /// <summary>
            /// Main constructor
            /// </summary>
            public AssignedSpaceConverterForBulkInsert(Int64 companyLotId)
            {
                // Runs once per refresh, because ExecuteListAssignedSpacesByLot builds one
                // converter and passes its Convert method to Populate.
                Logger.Trace($"[AssignedSpaceModel:AssignedSpaceConverterForBulkInsert:AssignedSpaceConverterForBulkInsert] CompanyLotID={companyLotId}");
                // Every row converted by this instance takes this lot ID; the ID does not come
                // from the service object.
                CompanyLotID = companyLotId;
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Converts from AssignedSpaceDataObject to AssignedSpace
            /// </summary>
            /// <param name="oAssignedSpaceDataObject"></param>
            /// <returns></returns>
            public AssignedSpace Convert(
                QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common.AssignedSpaceDataObject oAssignedSpaceDataObject)
            {
                Logger.Trace("[AssignedSpaceModel:AssignedSpaceConverterForBulkInsert:Convert]");
                // Mostly a one-to-one copy, except that the DTO's AssignedSpace member fills
                // Space. The four dates go through ToNullableLocalTime, while their string forms
                // are copied unchanged, and the two expiration strings come from the
                // AsPermitAsString members.
                return new AssignedSpace
                {
                    CompanyLotID = CompanyLotID,
                    FirstName = oAssignedSpaceDataObject.FirstName,
                    LastName = oAssignedSpaceDataObject.LastName,
                    Address1 = oAssignedSpaceDataObject.Address1,
                    Email = oAssignedSpaceDataObject.Email,
                    Phone = oAssignedSpaceDataObject.Phone,
                    License = oAssignedSpaceDataObject.License,
                    LicenseState = oAssignedSpaceDataObject.LicenseState,
                    Space = oAssignedSpaceDataObject.AssignedSpace,
                    GuestFlag = oAssignedSpaceDataObject.GuestFlag,
                    SpaceActivationDate = oAssignedSpaceDataObject.SpaceActivationDate.ToNullableLocalTime(),
                    SpaceActivationDateAsString = oAssignedSpaceDataObject.SpaceActivationDateAsString,
                    SpaceExpirationDate = oAssignedSpaceDataObject.SpaceExpirationDate.ToNullableLocalTime(),
                    SpaceExpirationDateAsPermitAsString = oAssignedSpaceDataObject.SpaceExpirationDateAsPermitAsString,
                    PlateActivationDate = oAssignedSpaceDataObject.PlateActivationDate.ToNullableLocalTime(),
                    PlateActivationDateAsString = oAssignedSpaceDataObject.PlateActivationDateAsString,
                    PlateExpirationDate = oAssignedSpaceDataObject.PlateExpirationDate.ToNullableLocalTime(),
                    PlateExpirationDateAsPermitAsString = oAssignedSpaceDataObject.PlateExpirationDateAsPermitAsString
                };
            }

            #endregion
        }
        #endregion
    }
}
