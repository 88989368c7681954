/*
 * Abstract id-value pair; a concrete subclass fills TO in IdBasedScriptableRepository.
 */
using System;

namespace Nordedor.Framework.ScriptableAssets.SerializedModels
{
    [Serializable]
    public abstract class ObjectForId<T>
    {
        public Int32 Id;
        public T Object;
    } 
}
