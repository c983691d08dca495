// ReSharper disable once CheckNamespace
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.IUnified
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// The predicate runs in order and stops at the first match. It returns -1 for an empty
        /// list or when nothing matches.
        /// </summary>
        public static int FirstIndexWhere<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        public static List<TContainer> ToContainerList<TContainer, TInterface>(this IEnumerable<TInterface> interfaces)
            where TContainer : IUnifiedContainer<TInterface>, new()
            where TInterface : class
        {
            // A null source gives null, not an empty list. Null items become containers with a
            // null Result.
            return interfaces == null
                ? null
                : interfaces.Select(i =>
                {
                    var c = new TContainer {Result = i};
                    return c;
                }).ToList();
        }
    }
}
