/*
 * Sort orders for assigned spaces, by space or by license plate, each tagged with a Description
 * attribute that holds display text readable through reflection.
 */
using System.ComponentModel;

namespace QuameFen.Shared.Core.Models.PrivateProperty.AssignedSpaces
{
    public enum AssignedSpaceSortOrder
    {
        [Description("Space Ascending")]
        SpaceAscending,

        [Description("Space Descending")]
        SpaceDescending,

        /// <summary>
        /// The Description text says Plate, while the member name says LicensePlate.
        /// </summary>
        [Description("Plate Ascending")]
        LicensePlateAscending,

        [Description("Plate Descending")]
        LicensePlateDescending
    }
}
