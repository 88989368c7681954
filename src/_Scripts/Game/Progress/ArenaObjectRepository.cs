/*
 * Asset type for the id-based repository of arenas, pairing ArenaObject with ArenaDrawer.
 */
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace _Scripts.Game.Progress
{
    [CreateAssetMenu(menuName = "Heroes/Arenas/Arena Repository", fileName = nameof(ArenaObjectRepository))]
    public class ArenaObjectRepository : IdBasedScriptableRepository<ArenaObject, ArenaDrawer>
    {
    }
}
