namespace BririDex.Shared.Core.Models
{
    /// <summary>
    /// Outcome of one operation: whether it succeeded and, when a host answered with an error, the
    /// host's error code and message. An ErrorCode of 0 means no error was reported.
    /// </summary>
    public class BaseExecuteResult
    {
        public bool Success { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }


        public BaseExecuteResult()
        {
            Success = false;
            ErrorCode = 0;
            ErrorMessage = null;
        }
    }
}
