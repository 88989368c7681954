/*
 * Writes debug output to the Unity console with a coloured "Log: " prefix, gated by ENABLED. Debug
 * turns lists and arrays into space-separated text and then calls Print. Print relies on
 * GetLogFor, which renders values through ToString and other objects as one line per property.
 * Error logs a string at error level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Nordedor.Framework.Core.Logging
{
    public static class Log
    {
        public static bool ENABLED = true;

        /// <summary>
        /// When color is omitted it is new Color(), with every component zero, so the ray has alpha
        /// 0.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = new Color(), float duration = 0f, bool depthTest = true)
        {
            UnityEngine.Debug.DrawRay(start,dir,color,duration,depthTest);
        }

        /// <summary>
        /// Builds a template such as " {0}  {1} " with one slot per argument, replacing arrays with
        /// their element text and nulls with "null". Braces inside argument text are safe, because
        /// only the template is parsed.
        /// </summary>
        public static void Debug(params object[] args)
        {
            if (!ENABLED) return;

            string template = "";
            var buffer = new List<object>();
            for (int i = 0; i < args.Length; i++)
            {
                template += " {" + i + "} ";

                if (args[i] is Array)
                {
                    buffer.Add(ArrayToString((Array)args[i]));
                    continue;
                }

                buffer.Add(args[i] ?? "null");
            }

            Print(string.Format(template, buffer.ToArray()));
        }

        /// <summary>
        /// A lone non-array argument lands here. Only List&lt;T&gt; counts as a list, and it is
        /// copied into an object[] so that it prints like an array.
        /// </summary>
        public static void Debug(object template)
        {
            if (!ENABLED) return;

            if (template == null)
            {
                Print("null");
                return;
            }
            if (IsList(template)) //Handle lists here.
            {
                var list = template as System.Collections.IList;
                var array = new object[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    array[i] = list[i];
                }
                template = array;
            }
            var arr = template as Array;
            if (arr != null)
            {
                Print(ArrayToString(arr));
                return;
            }
            Print(template);
        }

        public static void Error(string template)
        {
            if (!ENABLED) return;

            UnityEngine.Debug.LogError("<color=red><b>Log: </b></color>" + template);
        }

        private static void Print(object print)
        {
            if (!ENABLED) return;

            UnityEngine.Debug.Log("<color=blue><b>Log: </b></color>" + GetLogFor(print));
        }

        private static string GetLogFor(object target)
        {
            // Value types and strings print through ToString. Anything else prints one "Name =
            // value" line per public non-indexed instance property, and a getter that throws propagates out of
            // the log call.
            if (target.GetType().IsPrimitive || target.GetType().IsValueType || target is string)
            {
                return target.ToString();
            }

            var props = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0).ToArray();
            IEnumerable<aa<string, object>> tuples = from property in props
                                                     select new aa<string, object>
                                                     (
                                                         property.Name,
                                                         property.GetValue(target, null)
                                                     );

            var sb = new StringBuilder();

            // Property values are read here, as the query is enumerated. A null value appends
            // nothing after " = ".
            foreach (var tuple in tuples)
            {
                sb.Append(tuple.Name).Append(" = ").Append(tuple.Value).AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Each element is preceded by a space, so [1, null, 3] gives " 1 null 3". A nested array
        /// prints its type name.
        /// </summary>
        private static string ArrayToString(Array arr)
        {
            String log = "";
            foreach (var obj in arr)
            {
                if (obj != null) log += " " + obj.ToString();
                else log += " null";
            }

            return log;
        }

        /// <summary>
        /// True only when the generic type definition is List&lt;&gt;. Arrays, other IList types
        /// and types derived from List&lt;T&gt; fail this test.
        /// </summary>
        private static bool IsList(object o)
        {
            if (o == null) { return false; }
            return o is System.Collections.IList &&
                   o.GetType().IsGenericType &&
                   o.GetType().GetGenericTypeDefinition().IsAssignableFrom(typeof(List<>));
        }

        private static bool IsDictionary(object o)
        {
            if (o == null) { return false; }
            return o is System.Collections.IDictionary &&
                   o.GetType().IsGenericType &&
                   o.GetType().GetGenericTypeDefinition().IsAssignableFrom(typeof(Dictionary<,>));
        }
    }
}
