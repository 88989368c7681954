/*
 * Shows the player's active hero, with its level, experience bar, stats, army and spell book. It
 * also lets the player switch heroes and spend stat points. OnEnable refreshes everything each
 * time the popup becomes active. The army and spell-book tabs, the hero dropdown and the stat
 * buttons all rebuild the view through SetDetails. Init clears the back callback and WithParams
 * sets it, so WithParams has to be called after Init for Back to invoke it.
 */
using System;
using _Scripts.Units;
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.UI.Common;
using _Scripts.UI.CombatScreen;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.UnityComponents.Components.ScriptableObjects;
using Nordedor.Framework.ScreenManager.Base;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using System.Linq;
using _Scripts.Cards;
using Nordedor.Framework.Core.Extensions;
using GenericPopup = Nordedor.Framework.ScreenManager.GenericPopup;
using _Scripts.Game;


namespace _Scripts.Screens.Popups
{
    [View("PlayerDetailPopup")]
    public class PlayerDetailPopup : BasePopupScreen
    {
        public TextMeshProUGUI       Caption;

        public TextMeshProUGUI       HeroExperinece;
        public TextMeshProUGUI       HeroArmyPower;
        public Image                 ExperianceFill;
        public LevelConfiguartion    HeroLevelConfig;
        public HeroStatsPanel        Stats;
        public FractionHeroHeader    HeroHeader;
        public HeroArmyPanel         ArmyPanel;
        public HeroSpellBookPanel    SpellBookBookPanel;
        public Transform             StatModificationPanel;
        public Button                ArmyButton;
        public Button                SpellBookButton;
        public TMP_Dropdown          HeroDropdown;

        /// <summary>
        /// Invoked by Back after the base close, and cleared on every Init so a callback from an
        /// earlier showing does not fire again.
        /// </summary>
        private Action OnBackClick;

        [Inject]
        private IPlayerAccount player;

        public override void Back()
        {
            base.Back();
            OnBackClick?.Invoke();
        }

        protected override void Start()
        {
            base.Start();
            // Subscribed once in Start, so the army panel's remove and unit clicks stay wired for
            // every later showing.
            ArmyPanel.OnRemoveClick += OnRemoveClick;
            ArmyPanel.OnUnitClick += OnUnitClick;
        }

        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            OnBackClick = null;
        }

        public PlayerDetailPopup WithParams(Action onBackClik)
        {
            OnBackClick = onBackClik;

            return this;
        }

        private void OnRemoveClick(object sender, UnitStack unitToRemove)
        {
            // Opens a confirm popup that names the unit and shows its sprite.
            _screenManager.ShowScreen<GenericHeroesPopup>().WithParams(GenericPopup.GenericPopupType.Confirm, "Remove?")
                          .SetDescription($"Are you sure you want to remove {unitToRemove.UnitTemplate.name} ?")
                          .SetIcon(unitToRemove.UnitTemplate.Skin.UnitSprite)
                          .SetConfirmAction(() =>
                                            {
                                            });
        }

        private void OnUnitClick(object sender, UnitStack unit)
        {
        }

        public void AddStat(int statNumber)
        {
            // Numbers 1 to 5 map to Attack, Defense, Luck, Leadership and Magic, in that order.
            switch (statNumber)
            {
                case 1:
                    player.PlayerHero.Hero.Stats.Attack++;
                    break;
                case 2:
                    player.PlayerHero.Hero.Stats.Defense++;
                    break;
                case 3:
                    player.PlayerHero.Hero.Stats.Luck++;
                    break;
                case 4:
                    player.PlayerHero.Hero.Stats.Leadership++;
                    break;
                case 5:
                    player.PlayerHero.Hero.Stats.Magic++;
                    break;
            }
            // The point is spent and the view refreshed. For example, with 1 point left,
            // AddStat(2) raises Defense, drops the count to 0, and CheckStatAdittion then hides
            // the stat panel.
            player.PlayerHero.StatsToDistribute--;
            SetDetails(player.PlayerHero);
        }

        public void ArmyClick()
        {
            // The disabled button marks the tab that is showing, and the other button is
            // re-enabled so the player can switch back.
            ArmyButton.interactable      = false;
            SpellBookButton.interactable = true;

            ArmyPanel.gameObject.Activate();
            SpellBookBookPanel.gameObject.Deactivate();
        }

        public void SpellBookClick()
        {
            SpellBookButton.interactable = false;
            ArmyButton.interactable      = true;

            ArmyPanel.gameObject.Deactivate();
            SpellBookBookPanel.gameObject.Activate();
        }

        private void OnEnable()
        {
            SetDetails(player.PlayerHero);
            Caption.text = player.Username;
            // Opening always starts on the army tab.
            ArmyClick();

            HeroDropdown.ClearOptions();
            // Options are built in the same order as PlayerHeroes, so a dropdown index matches a
            // list index.
            HeroDropdown.AddOptions(player.PlayerHeroes.Select(x => new TMP_Dropdown.OptionData(x.Hero.Name, x.Hero.Icon)).ToList());

            // Selects the active hero by its position in PlayerHeroes.
            HeroDropdown.value = (player.PlayerHeroes.IndexOf(player.PlayerHero));
        }

        public void HeroChange(int index)
        {
            // The index is used directly into PlayerHeroes, which holds because the options were
            // built from that list in order.
            var hero = player.PlayerHeroes[index];
            // Switches the account's hero first and then redraws with that same hero, so the stats
            // and army shown belong to the new hero.
            player.ChnageHero(hero);
            SetDetails(hero);
        }

        private void SetDetails(IPlayerHero hero)
        {
            HeroHeader.SetHero(hero, 0);
            HeroHeader.LevelText.text = $"lvl {hero.Level}";

            var nextLevelExp = HeroLevelConfig.GetNextLevelExperience(hero.Level);
            HeroExperinece.text = $"{hero.Experience}/{nextLevelExp:F0}";
            // The bar fill is the ratio of the hero's experience to what the next level requires.
            ExperianceFill.fillAmount = hero.Experience/nextLevelExp;

            Stats.SetStats(hero);

            // The army and spell panels are rebuilt from the given hero each time, so switching
            // heroes or adding a stat refreshes them.
            ArmyPanel.Init(hero.GetArmy<UnitStack,UnitTemplate>().Army, hero.ArmySize, 6);
            SpellBookBookPanel.Init(hero.Spells.Collection, hero.MaxMana, hero.MaxMana, false);

            CheckStatAdittion(hero);
        }

        private void CheckStatAdittion(IPlayerHero hero)
        {
            // The stat panel is visible only while the hero has at least one unspent point.
            if (hero.StatsToDistribute > 0)
            {
                StatModificationPanel.gameObject.Activate();
            }
            else
            {
                StatModificationPanel.gameObject.Deactivate();
            }
        }
    }
}
