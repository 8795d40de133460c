using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;

namespace QuameFen.Shared.Core.Extensions
{
    public static class ExecuteResultExtensions
    {
        /// <summary>
        /// Checks executeResult to see if validation failed and errorcode is nonzero.
        /// </summary>
        /// <param name="executeResult"></param>
        /// <returns>true if success=true and errorcode is not 0</returns>
        public static bool IsHostTransactionRejected(this BaseExecuteResult executeResult)
        {
            bool result = false;

            if(executeResult != null)
            {
                // Rejected means the call itself succeeded but the host still returned a non-zero
                // code. A failed call with an error code is not counted as rejected.
                result = executeResult.Success && executeResult.ErrorCode != 0;
            }

            Logger.Trace($"[ExecuteResultExtensions:IsHostTransactionRejected] rejected={result}");

            return result;
        }
    }
}
