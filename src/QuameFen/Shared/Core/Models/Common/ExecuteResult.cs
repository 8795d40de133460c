using BririDex.Shared.Core.Models;

namespace QuameFen.Shared.Core.Models.Common
{
    /// <summary>
    /// Result of a model or web service call. Success is set by the caller's success handling;
    /// Executed is true once the host answered, even with an error; ErrorCode and ErrorMessage
    /// carry the host error (-100 means the session is closed).
    /// </summary>
    public class ExecuteResult : BaseExecuteResult
    {
        public bool Executed { get; set; }
        public TransactionMetaData TransactionMetaData { get; set; }


        public ExecuteResult()
            : base()
        {
            Executed = false;
        }

        public override string ToString()
        {
            return "Success=" + Success + ", Executed=" + Executed + ", ErrorCode=" + ErrorCode + ", ErrorMessage=" + (ErrorMessage ?? "");
        }
    }

    /// <summary>
    /// ExecuteResult that also carries the value produced by the call.
    /// </summary>
    public class ExecuteResult<T> : ExecuteResult
    {
        public T Result { get; set; }


        public ExecuteResult()
            : base()
        {
        }

        public override string ToString()
        {
            return base.ToString() + ", Result=" + (Result == null ? "null" : Result.ToString());
        }
    }
}
