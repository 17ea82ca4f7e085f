// Extension methods the scripts call on ints and collections.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Client
{
    /// <summary>
    /// Both methods only forward to CommonMethod.SwapNum, so the number formatting is decided
    /// there.
    /// </summary>
    public static class ClientExtends
    {
        public static string SwapNum(this int num)
        {
            return CommonMethod.SwapNum(num);
        }

        /// <summary>
        /// Delegates to Enumerable.Any, which returns true at the first element that satisfies
        /// predicate; an empty source gives false.
        /// </summary>
        public static bool Contains<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source.Any(predicate);
        }
    }
}

namespace Client.Extends
{
    public static class IntExtends
    {
        /// <summary>
        /// 第nIndex位(从1数起)的值
        /// </summary>
        public static int GetBit(this int num, int nIndex)
        {
            return GeneralFunction.GetBit(num, nIndex);
        }
    }
}
