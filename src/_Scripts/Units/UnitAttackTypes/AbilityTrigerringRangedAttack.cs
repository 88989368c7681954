/*
 * Adds to RangedAttack a helper that spawns the ability effect prefab for the attacker's template
 * on its graphic root and shows this attack's Icon.
 */
using _Scripts.Heroes.HeroEffects;
using _Scripts.UI.Prefabs;
using Nordedor.Framework.Core.ObjectPooling;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    public class AbilityTrigerringRangedAttack : RangedAttack
    {
        public AbilityEffectPrefabService AbilityEffectService;

        protected float TriggeredAbility(IUnit myself)
		{
			var effect = PrefabPool<UnitEffectPrefab>.Instance.GetEffect(AbilityEffectService.GetPrefab(myself.Template),
				myself.UnitGraphicRoot);
			effect.SetSprite(Icon);
			// The effect's WaitTime is returned so callers can wait for the effect to finish.
			return effect.WaitTime;
		}
    }
}
