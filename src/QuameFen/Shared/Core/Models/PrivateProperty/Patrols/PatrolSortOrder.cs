/*
 * Patrol sort orders by distance or by name, each tagged with a Description attribute; the
 * Proximity members carry the text Distance.
 */
using System.ComponentModel;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols
{
    public enum PatrolSortOrder
    {
        [Description("Distance Ascending")]
        ProximityAscending,

        [Description("Distance Descending")]
        ProximityDescending,

        [Description("Name Ascending")]
        NameAscending,
        
        [Description("Name Descending")]
        NameDescending
    }
}
