/*
 * Typed wrapper pairing listInventoryChecks replies with their payload class; construction runs
 * the base constructor, then logs a trace entry, and adds no members.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListInventoryChecks
{
    /// <summary>
    /// Typed response for listInventoryChecks.
    /// </summary>
    public class ListInventoryChecksResponse : RangerResponse<ListInventoryChecksResponsePayload>
    {
        public ListInventoryChecksResponse()
            : base()
        {
            Logger.Trace("[ListInventoryChecksResponse:ListInventoryChecksResponse]");
        }
    }
}
