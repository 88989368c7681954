/*
 * Lets the player build the current hero's army and spellbook from owned cards, open detail
 * popups, heal units and switch heroes. Start subscribes to the selector and slot panels, and Init
 * passes the rebuild work to EnsureAfterStartRun before raising OnCardsInitialised. Slot panel
 * events write each change back to PlayerDetails, which is the source of every card list and of
 * the hero's saved stack positions. Popup events are static on CardInfoPopup, so they are attached
 * for each opened popup and detached in CleanupInfoScreen. Gold is deducted only after HasEnought
 * approves the cost.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Players;
using _Scripts.Screens.Popups;
using _Scripts.UI.Cards;
using _Scripts.UI.Common;
using _Scripts.UI.FightDetailPopup;
using _Scripts.UI.Mana;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _Scripts.Screens
{
    [View("CardManagmentScreen_2", false, true)]
    public class CardManagmentScreen : ScreenView
    {
        /// <summary>
        /// Player data behind every list here: owned cards, heroes, the active hero's army and
        /// spells, and healing costs.
        /// </summary>
        [Inject] PlayerDetails player;
        [Inject] private ITooltipService tooltip;
        public AllCardsPanel CardsSelector;

        public HeroArmyCardsPanel HeroArmy;
        public HeroSpellbookPanel HeroSpells;

        public ScrollRect Scroller;

        public Transform HeroSelector;

        /// <summary>
        /// The three services supply the locked, unowned cards shown in the selector and the
        /// templates the locked-card popups need.
        /// </summary>
        public HeroesCardUnitService CardService;
        public HeroesSpellCardService SpellCardService;
        public HeroCardsService HeroCardService;

        public HeroMana ManaDetail;

        public GameCurrency Gold;
        public InsufficientCurrencyEvent InsuficcientCurrency;

        private bool HealUpdate;
        /// <summary>
        /// Card last highlighted in the selector; CardSelected deselects it before storing the new
        /// one, so only one stays highlighted.
        /// </summary>
        private SelectableCardPrefab Selected = null;

        /// <summary>
        /// Measured once in Start; CardSelected uses these heights to work out where to scroll.
        /// </summary>
        private float cardHeight;
        private float baseComponentsHeight;
        private float viewportHeight;

        public event EventHandler<CardManagmentScreen> OnCardsInitialised;

        /// <summary>
        /// Builds the selector and hero slots when the screen is created; Init rebuilds them on
        /// each later showing.
        /// </summary>
        public override void OnCreate()
        {
            this.InitialiseCards();
            this.SetupHeroProperties();
        }

        public override void Back()
        {
            base.Back();
            this._screenManager.ShowScreen<MainMenuScreen>(null);

        }

        /// <summary>
        /// Each panel's select events go to CardSelected, and its use events go to the OnUseClick
        /// overload that matches the event's argument type. Mathf.Abs keeps the measured heights
        /// positive whatever the sign of sizeDelta.
        /// </summary>
        void Start()
        {
            base.Start();
            CardsSelector.UnitCards.OnInfoClick += ArmyCardsPanelUnitClick;
            CardsSelector.SpellCards.OnInfoClick += SpellCardClick;
            CardsSelector.HeroCards.OnInfoClick += ShowHeroDetail;

            CardsSelector.HeroCards.OnSelectClick += CardSelected;
            CardsSelector.UnitCards.OnSelectClick += CardSelected;
            CardsSelector.SpellCards.OnSelectClick += CardSelected;

            CardsSelector.UnitCards.OnUseClick += OnUseClick;
            CardsSelector.SpellCards.OnUseClick += OnUseClick;
            CardsSelector.HeroCards.OnUseClick += OnUseClick;

            CardsSelector.LockedUnits.OnCardClick += LockedUnitClick;
            CardsSelector.LockedSpells.OnCardClick += LockedSpellClick;
            CardsSelector.LockedHeroes.OnCardClick += LockedHeroClick;

            HeroArmy.OnSlotFilled += UnitSlotFilled;
            HeroArmy.OnEmptied += UnitSlotEmtied;

            HeroSpells.OnEmptied += SpellSlotEmtied;
            HeroSpells.OnSlotFilled += SpellSlotFilled;

            CardsSelector.CardNavigation.NavigateArmy();
            cardHeight = CardsSelector.UnitCards.Prefab.GetComponent<RectTransform>().sizeDelta.y;
            baseComponentsHeight = Mathf.Abs(HeroArmy.GetComponent<RectTransform>().sizeDelta.y) + Mathf.Abs(HeroSpells.GetComponent<RectTransform>().sizeDelta.y) + Mathf.Abs(CardsSelector.CardNavigation.GetComponent<RectTransform>().sizeDelta.y);
            viewportHeight = Mathf.Abs(Scroller.viewport.sizeDelta.y);
        }

        /// <summary>
        /// Scrolls so the chosen card stays in view, then makes it the only selected card. Example
        /// with cardHeight 200, RowSpacing 20 and baseComponentsHeight 1000: a card at y -620 gives
        /// distFromTop = (int)(500 / 200) = 2, and barrier = 300 + 400 = 700. If the content is at
        /// 500, it tweens to 700. If it is above 1100, then with viewportHeight 800 it tweens to
        /// 700 - (800 - 300) = 200. A card at y 0 or above scrolls the content back to the top.
        /// </summary>
        private void CardSelected(object sender,SelectableCardPrefab e)
        {
            var top = e.GetComponent<RectTransform>().anchoredPosition.y;
            if (top < 0)
            {
                var distFromTop = (int)(-(top + cardHeight / 2 + CardsSelector.RowSpacing) / cardHeight);
                var barrier = baseComponentsHeight * 0.3f + distFromTop * cardHeight;
                if (Scroller.content.anchoredPosition.y < barrier)
                {
                    ((RectTransform)Scroller.content).DOAnchorPosY(barrier, 0.3f);
                }
                else if (Scroller.content.anchoredPosition.y > barrier + 2 * cardHeight)
                {
                    ((RectTransform)Scroller.content).DOAnchorPosY(barrier - (viewportHeight - cardHeight - cardHeight / 2), 0.3f);
                }
            }
            else 
            {
                ((RectTransform)Scroller.content).DOAnchorPosY(0, 0.3f);
            }
            Selected?.Deselect();
            this.Selected = e;
        }
        /// <summary>
        /// The rebuild runs inside the EnsureAfterStartRun callback. Subscribers to
        /// OnCardsInitialised are told only after the selector and hero slots hold the current
        /// data.
        /// </summary>
        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            EnsureAfterStartRun(() =>
            {
                this.InitialiseCards();
                this.SetupHeroProperties();
                this.OnCardsInitialised?.Invoke(this, this);
            });
        }

        /// <summary>
        /// Army cards are sorted by unit fraction id and then rarity, spells by rarity, and every
        /// locked list by UnlockRank. Owned heroes keep the player's order.
        /// </summary>
        private void InitialiseCards()
        {
            this.CardsSelector.Init(
            this.player.GetCardArmy().OrderBy(x => x.Stack.UnitTemplate.UnitFraction.Id).ThenBy(x => x.Card.Card.Rarity.Value).ToList(),
            this.player.GetCardSpellBook().OrderBy(x=> x.Card.Rarity.Value).ToList(),
                this.player.PlayerHeroes,
                 this.CardService.GetUnOwnedCards().OrderBy(x => x.UnlockRank).ToList(),
                 this.SpellCardService.GetUnOwnedCards().OrderBy(x => x.UnlockRank).ToList(),
                 this.HeroCardService.GetUnOwnedCards(player).OrderBy(x => x.UnlockRank).ToList());
        }

        /// <summary>
        /// The spell must be in PlayerSpells, because First throws when nothing matches. The
        /// navigation position is the spell's index in that list.
        /// </summary>
        private void SpellCardClick(object sender,HeroesSpellCard card)
        {
            var spell = this.player.PlayerSpells.First(x => x.Spell.Card.Id == card.Id);
            CardInfoPopup info = this._screenManager.ShowScreen<CardInfoPopup>().WithParams(spell, card).SetNavigation(this.player.PlayerSpells.IndexOf(spell), this.player.PlayerSpells.Count);
            this.HookUpInfoHandlers(info);
        }

        /// <summary>
        /// The popup gets the stack's healing data from the player, and navigation runs over
        /// PlayerArmy.Army.
        /// </summary>
        private void ArmyCardsPanelUnitClick(object sender, ArmyStackCard card)
        {
            CardInfoPopup info = this._screenManager.ShowScreen<CardInfoPopup>().WithParams(card, this.player.GetUnitHealing(card.Stack)).SetNavigation(this.player.PlayerArmy.Army.IndexOf(card.Stack), this.player.PlayerArmy.Army.Count);
            this.HookUpInfoHandlers(info);
        }

        private void ShowHeroDetail(object sender, CardsPlayerHero hero)
        {
            CardInfoPopup info = this._screenManager.ShowScreen<CardInfoPopup>().WithParams(hero).SetNavigation(this.player.PlayerHeroes.IndexOf(hero), this.player.PlayerHeroes.Count);
            this.HookUpInfoHandlers(info);
        }

        /// <summary>
        /// The locked-card popups set no navigation and hook no handlers, so upgrade or heal events
        /// from them do not reach this screen.
        /// </summary>
        private void LockedSpellClick(object sender, IGameCard e)
        {
            var spellCard = e as SpellCard;
            this._screenManager.ShowScreen<CardInfoPopup>().WithParams(spellCard, this.SpellCardService.GetHeroSpell(spellCard.Id).Spell);
        }

        private void LockedUnitClick(object sender, IGameCard e)
        {
            var unitCard = e as UnitCard;
            this._screenManager.ShowScreen<CardInfoPopup>().WithParams(this.CardService.GetUnitTemplate(e.Id), this.CardService.GetHeroesCard(unitCard));
        }

        private void LockedHeroClick(object sender, IGameCard e)
        {
            var heroCard = e as CardsPlayerHero;
            this._screenManager.ShowScreen<CardInfoPopup>().WithParams(heroCard);
        }

        /// <summary>
        /// Detaches first so a popup reopened through navigation, healing or another click is not
        /// subscribed twice to the static events. Removing a handler that is not attached does
        /// nothing.
        /// </summary>
        private void HookUpInfoHandlers(CardInfoPopup info)
        {
            this.CleanupInfoScreen(info, info);
            CardInfoPopup.OnBackClick += CleanupInfoScreen;
            CardInfoPopup.OnNavigation += NatigateDetail;
            CardInfoPopup.OnUpgradeUnitClick += this.UpgradeClik;
            CardInfoPopup.OnUpgradeSpellClick += this.UpgradeSpellClik;
            CardInfoPopup.OnHealClick += this.UnitHealClick;
            CardInfoPopup.OnStatAdd += this.HeroStatChange;
        }

        /// <summary>
        /// Also attached to OnBackClick, so closing the popup removes every handler hooked above.
        /// Both arguments are ignored.
        /// </summary>
        private void CleanupInfoScreen(object sender, CardInfoPopup screen)
        {
            CardInfoPopup.OnNavigation -= NatigateDetail;
            CardInfoPopup.OnBackClick -= CleanupInfoScreen;
            CardInfoPopup.OnUpgradeUnitClick -= UpgradeClik;
            CardInfoPopup.OnUpgradeSpellClick -= UpgradeSpellClik;
            CardInfoPopup.OnHealClick -= this.UnitHealClick;
            CardInfoPopup.OnStatAdd -= HeroStatChange;
        }

        /// <summary>
        /// Opens the neighbouring card of the same kind. For example, DetailIndex 3 with Forward
        /// gives index 4 and backward gives 2. The index must fall inside the list, or the indexer
        /// throws. Reopening goes through the click handlers, which hook the handlers again.
        /// </summary>
        private void NatigateDetail(object sender, NavigateParams e)
        {
            switch (e.Type)
            {
                case CardDetailType.Hero: this.ShowHeroDetail(null, player.PlayerHeroes[e.DetailIndex + (e.Forward ? 1 : -1)]);
                    break;
                case CardDetailType.Spell: SpellCardClick(null, player.GetCardSpellBook()[e.DetailIndex + (e.Forward ? 1 : -1)]);
                    break;
                case CardDetailType.Unit: ArmyCardsPanelUnitClick(null, player.GetCardArmy()[e.DetailIndex + (e.Forward ? 1 : -1)]);
                    break; 
            }
        }

        /// <summary>
        /// The cost is the missing count times the per-unit cost, truncated to int. For example,
        /// MaxCount 10, Count 6 and cost 2.7 give (int)10.8 = 10. On success the stack is filled to
        /// MaxCount, its card is refreshed and the popup is reopened to show the new state.
        /// Otherwise the shop opens, scrolled to gold.
        /// </summary>
        private void UnitHealClick(object sender, ArmyStackCard card)
        {
            var healCost = (int)((card.Stack.MaxCount - card.Stack.Count) * player.GetUnitHealingCost(card.Stack));
            if (this.Gold.HasEnought(healCost, "Card_Managment_Heal_Unit"))
            {
                this.Gold.Value -= healCost;
                this.player.HealUnit(card.Stack, card.Stack.MaxCount - card.Stack.Count);
                this.CardsSelector.UnitCards.Refresh(card);
                this.ArmyCardsPanelUnitClick(sender, card);
            }
            else
            {
                _screenManager.ShowScreen<ShopScreen>().ScrollTo(this.Gold);
            }
        }

        /// <summary>
        /// SlotIndex is stored with the stack so FillArmy can later put it back in the same slot
        /// through StackPositions.
        /// </summary>
        private void UnitSlotFilled(object sender, UnitArmyCardPrefab unitArmyCardPrefab)
        {
            this.player.AddUnitToHero(unitArmyCardPrefab.Card.Stack, unitArmyCardPrefab.SlotIndex);
        }

        private void UnitSlotEmtied(object sender, UnitArmyCardPrefab unitArmyCardPrefab)
        {
            this.player.RemoveUnitFromHero(unitArmyCardPrefab.Card);
        }  

        private void SpellSlotFilled(object sender, HeroSpellCardPrefab heroSpellCardPrefab)
        {
            this.player.AddSpellToHero(heroSpellCardPrefab.Card);
        }

        private void SpellSlotEmtied(object sender, HeroSpellCardPrefab heroSpellCardPrefab)
        {
            this.player.RemoveSpellFromHero(heroSpellCardPrefab.Card);
        }

        /// <summary>
        /// Toggles a unit card. A card already in a slot is taken out and its filled mark
        /// refreshed; otherwise it goes into the first free slot. When every slot is used, a
        /// tooltip asks for drag-and-drop instead. The sender must be the UnitArmyCardPrefab.
        /// </summary>
        private void OnUseClick(object sender, ArmyStackCard armyCard)
        {
            var card = (UnitArmyCardPrefab)sender;
            var isUsed = this.HeroArmy.GetSlot(card);
            if (isUsed != null)
            {
                this.CardsSelector.UnitCards.RefreshFilled(card);
                this.HeroArmy.EmptyFilledSlot(isUsed);
                card.Deselect();
            }
            else if (this.HeroArmy.HasFreeSlot())
            {
                this.HeroArmy.FillSlot(this.HeroArmy.GetFreeSlot(), card);
                card.Deselect();
            }
            else
            {
                tooltip.Show("Slots full grab and drag card to replace one of the used", card.UseButton.transform, false);
            }
        }

        /// <summary>
        /// Spell version of the same toggle, working on HeroSpells and the spell selector.
        /// </summary>
        private void OnUseClick(object sender, HeroesSpellCard spell)
        {
            var card = (HeroSpellCardPrefab)sender;
            var isUsed = this.HeroSpells.GetSlot(card);
            if (isUsed != null)
            {
                this.CardsSelector.SpellCards.RefreshFilled(card);
                this.HeroSpells.EmptyFilledSlot(isUsed);
                card.Deselect();
            }
            else if (this.HeroSpells.HasFreeSlot())
            {
                this.HeroSpells.FillSlot(this.HeroSpells.GetFreeSlot(), card);
                card.Deselect();
            }
            else
            {
                tooltip.Show("Slots full grab and drag card to replace one of the used", card.UseButton.transform, false);
            }
        }

        /// <summary>
        /// The stat number is ignored: the active hero's card graphic and mana are redrawn after
        /// any stat change.
        /// </summary>
        private void HeroStatChange(object sender, int statNumber)
        {
            this.CardsSelector.HeroCards.GetInstance(this.player.PlayerHero).RefreshUprageGraphic();
            this.ManaDetail.SetMana(player.PlayerHero);
        }

        /// <summary>
        /// The current hero's card is refreshed before the change, because it is about to leave the
        /// hero selector for the new hero's card.
        /// </summary>
        private void OnUseClick(object sender, CardsPlayerHero hero)
        {
            ((HeroCardPrefab)sender).Deselect();
            this.CardsSelector.HeroCards.RefreshFilled(this.CardsSelector.HeroCards.GetInstance(this.player.PlayerHero));
            this.ChangeHero(hero);
        }

        private void UpgradeClik(object sender, ArmyStackCard card)
        {
            this.CardsSelector.UnitCards.Refresh(card);
        }

        private void UpgradeSpellClik(object sender, HeroesSpellCard spell)
        {
            this.CardsSelector.SpellCards.Refresh(spell);
        }

        /// <summary>
        /// The player is updated first so SetupHeroProperties reads the new PlayerHero.
        /// </summary>
        private void ChangeHero(CardsPlayerHero hero)
        {
            this.player.ChangeHero(hero);
            this.SetupHeroProperties()  ;
        }

        /// <summary>
        /// Moves the active hero's card into the hero selector, then rebuilds the army and spell
        /// slots and the mana display from that hero.
        /// </summary>
        private void SetupHeroProperties()
        {
            var heroInstance =this.CardsSelector.HeroCards.GetInstance(this.player.PlayerHero);
            this.SetHeroGraphic(heroInstance);
            this.FillArmy();
            this.FillSpellLibrary();
            this.ManaDetail.SetMana(player.PlayerHero);
        }

        /// <summary>
        /// Reparents the card into HeroSelector as its first child with SlotIndex 1 and stretches
        /// it to fill the parent.
        /// </summary>
        private void SetHeroGraphic(HeroCardPrefab heroInstance)
        {
            heroInstance.transform.SetParent(HeroSelector);
            heroInstance.transform.SetAsFirstSibling();
            heroInstance.SlotIndex = 1;
            heroInstance.GetComponent<RectTransform>().SetFillParent();

        }

        /// <summary>
        /// Clears the filled marks and slots, then re-creates ArmySize slots. Each stack in the
        /// hero's army takes its saved position from StackPositions, or else the first free slot. A
        /// stack is skipped when no unselected selector card matches its card id or no slot is
        /// returned.
        /// </summary>
        private void FillArmy()
        {
            this.CardsSelector.UnitCards.RefreshFilled();    
            this.HeroArmy.Clear();
            this.HeroArmy.Init(this.player.PlayerHero.ArmySize, 4, 3);
            foreach (var stack in this.player.PlayerHero.Units.Army)
            {
                var orgCard = this.CardsSelector.UnitCards.GetUnselectedCard(stack.UnitTemplate.Card.Id);
                if (orgCard != null)
                {
                    var slot = this.player.PlayerHero.StackPositions.ContainsKey(stack.UnitTemplate.Card.Id) ?
                        this.HeroArmy.GetSlot(this.player.PlayerHero.StackPositions[stack.UnitTemplate.Card.Id]) : this.HeroArmy.GetFreeSlot() ;
                    if (slot != null)
                    {
                       
                        this.HeroArmy.FillSlot(slot, orgCard);
                    }
                }
            }
        }

        /// <summary>
        /// Works like FillArmy, except spells have no saved positions and fill free slots in
        /// collection order.
        /// </summary>
        private void FillSpellLibrary()
        {
            this.CardsSelector.SpellCards.RefreshFilled();
            this.HeroSpells.Clear();
            this.HeroSpells.Init(this.player.PlayerHero.SpellCount, 2, 2);
            foreach (var spell in this.player.PlayerHero.Spells.Collection)
            {
                var orgCard = this.CardsSelector.SpellCards.GetUnselectedCard(spell.Spell.Card.Id);
                if (orgCard != null)
                {
                    var slot = this.HeroSpells.GetFreeSlot();
                    if (slot != null)
                    {
                        this.HeroSpells.FillSlot(slot, orgCard);
                    }
                }
            }
        }

        /// <summary>
        /// Heals only the hero's stacks below MaxCount. Costs are summed before the single int
        /// cast. For example, 3 missing at 1.5 plus 1 missing at 1.5 gives 4.5 + 1.5 = 6. The Where
        /// query is enumerated again in the loop after gold is deducted, and each stack is tested
        /// before it is healed.
        /// </summary>
        public void HealAllClick()
        {
            var healthstackcards = this.player.GetHeroCardArmy().Where(x => x.Stack.Count < x.Stack.MaxCount);
            var healCost = (int)healthstackcards.Select(x => new {Cost = (x.Stack.MaxCount - x.Stack.Count) * this.player.GetUnitHealingCost(x.Stack), Card = x}).Sum(x => x.Cost);
            if (this.Gold.HasEnought(healCost, "Card_Managment_Heal_All"))
            {
                this.Gold.Value -= healCost;
                foreach (var card in healthstackcards)
                {
                    this.player.HealUnit(card.Stack, card.Stack.MaxCount - card.Stack.Count);
                    this.CardsSelector.UnitCards.Refresh(card);
                }
            }
        }

        void Update()
        {
        }
    }
}
