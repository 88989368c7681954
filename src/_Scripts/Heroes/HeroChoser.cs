/*
 * Asset offering a configured set of heroes; each read returns fresh clones, so edits to their
 * stats don't reach the configured assets.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Localization;
using UnityEngine;

namespace _Scripts.Heroes
{
    [CreateAssetMenu(menuName = "Heroes/Heroes/HeroChoser", fileName = "HeroChoser")]
    public class HeroChoser: ScriptableObject
    {
        [SerializeField]
        private HeroesCollection HeroesToChoseFrom;
            
        /// <summary>
        /// Clones on every access, so two reads give distinct objects.
        /// </summary>
        public List<Hero> Heroes => HeroesToChoseFrom.Heroes.Select(x=>x.Clone()).ToList();
    }
}
