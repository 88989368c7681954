/*
 * Lets the player pick a hero from a dropdown and edit the unit stacks that go with it on the
 * setup screen. Init loads the heroes from HeroChoser into the dropdown and applies the selected
 * one, and dropdown changes run the same HeroChange. Units added here, for example by drag and
 * drop, go into both HeroesPlayer.Units and a slot widget. Deleting a slot removes both, so the
 * two lists stay in step.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using External_Assets.TBS_Framework.Scripts.Core;
using External_Assets.TBS_Framework.Scripts.Events;
using External_Assets.TBS_Heroes;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using _Scripts.Game;
using _Scripts.GameSetups;
using _Scripts.Heroes;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Spells;
using _Scripts.UI.Runes;
using _Scripts.UnitFactions;
using _Scripts.Units;
using _Scripts.UnitUpgrades;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace _Scripts.UI.SetupScreen
{
    public class PlayerUnitsSetupPanel : MonoBehaviour
    {
        public UnitStackSlot UnitPrefab;
        public HeroesPlayerSetup HeroesPlayer;
        public BasicEffects BasicHeroEffects;    
        public Transform SlotParent;
        public TMP_Dropdown HeroDropdown;
        public HeroChoser HeroChoser;

        private List<Hero> heroes;
        private List<UnitStackSlot> SlotsStack = new List<UnitStackSlot>();


        private void Start()
        {
            // Init calls HeroChange itself, so the first selection is applied even without a value
            // change event.
            HeroDropdown.onValueChanged.AddListener(HeroChange);
        }

        public void Init()
        {
            heroes = HeroChoser.Heroes;
            HeroDropdown.ClearOptions();
            // Options are built in list order, so a dropdown index maps straight to heroes[index].
            HeroDropdown.AddOptions(heroes.Select(x => new TMP_Dropdown.OptionData(x.name, x.Icon)).ToList());
            HeroChange(HeroDropdown.value);          
        }

        private void HeroChange(int index)
        {
            var hero = heroes[index];
            // Each hero change replaces the player object (its human or AI player kept) and starts the hero at level 1.
            HeroesPlayer.Player = new HeroesPlayer()
            {
                Player = HeroesPlayer.Player?.Player,
                playerHero = new PlayerHero {Hero = hero, Level = 1},
                HeroEffects = BasicHeroEffects
            };

            ClearUnits();

            HeroesPlayer.Units.ForEach(AddUnit);
        }

        public void AddUnit(UnitStack untit)
        {
            HeroesPlayer.Units.Add(untit);
            UnitStackSlot instance = UnitPrefab.Create(SlotParent);
            instance.SetUnit(untit);
            // The slot's delete button routes back to RemoveUnit, which removes the stack, the
            // slot and its game object.
            instance.OnDelete += RemoveUnit;
            SlotsStack.Add(instance);
        }
        public void RemoveUnit(UnitStackSlot untit)
        {
            HeroesPlayer.Units.Remove(untit.unit);
            SlotsStack.Remove(untit);
            Destroy(untit.gameObject);
        }

        public void ClearUnits()
        {
            // Slot objects are destroyed before the model list is emptied, and both lists are
            // cleared together.
            SlotsStack.ForEach(x =>Destroy(x.gameObject));
            SlotsStack.Clear();
            HeroesPlayer.Units.Clear();
        }
    }
}
