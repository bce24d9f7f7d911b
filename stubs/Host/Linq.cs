// Stand-in for the client framework's Linq helpers; each hands on to System.Linq.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ace.Linq
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            return System.Linq.Enumerable.Select(source, selector);
        }

        public static T[] ToArray<T>(this IEnumerable<T> source)
        {
            return System.Linq.Enumerable.ToArray(source);
        }
    }

    public static class EnumerableUtils
    {
        public static object[] ToArray(IEnumerable source)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<object>(source));
        }
    }
}

namespace Ace
{
    public static class ArrayUtils
    {
        /// <summary>0 for a null array.</summary>
        public static int GetLength(Array array)
        {
            return array == null ? 0 : array.Length;
        }

        public static T[] ToArray<T>(IEnumerable<T> source)
        {
            return System.Linq.Enumerable.ToArray(source);
        }
    }
}
