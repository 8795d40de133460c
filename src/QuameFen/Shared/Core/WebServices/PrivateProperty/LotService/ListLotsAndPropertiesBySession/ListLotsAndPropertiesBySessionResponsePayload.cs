/*
 * Holds a by-session lots-and-properties reply as two lists, one of LotDataObject and one of
 * PropertyDataObject, matching the by-company reply member for member.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession
{
    public class ListLotsAndPropertiesBySessionResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// The constructor creates neither list, so both stay null until assigned; test each for
        /// null before iterating.
        /// </summary>
        public List<LotDataObject> Lots { get; set; }
        public List<PropertyDataObject> Properties { get; set; }


        public ListLotsAndPropertiesBySessionResponsePayload()
            : base()
        {
            Logger.Trace("[ListLotsAndPropertiesBySessionResponsePayload:ListLotsAndPropertiesBySessionResponsePayload]");
        }
    }
}
