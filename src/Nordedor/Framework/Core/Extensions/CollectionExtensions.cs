using System;
using System.Collections.Generic;
using System.Linq;

namespace Nordedor.Framework.Core.Extensions
{
    /// <summary>
    /// Random picks, joins and index helpers for lists and sequences. Random numbers come from
    /// UnityEngine.Random, so seeding it repeats the picks.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// One random element, or default (null) when the sequence is empty.
        /// </summary>
        public static T SelectRandom<T>(this IEnumerable<T> source)
        {
            IList<T> list = source as IList<T> ?? source.ToList();
            if (list.Count == 0)
            {
                return default(T);
            }
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// One random element; the list is left unchanged.
        /// </summary>
        public static T PickRandom<T>(this IEnumerable<T> source)
        {
            return source.SelectRandom();
        }

        /// <summary>
        /// Up to count distinct elements (by position) in random order; fewer when the source is
        /// shorter.
        /// </summary>
        public static List<T> PickRandom<T>(this IEnumerable<T> source, int count)
        {
            List<T> pool = source.ToList();
            var picked = new List<T>();
            while (picked.Count < count && pool.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, pool.Count);
                picked.Add(pool[index]);
                pool.RemoveAt(index);
            }
            return picked;
        }

        /// <summary>
        /// A new list with the elements of first followed by those of second.
        /// </summary>
        public static List<T> Joined<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            var list = new List<T>(first);
            list.AddRange(second);
            return list;
        }

        /// <summary>
        /// Calls action with each element and its zero-based index.
        /// </summary>
        public static void ForEachWithindex<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            int index = 0;
            foreach (T item in source)
            {
                action(item, index);
                index++;
            }
        }

        public static void Swap<T>(this IList<T> list, int first, int second)
        {
            T temp = list[first];
            list[first] = list[second];
            list[second] = temp;
        }

        /// <summary>
        /// Index of the first element that matches, or -1.
        /// </summary>
        public static int IndexOf<T>(this IList<T> list, Func<T, bool> match)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Copies source's entries into target; a key both have keeps target's value unless
        /// overwrite is set.
        /// </summary>
        public static void Merge<TKey, TValue>(this IDictionary<TKey, TValue> target, IDictionary<TKey, TValue> source, bool overwrite)
        {
            foreach (KeyValuePair<TKey, TValue> pair in source)
            {
                if (overwrite || !target.ContainsKey(pair.Key))
                {
                    target[pair.Key] = pair.Value;
                }
            }
        }
    }
}
