using System;

namespace QuameFen.Shared.Core.Models.Common
{
    /// <summary>
    /// What was sent to and received from the host in one web service call, kept for the log.
    /// StatusCode is 0 when no HTTP answer arrived.
    /// </summary>
    public class TransactionMetaData
    {
        public string Url { get; set; }
        public string RequestJson { get; set; }
        public string ResponseJson { get; set; }
        public int StatusCode { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }


        public TransactionMetaData()
        {
        }

        public override string ToString()
        {
            return "Url=" + Url + ", StatusCode=" + StatusCode + ", Elapsed=" + (EndTime - StartTime).TotalMilliseconds + "ms";
        }
    }
}
