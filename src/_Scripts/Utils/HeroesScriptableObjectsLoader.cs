using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Scripts.Utils
{
    /// <summary>
    /// The game's asset database: every unit (UnitTemplate), unit card (UnitTemplateCard), hero (Hero), spell
    /// (HeroSpell) and fraction (Fraction) asset, looked up by type and by asset name.
    /// Finds its assets with Resources.LoadAll of the folder named by Folder ("Data" unless the prefab sets
    /// another), subfolders included, on the first lookup. So every unit, unit card, hero, spell and fraction
    /// asset lives under Resources/Data/ (e.g. Data/Units/Archer), and other assets refer to them by those
    /// paths, so the loader and its users share the same (cached) instances. Other assets in the folder are
    /// loaded too and only returned for their own type. Works the same whether the container made it from
    /// the ScriptableObjectsCahshe prefab or Singleton&lt;T&gt;.Instance made a bare one first.
    /// </summary>
    public class HeroesScriptableObjectsLoader : antilunchbox.Singleton<HeroesScriptableObjectsLoader>
    {
        public string Folder = "Data";

        private List<ScriptableObject> assets;

        private List<ScriptableObject> Assets
        {
            get
            {
                if (assets == null)
                {
                    assets = Resources.LoadAll<ScriptableObject>(Folder).ToList();
                }
                return assets;
            }
        }

        public IEnumerable<T> GetAll<T>()
        {
            return Assets.OfType<T>();
        }

        /// <summary>
        /// The asset of type T whose asset name is name, or null (with a warning) when there is none.
        /// </summary>
        public T Get<T>(string name) where T : Object
        {
            var asset = Assets.OfType<T>().FirstOrDefault(x => x.name == name);
            if (asset == null)
            {
                Debug.LogWarning("HeroesScriptableObjectsLoader: no " + typeof(T).Name + " named '" + name + "' in Resources/" + Folder);
            }
            return asset;
        }
    }
}
