using BririDex.Shared.Core.Database;

namespace QuameFen.Shared.Core.Database.Common
{
    /// <summary>
    /// Base of the app's data models. The table creation and the query, insert, update and delete
    /// helpers come from BaseDataModel; each subclass creates and drops its own tables.
    /// </summary>
    public abstract class RangerDataModel : BaseDataModel
    {
        public RangerDataModel()
            : base()
        {
        }
    }
}
