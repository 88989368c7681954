/*
 * Prepares a fight: the player picks a hero from a dropdown, assigns army cards and spells to the
 * hero's slots, and sees the opponent's hero and army. Slot fill and empty events write each
 * change straight into PlayerDetails. Switching hero rebuilds both slot grids from the hero's
 * saved army and spells. FightClick opens the combat screen, closes this popup and listens on the
 * combat screen's static finish event to show the result popup.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Players;
using _Scripts.UI.Common;
using _Scripts.UI.FightDetailPopup;
using _Scripts.Utils;
using Assets.Ads;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using TMPro;
using UnityEngine;
using Zenject;
using _Scripts.UI.CombatScreen;

namespace _Scripts.Screens.Popups
{
    public class FightDetailPopup : BasePopupScreen
    {
        public HeroHeader OponentPanel;
        public ArmyPanel OponentArmy;
        public FightDetailNavigationPanel Navigation;
        public HeroArmyCardsPanel HeroArmy;
        public UnitArmyCardPanel ArmyCardsPanel;
        public HeroSpellbookPanel HeroSpells;
        public PlayerSpellLibraryPanel SpellLibrary;
        public HeroArmyUnitInfoPanel UnitInfoPanel;
        public HeroModificationDetails HeroPanel;
        public TMP_Dropdown HeroSelector;

        /// <summary>
        /// Read by WithParams for the opponent header and army, so it must be assigned before that
        /// call.
        /// </summary>
        public CardsPlayerHero oponent;

        [Inject]
        private PlayerDetails player;
        [Inject]
        private PlayerFactory playerFactory;

        private void Start()
        {
            base.Start();
            ArmyCardsPanel.OnUnitClick += ArmyCardsPanelUnitClick;
            UnitInfoPanel.OnHealClick += UnitHealClick;
            HeroArmy.OnSlotFilled += UnitSlotFilled;
            HeroArmy.OnEmptied += UnitSlotEmtied;

            HeroSpells.OnEmptied += SpellSlotEmtied;
            HeroSpells.OnSlotFilled += SpellSlotFilled;

            // Hero changes from the dropdown, including the value assigned in SetupHeroes, go
            // through OnHeroChange.
            HeroSelector.onValueChanged.AddListener(OnHeroChange);
        }

        public override void Back()
        {
            base.Back();
        }

        private void ArmyCardsPanelUnitClick(object sender, ArmyStackCard card)
        {
            UnitInfoPanel.SetCard(card, player.GetUnitHealing(card.Stack));
        }

        private void UnitHealClick(object sender, ArmyStackCard card)
        {
            AdsHelper.Instance.ShowRewarded(()=> {
                // Heals the missing count after the ad succeeds; a stack with max 10 and 7 left is
                // healed by 3.
                player.HealUnit(card.Stack, card.Stack.MaxCount - card.Stack.Count);
                ArmyCardsPanel.Refresh(card);
            }, "Default", "POSITION_DEFAULT", 1f);
        }

        private void UnitSlotFilled(object sender, UnitArmyCardPrefab unitArmyCardPrefab)
        {
            player.AddUnitToHero(unitArmyCardPrefab.Card.Stack, unitArmyCardPrefab.SlotIndex);
        }

        private void UnitSlotEmtied(object sender, UnitArmyCardPrefab unitArmyCardPrefab)
        {
            player.RemoveUnitFromHero(unitArmyCardPrefab.Card);
        }

        private void SpellSlotFilled(object sender, HeroSpellCardPrefab heroSpellCardPrefab)
        {
            player.AddSpellToHero(heroSpellCardPrefab.Card);
        }

        private void SpellSlotEmtied(object sender, HeroSpellCardPrefab heroSpellCardPrefab)
        {
            player.RemoveSpellFromHero(heroSpellCardPrefab.Card);
        }

        public FightDetailPopup WithParams()
        {
            EnsureAfterStartRun(() =>
            {
                ArmyCardsPanel.Init(player.GetCardArmy());
                SpellLibrary.Init(player.GetCardSpellBook());
                OponentPanel.SetHero(oponent, 0);
                OponentArmy.Create(oponent.Units.Army);
                SetupHeroes();
            });
            return this;
        }

        private void SetupHeroInventory()
        {
            FillArmy();
            FillSpellLibrary();
        }

        private void SetupHeroes()
        {
            HeroSelector.ClearOptions();
            HeroSelector.AddOptions(player.PlayerHeroes.Select(x => new TMP_Dropdown.OptionData(x.Hero.Name, x.Hero.Icon)).ToList());
            // TMP_Dropdown does not fire onValueChanged when assigned its current value, so the
            // matching case calls OnHeroChange directly to still load the hero.
            var index = player.PlayerHeroes.IndexOf(player.PlayerHero);
            if (index != HeroSelector.value)
                HeroSelector.value = index;
            else
                OnHeroChange(index);
        }
        
        private void FillArmy()
        {
            HeroArmy.Clear();
            HeroArmy.Init(player.PlayerHero.ArmySize, 4, 3);
            ArmyCardsPanel.RefreshFilled();
            // Each unit of the hero's army asks the card panel for a card with the unit's card Id;
            // if none comes back or no free slot is left, that unit is not placed.
            foreach (var unit in player.PlayerHero.Units.Army)
            {
                var selectedCard = ArmyCardsPanel.GetUnselectedCard(unit.UnitTemplate.Card.Id);
                if (selectedCard != null)
                {
                    var slot = HeroArmy.GetFreeSlot();
                    if (slot != null)
                        HeroArmy.FillSlot(slot, selectedCard);
                }
            }
        }

        private void FillSpellLibrary()
        {
            HeroSpells.Clear();
            HeroSpells.Init(player.PlayerHero.SpellCount, 2, 2);
            SpellLibrary.RefreshFilled();
            // Same placement rule as FillArmy, applied to the hero's spells.
            foreach (var spell in player.PlayerHero.Spells.Collection)
            {
                var selectedCard = SpellLibrary.GetUnselectedCard(spell.Spell.Card.Id);
                if (selectedCard != null)
                {
                    var slot = HeroSpells.GetFreeSlot();
                    if (slot != null)
                        HeroSpells.FillSlot(slot, selectedCard);
                }
            }
        }

        public void FightClick()
        {
            _screenManager.ShowScreen<CombatScreen>()
                .WithParams(ConstructPlayers(), 0)
                .WithBackScreen<MainMenuScreen>();
            // Static event, subscribed after the combat screen is shown; OnCombatFinished removes
            // the handler so one fight is handled once.
            CombatScreen.OnGameFinished += OnCombatFinished;
            _screenManager.ClosePopup<FightDetailPopup>();
            // Healing is paused when the fight starts.
            player.PauseHealing();
        }

        public void ArmyClick()
        {
            Navigation.NavigateArmy();
        }

        public void SpellClick()
        {
            Navigation.NavigateSpell();
        }

        private void OnHeroChange(int index)
        {
            var hero = player.PlayerHeroes[index];
            player.ChangeHero(hero);
            // The active hero changes before the slot grids are rebuilt, since FillArmy and
            // FillSpellLibrary read player.PlayerHero.
            HeroPanel.SetDetails(hero);
            SetupHeroInventory();
        }

        private void OnCombatFinished(object sender, BattleStatistics result)
        {
            CombatScreen.OnGameFinished -= OnCombatFinished;
            _screenManager.ShowScreen<CombatFinishedPopup>().WithParams(result.Result, typeof(MainMenuScreen));
            // The result popup returns to the main menu, then the player data records the result.
            player.GameFinished(result.Result);
        }

        private List<IPlayerSetup> ConstructPlayers()
        {
            
            // Only the local player is built, as number 0, the number CombatFinishedPopup treats
            // as the player.
            return new List<IPlayerSetup>() {
                playerFactory.ConstructDefaultPlayer(0, player)
            };
        }
    }
}
