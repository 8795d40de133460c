/*
 * Retrieves the notes of the currently selected stored vehicle from the host's ListNotes web
 * service. The session ID and StorageJobID both come from configuration, so the job must be
 * selected and stored before Execute runs. Notes come back in an ExecuteResult, and exceptions are
 * caught and reported as a failed result with the exception's message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.ListNotes;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Note
{
    /// <summary>
    /// The notes of the selected vehicle (the configuration's StorageJobID).
    /// </summary>
    public class NoteModel : RangerModel
    {
        public NoteModel()
            : base()
        {
            Logger.Trace("[NoteModel:NoteModel]");
        }

        public async Task<ExecuteResult<List<NoteResult>>> Execute()
        {
            ExecuteResult<List<NoteResult>> oResult = new ExecuteResult<List<NoteResult>>();

            try
            {
                Logger.Trace("[NoteModel:Execute]");

                ListNotesRequestPayload oRequestPayload = new ListNotesRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                // There is no job parameter, so the stored StorageJobID alone picks which
                // vehicle's notes are listed.
                oRequestPayload.JobID = await GetConfigurationValue<long>(ConfigurationDataModel.STORAGE_JOB_ID);

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<ListNotesRequest, ListNotesRequestPayload,
                    ListNotesResponse, ListNotesResponsePayload, ListNotesService, List<NoteResult>>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        // A null Notes list from the host becomes an empty list, which keeps the
                        // Count trace and callers free of null checks.
                        oExecuteResult.Result = oResponsePayload.Notes ?? new List<NoteResult>();
                        Logger.Trace("[NoteModel:Execute:Success] Count=" + oExecuteResult.Result.Count);

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[NoteModel:Execute] EXCEPTION E=" + E.ToString());
                // Exceptions can only arise before oResult is reassigned, so the fresh result
                // returned here has a null Result.
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[NoteModel:Execute] oResult=" + oResult?.ToString());

            return oResult;
        }
    }
}
