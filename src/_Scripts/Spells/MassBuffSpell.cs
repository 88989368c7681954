/*
 * Extends BuffSpell so one cast affects every targetable unit without choosing a target. The file
 * also defines SpellBook, a serializable collection of DynamicHeroSpell that ignores repeated
 * additions. The mass cast fades a screen tint in the buff's colour and plays the cast effect. It
 * then spawns the spell effect on each targetable unit, waits once for it, and gives each unit a
 * freshly created buff before reporting the cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards.Spells;
using _Scripts.Heroes.HeroEffects;
using _Scripts.UI;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.ObjectPooling;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScriptableAssets;

namespace _Scripts.Spells
{
    [CreateAssetMenu(menuName = "Heroes/Spells/Mass BuffSpell")]
    public class MassBuffSpell : BuffSpell
    {
        public override bool NeedTarget()
        {
            return false;
        }

        public override IEnumerator CastRoutine(ICombatStateMachine grid, IHeroesPlayer player, Transform from, Action finishedCallback, int spellCardLevel = 1)
        {
            var effects = new List<UnitEffectPrefab>();
            // This first buff only supplies the fade colour; units receive new instances below.
            var buff = CreateBuff(player.PlayerHero.Hero.Stats.Magic, spellCardLevel);
            SingletonMono<ScreenEffect>.Instance.DoFade(SpellEffect.Lenght, buff.BuffColor);
            yield return CastEffect(grid, player, from);
            foreach (var spellTarget in this.GetAvaliableTargets(grid, player.PlayerNumber).Where(x => x.CanBeTragetted))
            {
                var effect = PrefabPool<UnitEffectPrefab>.Instance.GetEffect(this.SpellEffect, spellTarget.Target.Instance.transform);
                effects.Add(effect);
            }
            // A single wait covers all spawned effects, so they play together.
            yield return new WaitForSeconds(SpellEffect.WaitTime);

            // Targets are gathered again after the wait, so eligibility is checked anew at the
            // moment of buffing.
            foreach (var spellTarget in this.GetAvaliableTargets(grid, player.PlayerNumber).Where(x => x.CanBeTragetted))
            {
                // Creating a buff per unit keeps units from sharing one buff object.
                buff = CreateBuff(player.PlayerHero.Hero.Stats.Magic, spellCardLevel);
                spellTarget.Target.AddBuff(buff);
            }
            SpellCast(player);
            finishedCallback?.Invoke();
        }

        public override IEnumerator CastRoutine(ICombatStateMachine grid, Transform from, int magicStat, int spellCardLevel = 1)
        {
            // This overload has nothing to do for a mass cast and ends after one frame.
            yield return 0;
        }

    }

    [Serializable]
    public class SpellBook : SerializableCollection<DynamicHeroSpell>
    {
        public SpellBook()
        {
            
        }

        public SpellBook(IEnumerable<DynamicHeroSpell> collection) : base(collection)
        {
            
        }

        public void Add(DynamicHeroSpell spell)
        {
            // Adding a spell already present, by the collection's equality check, does nothing.
            if (!Collection.Contains(spell))
            {
                Collection.Add(spell);
            }
        }

        public void Remove(DynamicHeroSpell spell)
        {
            Collection.Remove(spell);
        }
    }
}
