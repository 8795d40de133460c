/*
 * Joins a sequence's items with a separator. A null separator becomes "", and the sequence first
 * passes through OrEmptyIfNull.
 */
using System.Collections.Generic;
using System.Linq;
using QuameFen.Shared.Common.Extensions;

namespace QuameFen.Shared.Core.Extensions
{
    public static class IEnumerableExtensions
    {
        public static string JoinSafe<T>(this IEnumerable<T> values, string separator = ",")
        {
            return string.Join(separator ?? "", values.OrEmptyIfNull<T>());
        }
    }
}
