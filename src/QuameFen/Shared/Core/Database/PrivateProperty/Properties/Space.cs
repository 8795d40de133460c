/*
 * A SQLite table row for a single parking space, keyed by an auto-increment internal ID, with
 * indexed SpaceID and LotID columns and numeric coordinates.
 */
using SQLite;

using BririDex.Shared.Core.Database;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
    public class Space : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int SpaceInternalID { get; set; }
        [Indexed]
        public long SpaceID { get; set; }
        [Indexed]
        public long LotID { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
