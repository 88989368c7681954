// What Unity's domain reload does when play starts: the game's static state (singletons, their shutting-down
// flags, static events, caches) is back to what a fresh program has, so that a scene started again in the same
// process (the tests' restarts) starts as the first did. The values are taken when the first scene is built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Start
{
    public static class DomainReload
    {
        private class Initial
        {
            public FieldInfo Field;
            public object Value;
            public bool Empty;
        }

        private static List<Initial> initial;

        public static void Run(Assembly game)
        {
            if (initial == null)
            {
                initial = StaticFields(game).Select(f => new Initial {Field = f, Value = f.GetValue(null)}).ToList();
                initial.ForEach(x => x.Empty = x.Value is ICollection c && c.Count == 0);
                return;
            }
            foreach (var x in initial)
            {
                x.Field.SetValue(null, x.Value);
                if (x.Empty)
                {
                    (x.Value as IList)?.Clear();
                    (x.Value as IDictionary)?.Clear();
                }
            }
        }

        // The static fields that can change while the game runs: those of its types and of the closed generic types
        // they derive from (SingletonMono<GameContext>, ...).
        private static IEnumerable<FieldInfo> StaticFields(Assembly game)
        {
            var types = new HashSet<Type>();
            foreach (var type in game.GetTypes())
            {
                for (var t = type; t != null && t.Assembly == game; t = t.BaseType)
                {
                    if (!t.ContainsGenericParameters)
                        types.Add(t);
                }
            }
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            return types.SelectMany(t => t.GetFields(flags)).Where(f => !f.IsLiteral && !f.IsInitOnly);
        }
    }
}
