/*
 * Holds a device-config reply as three lists: violation types, violations and opportunities, with
 * the last two sharing ViolationDataObject as their element type.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot
{
    public class ListDeviceConfigBySessionAndLotResponsePayload : RangerResponsePayload
    {
        public List<ViolationTypeDataObject> ViolationTypes { get; set; }
        public List<ViolationDataObject> Violations { get; set; }
        /// <summary>
        /// Shares its element type with Violations, so code written for one list also handles the
        /// other; all three lists stay null until assigned.
        /// </summary>
        public List<ViolationDataObject> Opportunities { get; set; }


        public ListDeviceConfigBySessionAndLotResponsePayload()
            : base()
        {
            Logger.Trace("[ListDeviceConfigBySessionAndLotResponsePayload:ListDeviceConfigBySessionAndLotResponsePayload]");
        }
    }
}
