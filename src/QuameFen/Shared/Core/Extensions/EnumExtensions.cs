using System;
using System.Linq;

namespace QuameFen.Shared.Core.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets the next member in an Enum. If no next value, it  wraps to the beganning.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="v"></param>
        /// <returns></returns>
        public static T Next<T>(this T v) where T : struct
        {
            // GetValues lists members in value order, and default(T) is appended at the end. After
            // the last member this returns default(T), not the first declared member. A value that
            // is not a defined member runs the sequence dry, and First throws
            // InvalidOperationException.
            return Enum.GetValues(v.GetType()).Cast<T>().Concat(new[] { default(T) }).SkipWhile(e => !v.Equals(e)).Skip(1).First();
        }
        /// <summary>
        /// Gets the previous member in the Enum. If no previous value, it wraps to the end.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="v"></param>
        /// <returns></returns>
        public static T Previous<T>(this T v) where T : struct
        {
            // The list is reversed with default(T) placed in front. The wrap from the first member
            // to the last works only when that first member is default(T), i.e. has value 0.
            // Otherwise First throws.
            return Enum.GetValues(v.GetType()).Cast<T>().Concat(new[] { default(T) }).Reverse().SkipWhile(e => !v.Equals(e)).Skip(1).First();
        }
    }
}
