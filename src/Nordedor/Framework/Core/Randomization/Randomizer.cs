/*
 * Random helpers: a per-id cooldown combined with a chance, weighted picks, in-place shuffles,
 * random insertion and picks, and a point inside a ring. The cooldown timestamps live in one
 * static dictionary keyed by id. Every caller shares it, and an id stays in it for the rest of the
 * session until SanceInTimeRemove drops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Nordedor.Framework.Core.Randomization
{
    public class Randomizer
    {
        static readonly Dictionary<string, TimeObject> m_Dictonary = new Dictionary<string, TimeObject>();

        /// <summary>
        /// Gates an event by the time since the id's last success. Before maxTime the result is
        /// false, between maxTime and twice maxTime it is true with chance sance, and after twice
        /// maxTime it is always true. Example with maxTime 5 and a last success at 10: at 12 false,
        /// at 17 true with chance sance, at 21 true. A true result stamps the current time unless
        /// onlyView is set.
        /// </summary>
        public static bool SanceInTime(string id, float maxTime, float sance = 1, bool onlyView = false)
        {
            float current_time = Time.time;
            TimeObject timeObject;
            if (!m_Dictonary.ContainsKey(id))
            {
                timeObject = new TimeObject();
                // A new id is backdated just past maxTime, so its first call lands in the chance
                // window instead of being blocked.
                timeObject._time = current_time - maxTime - 0.01f;
                m_Dictonary[id] = timeObject;
            }

            timeObject = m_Dictonary[id];
            if (current_time >= (timeObject._time + maxTime + maxTime))
            {
                if (!onlyView)
                {
                    timeObject._time = current_time;
                }

                return true;
            }

            if (current_time >= (timeObject._time + maxTime))
            {
                // Random.value can return exactly 1, so the Approximately check is what lets sance
                // 1 always pass; sance 0 never passes.
                if (Mathf.Approximately(sance, 1) || sance > UnityEngine.Random.value)
                {
                    if (!onlyView)
                    {
                        timeObject._time = current_time;
                    }

                    return true;
                }
            }

            return false;
        }

        public static void SanceInTimeSetExpired(string id)
        {
            TimeObject timeObject;
            float current_time = Time.time;

            if (!m_Dictonary.ContainsKey(id))
            {
                timeObject = new TimeObject();
                m_Dictonary[id] = timeObject;
            }

            timeObject = m_Dictonary[id];
            // Stamping the current time starts a fresh cooldown, so SanceInTime returns false for
            // this id for the next maxTime seconds.
            timeObject._time = current_time;
        }

        public static bool IsExistSanceInTime(string id)
        {
            return m_Dictonary.ContainsKey(id);
        }

        public static void SanceInTimeRemove(string id)
        {
            if (m_Dictonary.ContainsKey(id))
            {
                m_Dictonary.Remove(id);
            }
        }

        public static ProbabilityItem<T> RandomWithProbability<T>(params ProbabilityItem<T>[] items)
        {
            var sum = Math.Round(items.Sum(x => x.Probability), 2);
            // Unlike ProbabilityItemSelector, the rounded sum here must equal 1 exactly, with no
            // 0.01 tolerance.
            if(sum != 1)
            {
                throw new ArgumentException("Sum of Probabilities isn`t 1 != " + sum);
            }

            var rnd = UnityEngine.Random.value;
            double current = 0;

            foreach (var item in items)
            {
                if (rnd - current <= item.Probability)
                {
                    return item;
                }
                current += item.Probability;
            }         

            return items.OrderBy(x => UnityEngine.Random.value).First();
        }

        public static void ShuffleArray<T>(T[] array)
        {
            var length = array.Length;
            for (var i = 0; i < length; i++)
            {
                // The integer Range excludes its upper bound, so index runs from i to length-1;
                // this is a Fisher-Yates shuffle in which every order is equally likely.
                var index = UnityEngine.Random.Range(i, length);
                var temp = array[index];
                array[index] = array[i];
                array[i] = temp;
            }
        }

        public static void ShuffleList<T>(List<T> list)
        {
            var length = list.Count;
            for (var i = 0; i < length; i++)
            {
                var index = UnityEngine.Random.Range(i, length);
                var temp = list[index];
                list[index] = list[i];
                list[i] = temp;
            }
        }

        public static void RandomInsertList<T>(List<T> list, T element, int startIndex = 0)
        {
            // rnd starts in 0..Count-1 (0 for an empty list), is shifted by startIndex and capped
            // at Count. For example, Count 4, startIndex 2 and a draw of 3 give 5, which is capped
            // to 4, an append.
            var rnd = UnityEngine.Random.Range(0, list.Count);
            rnd += startIndex;
            if (rnd >= list.Count) rnd = list.Count;
            list.Insert(rnd, element);
        }


        public static T RandomObject<T>(params T[] args)
        {
            var index = UnityEngine.Random.Range(0, args.Length);
            return args[index];
        }

        /// <summary>
        /// Alias for RandomObject
        /// </summary>
        public static T RandomFromArray<T>(T[] array)
        {
            var index = UnityEngine.Random.Range(0, array.Length);
            return array[index];
        }

        public static Vector2 OutsideCirclePos(float CircleRadius, float MaxDistance)
        {
            // The direction comes from a unit-circle sample and the length from the range
            // CircleRadius to MaxDistance, so the point lies in the ring between the two.
            return UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(CircleRadius, MaxDistance);
        }
    }

    /// <summary>
    /// Holds the last time an id passed SanceInTime, in Time.time seconds.
    /// </summary>
    class TimeObject
    {
        public float _time;
    }
}
