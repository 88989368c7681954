/*
 * Serializable id-to-ArenaObject reference type used by the arena repository.
 */
using System;
using Nordedor.Framework.ScriptableAssets.SerializedModels;

namespace _Scripts.Game.Progress
{
    [Serializable]
    public class ArenaDrawer : ObjectForId<ArenaObject>
    {
    }
}
