/*
 * Body of createInventoryCheck, sent as "req": the session, a description and the lots to check.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CreateInventoryCheck
{
    public class CreateInventoryCheckRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The constructor does not create this list, so it stays null until a caller assigns one.
        /// </summary>
        public List<long> Lots { get; set; }


        public CreateInventoryCheckRequestPayload()
            : base()
        {
            Logger.Trace("[CreateInventoryCheckRequestPayload:CreateInventoryCheckRequestPayload]");
        }
    }
}
