/*
 * Abstract key-value pair; a concrete subclass supplies P for ScriptableRepository.
 */
using System;

namespace Nordedor.Framework.ScriptableAssets.SerializedModels
{
	[Serializable]
	public abstract class KeyValueObject<K,V>
	{
		public K Key;
		public V Value;
	}
	
	
}
