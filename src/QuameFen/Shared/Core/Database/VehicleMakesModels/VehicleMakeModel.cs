/*
 * Maps one make and model pair to a SQLite row keyed by an auto-incremented integer, with a
 * separate index on Make and on Model.
 */
using SQLite;
using BririDex.Shared.Core.Database;

namespace QuameFen.Shared.Core.Database.VehicleMakesModels
{
    public class VehicleMakeModel : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int VehicleMakeModelID { get; set; }

        [Indexed]
        public string Make { get; set; }

        [Indexed]
        public string Model { get; set; }
    }
}
