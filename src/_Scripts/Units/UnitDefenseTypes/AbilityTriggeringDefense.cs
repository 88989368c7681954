/*
 * Adds to retaliation defense a helper that spawns the template's pooled ability effect on the
 * unit's graphics root, shows this defense's Icon on it, and returns the effect's wait time for
 * callers to yield on.
 */
using System.Xml.Serialization;
using _Scripts.UI.Prefabs;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitDefenseTypes
{
	public class AbilityTriggeringDefense : Units.UnitAttackTypes.RetaliationDefense
	{
		public AbilityEffectPrefabService AbilityEffectService;

		protected float TriggeredAbility(IUnit myself)
		{
			var abilityGFX = Nordedor.Framework.Core.ObjectPooling.PrefabPool<Heroes.HeroEffects.UnitEffectPrefab>.
				Instance.GetEffect(AbilityEffectService.GetPrefab(myself.Template), myself.UnitGraphicRoot);
			abilityGFX.SetSprite(Icon);
			return abilityGFX.WaitTime;
		}
	}
}
