/*
 * Holds an assigned-spaces reply as a list of AssignedSpaceDataObject entries, taken from the lot
 * service's shared types.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListAssignedSpacesByLot
{
    public class ListAssignedSpacesByLotResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// The constructor creates no list, so this stays null until assigned; test for null before
        /// looping.
        /// </summary>
        public List<AssignedSpaceDataObject> List { get; set; }

        public ListAssignedSpacesByLotResponsePayload()
            : base()
        {
            Logger.Trace("[ListAssignedSpacesByLotResponsePayload:ListAssignedSpacesByLotResponsePayload]");
        }
    }
}
