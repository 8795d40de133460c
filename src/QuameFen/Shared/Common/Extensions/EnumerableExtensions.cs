using System.Collections.Generic;
using System.Linq;

namespace QuameFen.Shared.Common.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The sequence itself, or an empty one for null, so it can be used in foreach.
        /// </summary>
        public static IEnumerable<T> OrEmptyIfNull<T>(this IEnumerable<T> oValues)
        {
            return oValues ?? Enumerable.Empty<T>();
        }
    }
}
