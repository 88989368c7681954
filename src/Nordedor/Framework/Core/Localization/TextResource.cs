/*
 * Abstract ScriptableObject base whose subclasses return the text for a given key.
 */
using UnityEngine;
using Nordedor.Framework.Core.Helpers;

namespace Nordedor.Framework.Core.Localization
{
    public abstract class TextResource : ScriptableObject
    {
        public abstract string GetByKey(string key);

    }
}
