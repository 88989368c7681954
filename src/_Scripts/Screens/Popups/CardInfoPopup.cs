/*
 * Shows a detail popup for a unit, spell or hero card and turns the detail panel's clicks into
 * static events that other code listens to. Callers pick what to show with a WithParams overload
 * and, if needed, SetNavigation, and each returns the popup so the calls can be chained. Start
 * connects the panel's sub-panel events to private forwarders. The two upgrade handlers also
 * charge Gold, apply the upgrade through a card service and refresh the panel before raising their
 * event, or send the player to the shop when the upgrade can't be made.
 */
using System;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Players;
using _Scripts.Timers;
using _Scripts.UI.FightDetailPopup;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _Scripts.Screens.Popups
{
    [View("CardInfoPopup", closePrevious : true)]
    public class CardInfoPopup : BasePopupScreen
    {
        public CardDetailPanel CardDetailPanel;
        public Button CloseButton;
        public HeroesCardUnitService CardService;
        public HeroesSpellCardService SpellCardService;
        public GameCurrency Gold;

        [Inject] private PlayerDetails player;

        /// <summary>
        /// The events are static, so listeners subscribe once and hear every popup instance. The
        /// forwarders pass the panel's own sender through, except OnNavigation and OnBackClick,
        /// which pass this popup as sender.
        /// </summary>
        public static event EventHandler<NavigateParams> OnNavigation;
        public static event EventHandler<ArmyStackCard> OnHealClick;
        public static event EventHandler<ArmyStackCard> OnUpgradeUnitClick;
        public static event EventHandler<HeroesSpellCard> OnUpgradeSpellClick;
        public static event EventHandler<HeroManaTimer> OnHeroManaFillClick;
        public static event EventHandler<int> OnStatAdd;

        public static event EventHandler<CardInfoPopup> OnBackClick;

        /// <summary>
        /// OnBackClick is raised before base.Back, so listeners get the popup before it goes back.
        /// </summary>
        public override void Back()
        {
            OnBackClick?.Invoke(this, this);
            base.Back();
        }

        private void Start()
        {
            base.Start();
            CardDetailPanel.OnNavigation += CardDetailPanelOnOnNavigation;
            CardDetailPanel.UnitDetails.OnUpgradeClick += UpgradeUnitClik;
            CardDetailPanel.SpellDetails.OnUpgradeClick += UpgradeSpellClik;
            CardDetailPanel.UnitDetails.OnHealClick += UnitHealClick;
            CardDetailPanel.HeroDetails.OnStatAdd += HeroStatChange;
        }

        private void HeroStatChange(object sender, int e)
        {
            OnStatAdd?.Invoke(sender, e);
        }

        private void HeroManaFillClick(object sender, HeroManaTimer e)
        {
            OnHeroManaFillClick?.Invoke(sender, e);
        }

        private void UnitHealClick(object sender, ArmyStackCard e)
        {
            OnHealClick?.Invoke(sender, e);
        }

        private void UpgradeSpellClik(object sender, HeroesSpellCard card)
        {
            // A card that can't be upgraded and a shortage of gold both fall to the else branch,
            // which sends the player to the shop scrolled to Gold.
            if (card.IsUpgradable && Gold.HasEnought(card.UpgradeDetails.UpgradeCost, "Spell_Card_upgrade"))
            {
                // First throws if the player has no spell whose card Id matches, so the panel must
                // only offer upgrades for spells the player owns.
                var dyanmic = player.PlayerSpells.First(x => x.Spell.Card.Id == card.Id);
                // The cost is read before UpgradeHeroesCard, so the deduction uses the price
                // checked above even if the upgrade changes the card's upgrade details.
                var cost = card.UpgradeDetails.UpgradeCost;
                SpellCardService.UpgradeHeroesCard(card);
                CardDetailPanel.SpellDetails.UpgradeEffect(dyanmic);
                CardDetailPanel.CardDetails.LevelPanel.SetLevel(card);
                Gold.Value -= cost;
                OnUpgradeSpellClick?.Invoke(sender, card);
            }
            else
            {
                _screenManager.ClosePopup<CardInfoPopup>();
                _screenManager.ShowScreen<ShopScreen>().ScrollTo(Gold);
            }
        }

        private void UpgradeUnitClik(object sender, ArmyStackCard card)
        {
            if (card.Card.IsUpgradable && Gold.HasEnought(card.Card.UpgradeDetails.UpgradeCost, "Unit_Card_upgrade"))
            {
                var cost = card.Card.UpgradeDetails.UpgradeCost;
                CardService.UpgradeHeroesCard(card.Card);
                // Upgrading also refills the stack by healing MaxCount minus Count. With a
                // MaxCount of 10 and a Count of 7, it heals 3 and leaves the stack full.
                player.HealUnit(card.Stack, card.Stack.MaxCount - card.Stack.Count);
                Gold.Value -= cost;
                CardDetailPanel.UnitDetails.UpgradeEffect(card);
                CardDetailPanel.CardDetails.LevelPanel.SetLevel(card.Card);
                OnUpgradeUnitClick?.Invoke(sender, card);
            }
            else
            {
                _screenManager.ClosePopup<CardInfoPopup>();
                _screenManager.ShowScreen<ShopScreen>().ScrollTo(Gold);
            }
        }

        private void CardDetailPanelOnOnNavigation(object sender, NavigateParams e)
        {
            OnNavigation?.Invoke(this, e);
        }

        /// <summary>
        /// Each WithParams overload hands its data to the matching CardDetailPanel setter and
        /// returns the popup for chaining. healingTimer may be left null.
        /// </summary>
        public CardInfoPopup WithParams(ArmyStackCard card, UnitHealingTimer healingTimer = null)
        {
            CardDetailPanel.SetUnitCard(card, healingTimer);
            return this;
        }

        public CardInfoPopup WithParams(Units.UnitTemplateCard unitTemplate, IHeroesCard card)
        {
            CardDetailPanel.SetUnitCard(unitTemplate, card);
            return this;
        }


        public CardInfoPopup WithParams(DynamicHeroSpell spell, HeroesSpellCard card)
        {
            // Owned spells are shown together with the injected player's hero.
            CardDetailPanel.SetSpellCard(spell, card, player.PlayerHero);
            return this;
        }

        public CardInfoPopup WithParams(SpellCard spellCard, Spells.HeroSpell spellTemplate)
        {
            CardDetailPanel.SetSpellCard(spellCard, spellTemplate);
            return this;
        }

        public CardInfoPopup WithParams(IPlayerHero hero)
        {
            CardDetailPanel.SetHeroCard(hero);
            return this;
        }

        /// <summary>
        /// Passes the card's position and the total card count on to the panel's navigation
        /// controls.
        /// </summary>
        public CardInfoPopup SetNavigation(int index, int cardsCount)
        {
            CardDetailPanel.SetNavigation(index, cardsCount);
            return this;
        }
    }
}
