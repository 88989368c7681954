/*
 * Serializable wrapper holding a list of Hero assets, as read by HeroChoser.
 */
using System.Collections.Generic;
using Nordedor.Framework.Core.EditorAtributes;

namespace _Scripts.Heroes
{
    [System.Serializable]
    public class HeroesCollection
    {
        public List<Hero> Heroes;
    }
}
