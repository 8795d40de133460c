/*
 * One configuration entry: Key is indexed but not unique, and Value and Default hold JSON text.
 */
using SQLite;

using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database.Configuration
{
    public class ConfigurationItem : BaseTable
    {
        /* Properties */

        [PrimaryKey]
        [AutoIncrement]
        public int ConfigurationItemId { get; set; }

        [Indexed]
        public string Key { get; set; }
        public string Value { get; set; }
        public string Default { get; set; }

        /* Constructors */

        public ConfigurationItem() : base()
        {
        }
    }
}
