/*
 * Sends a note for the vehicle whose job id is in the configuration's StorageJobID, which
 * SearchModel writes when a vehicle is selected. The note therefore goes to the last selected
 * vehicle, so selection has to come first. Execute builds the request from the configured session
 * and job ids and invokes the service. It reports the outcome only through Success and
 * ErrorMessage, with exceptions caught and returned as a failed result rather than thrown.
 */
using System;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.AddNote;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.AddNote
{
    /// <summary>
    /// Adds a note to the selected vehicle (the configuration's StorageJobID).
    /// </summary>
    public class AddNoteModel : RangerModel
    {
        public AddNoteModel()
            : base()
        {
            Logger.Trace("[AddNoteModel:AddNoteModel]");
        }

        public async Task<ExecuteResult> Execute(string sNoteText)
        {
            // Typed as ExecuteResult<string> to fit the invoker's generic signature but returned
            // as plain ExecuteResult. Its Result is never set.
            ExecuteResult<string> oResult = new ExecuteResult<string>();

            try
            {
                Logger.Trace("[AddNoteModel:Execute] " + StringUtilities.ForceString(sNoteText));

                AddNoteRequestPayload oRequestPayload = new AddNoteRequestPayload();
                oRequestPayload.SessionID = await GetConfigurationValue<long>(ConfigurationDataModel.SESSION_ID);
                oRequestPayload.JobID = await GetConfigurationValue<long>(ConfigurationDataModel.STORAGE_JOB_ID);
                // The text is sent as given, including empty or null; nothing here checks it.
                oRequestPayload.Note = sNoteText;

                ServiceInvoker oInvoker = new ServiceInvoker();

                oResult = await oInvoker.InvokeWebServiceMethod<AddNoteRequest, AddNoteRequestPayload,
                    AddNoteResponse, AddNoteResponsePayload, AddNoteService, string>
                    (oRequestPayload, oResult,
                    async (oResponsePayload, oExecuteResult) =>
                    {
                        Logger.Trace("[AddNoteModel:Execute:Success]");

                        oExecuteResult.Success = true;
                        await Task.CompletedTask;
                    });
            }
            catch (Exception E)
            {
                Logger.Trace("[AddNoteModel:Execute] EXCEPTION E=" + E.ToString());
                oResult.Success = false;
                oResult.ErrorMessage = E.Message;
            }
            Logger.Trace("[AddNoteModel:Execute] oResult=" + oResult?.ToString());

            return oResult;
        }
    }
}
