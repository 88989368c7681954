/*
 * Base for enum-like assets loaded from Resources under "Enums/" plus a path; GetByName returns
 * the asset whose name equals category and throws InvalidOperationException when none does.
 */
using System.Linq;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    public abstract class ScriptableEnum<T> : ScriptableObject where T: ScriptableEnum<T>
    {
        [DisableInInspector]
        public int _Id=-1;

        protected static T GetByName(string category, string path)
        {
            return GetAll(path).ToList().First(x => x.name == category);
        }

        protected static T[] GetAll(string path)
        {
            return Resources.LoadAll<T>("Enums/"+path);
        }
    }
}
