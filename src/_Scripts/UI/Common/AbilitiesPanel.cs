/*
 * Builds one clickable ability tile per ability of a unit under this panel's transform, and relays
 * tile clicks to one static event. Each Create overload first calls Clear, which unhooks and
 * destroys the tiles listed in Abilities, and then fills that list again with the new tiles. For a
 * card, the usable abilities come first and the locked ones follow, sorted by unlock level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using _Scripts.Cards;
using _Scripts.UI.FightDetailPopup;
using _Scripts.Units;
using Nordedor.Framework.Core.Extensions;


namespace _Scripts.UI.Common
{
    public class AbilitiesPanel : MonoBehaviour
    {
        public AbilityPrefab Prefab;
        public List<AbilityPrefab> Abilities;

        /// <summary>
        /// Static, so a listener gets clicks from every panel instance; the panel is passed as
        /// sender and the clicked tile as argument.
        /// </summary>
        public static event EventHandler<AbilityPrefab> OnAbilityClick;

        public void Create(ArmyStackCard unit)
        {
            Clear();
            PopulateAbilities(unit.Stack.UnitTemplate, unit.Card);
        }

        private void PopulateAbilities(UnitTemplateCard unitTemplate, IHeroesCard card)
        {
            // Abilities usable at the card's current level, one per name, with Distinct keeping
            // the first of each name; kept as a list so the locked pass can exclude these names.
            var usableAbilities = unitTemplate.GetAbilities(card.CardStats.Level)
                .ToList()
                .Distinct(Ability.NameComparer)
                .ToList();
                
            foreach (var ability in usableAbilities)
            {
                var abilty = Instantiate(Prefab, this.transform);
                abilty.transform.localScale = Vector3.one;
                abilty.SetAbility(ability);
                abilty.OnClick += this.AbilityClick;
                Abilities.Add(abilty);
            }
            // Locked pass: abilities up to the max level whose unlock level is above the current
            // one, minus any name already shown as usable; Except also leaves one per name.
            foreach (var ability in 
                unitTemplate.GetAbilities(card.UpgradeDetails.MaxLevel, showLocked: true)
                    .Where(x => x.UnlockLevel > card.CardStats.Level)
                    .Except(usableAbilities, Ability.NameComparer)
                    .OrderBy(x => x.UnlockLevel))
            {
                var abilty = Instantiate(Prefab, this.transform);
                abilty.transform.localScale = Vector3.one;
                // Shown level is rarity minus one plus the unlock level, e.g. rarity 3 with unlock
                // level 4 shows level 6.
                abilty.SetAbility(ability, true, (card.Card.Rarity.Value - 1) + ability.UnlockLevel);
                abilty.OnClick += this.AbilityClick;
                Abilities.Add(abilty);
            }
        }

        public void Create(UnitTemplateCard unitTemplate, IHeroesCard card)
        {
            Clear();
            PopulateAbilities(unitTemplate, card);
        }

        public void Create(List<Ability> abilities)
        {
            Clear();

            foreach (var ability in abilities)
            {
                var abilty = Instantiate(Prefab, this.transform);
                abilty.transform.localScale = Vector3.one;
                // Here the lock state and level come from each ability as given, with no filtering
                // or ordering.
                abilty.SetAbility(ability, ability.Locked, ability.UnlockLevel);
                abilty.OnClick += this.AbilityClick;
                Abilities.Add(abilty);
            }
        }

        public void Clear()
        {
            foreach (var ability in this.Abilities)
            {
                ability.OnClick -= this.AbilityClick;
                GameObject.Destroy(ability.gameObject);
            }
            this.Abilities.Clear();
        }

        public void AbilityClick(object sender, AbilityPrefab ability)
        {
            OnAbilityClick?.Invoke(this, ability);
        }
    }
}
