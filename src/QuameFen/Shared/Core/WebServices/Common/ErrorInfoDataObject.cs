using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.Common
{
    /// <summary>
    /// Host status of one call: Code 0 is success, -100 means the session is closed, any other
    /// value is an error described by Description.
    /// </summary>
    public class ErrorInfoDataObject
    {
        public int Code { get; set; }
        public string Description { get; set; }


        public ErrorInfoDataObject()
        {
            Logger.Trace("[ErrorInfoDataObject:ErrorInfoDataObject]");
        }

        public bool IsSuccess()
        {
            return Code == 0;
        }
    }
}
