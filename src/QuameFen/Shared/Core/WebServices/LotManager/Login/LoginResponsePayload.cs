using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Login
{
    /// <summary>
    /// The session opened and the company it belongs to, with the company's lots.
    /// </summary>
    public class LoginResponsePayload : RangerResponsePayload
    {
        public long SessionID { get; set; }
        public int CompanyID { get; set; }
        public string CompanyName { get; set; }
        public List<LotDataObject> Lots { get; set; }


        public LoginResponsePayload()
            : base()
        {
            Logger.Trace("[LoginResponsePayload:LoginResponsePayload]");
        }
    }
}
