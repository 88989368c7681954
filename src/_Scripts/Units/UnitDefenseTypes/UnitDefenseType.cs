/*
 * Base asset for a unit's defense behaviour. Subclasses supply hooks for when the unit's turn
 * starts and finishes, the reaction when attacked, the alive test and spell resistance. The base
 * holds the icon, localized name and description, and a danger value. GetDescription returns the
 * localized Description text, which subclasses use as a format string.
 */
using System.Collections;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.Localization;
using UnityEngine;
using _Scripts.Spells;

namespace _Scripts.Units.UnitDefenseTypes
{
	public abstract class UnitDefenseType : ScriptableObject
	{
		public Sprite Icon;
		public TextReference Description;
		public TextReference Name;
		public float DangerValue = 1;
        [SerializeField] protected string description = "Basic defense no speceial action";
        public abstract bool IsAbility { get; }

		public abstract IEnumerator OnUnitStartToPlay(ICombatStateMachine battleGrid, IUnit myself);
		public abstract IEnumerator OnUnitFinished(ICombatStateMachine battleGrid, IUnit myself);
        public abstract IEnumerator Defend(ICombatStateMachine battleGrid, AttackResult attackResult, IUnit myself, IUnit attacker );
        public abstract bool IsAlive(IUnit myself);
        public abstract float SpellResistance(HeroSpell spell);
        protected abstract IEnumerator DefenseCourutine(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
            AttackResult result);

        public virtual string GetDescription()
        {
            return Description.Value;
        }
    }
}
