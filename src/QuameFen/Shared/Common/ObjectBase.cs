using BririDex.Shared.Core.Utilities;

namespace QuameFen.Shared.Common
{
    /// <summary>
    /// Base of plain objects; ToString lists the public properties for the trace log.
    /// </summary>
    public class ObjectBase
    {
        public ObjectBase()
        {
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
