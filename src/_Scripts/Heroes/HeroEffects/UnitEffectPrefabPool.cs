using Nordedor.Framework.Core.ObjectPooling;

namespace _Scripts.Heroes.HeroEffects
{
	/// <summary>
	/// Pool for unit effects (hits, deaths, skips, spell casts) that resets each instance when it is reused.
	/// </summary>
	public class UnitEffectPrefabPool : PrefabPool<UnitEffectPrefab> {

		protected override void ResetInstance(UnitEffectPrefab insatnce)
		{
			insatnce.Reset();
		}
	}
}
