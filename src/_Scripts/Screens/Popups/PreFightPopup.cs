/*
 * Shows the hero's army and spellbook before a fight, lets the player heal wounded unit stacks
 * with gold, a free refill or a rewarded ad, and then runs a caller-supplied fight action. Start
 * creates one hidden card instance per army slot and per spell slot. WithParams, run through
 * EnsureAfterStartRun, fills those cards from the player's current army and spells and subscribes
 * to the most recent healing timer. Update keeps the heal-cost label current while any stack is
 * below its maximum; once none is, it swaps the heal buttons for the plain fight button. The timer
 * subscription is removed again in OnDisable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards.Spells;
using _Scripts.Events;
using _Scripts.Events.Signals;
using _Scripts.HSM.States.Event;
using _Scripts.Players;
using _Scripts.Strings;
using _Scripts.Timers;
using _Scripts.UI.Common;
using _Scripts.UI.FightDetailPopup;
using _Scripts.Utils;
using _Scripts.Utils.Services;
using Assets.Ads;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;

namespace _Scripts.Screens.Popups
{
    [View("PreFightPopup", true, false)]
    public class PreFightPopup : BasePopupScreen
    {
        public HeroArmyCardsPanel HeroArmy;
        public HeroSpellbookPanel HeroSpells;
        public HeroHeader HeroHeader;
        public UnitArmyCardPrefab Prefab;
        public HeroSpellCardPrefab SpellPrefab;
        public Button FightButton;
        public Button FightAnywayButton;
        public Button GoldHealButton;
        public Button VideoHealButton;
        public TextMeshProUGUI FullyHealedTimer;
        public TextMeshProUGUI TimerLabel;
        public Image FulleHealedFill;
        public TextMeshProUGUI HealAllButtonCost;
        
        /// <summary>
        /// Threshold in seconds: while the latest healing timer expires in fewer seconds than this,
        /// healing costs nothing (see HealingLowerThan).
        /// </summary>
        [SerializeField]
        private int freeHealTime;

        public Nordedor.Framework.Currencies.ScriptableObjects.GameCurrency Gold;




        [Inject] private ITooltipService tooltip;
        [Inject] public PlayerDetails player;
        [Inject] public GameStateHandler GameStateHandler;
        [Inject] private FlyCamService flyCam;

        /// <summary>
        /// Filled once in Start and indexed by slot position in FillArmy, so index i is always the
        /// card placed in army slot i.
        /// </summary>
        private readonly List<UnitArmyCardPrefab> cards = new List<UnitArmyCardPrefab>();
        private readonly List<HeroSpellCardPrefab> spells = new List<HeroSpellCardPrefab>();

        /// <summary>
        /// Stored by WithParams and invoked by FightClick only after the popup has closed.
        /// </summary>
        private Action fightClickAction;

        /// <summary>
        /// Set by WithParams; while true, Update recomputes the heal cost each frame. It turns
        /// false once no stack is missing units, and from then on Update shows only the fight
        /// button.
        /// </summary>
        private bool updateHealCosts;

        /// <summary>
        /// Timer of the most recently healed unit. It drives the fill bar and countdown, and it
        /// decides the free-heal window; when it is null there is no free window.
        /// </summary>
        private UnitHealingTimer lasteHealedUnit;

        private void Start()
        {
            base.Start();
            // FillArmy and FillSpellBook index cards and spells by slot, so these instances must
            // exist before the WithParams callback runs.
            for (int i = 0; i < HeroArmy.Slots.Count; i++)
            {
                var card = CreateCardPrefab();
                HeroArmy.FillSlot(HeroArmy.Slots[i], card);
            }

            for (int i = 0; i < HeroSpells.Slots.Count; i++)
            {
                var card = CreateSpellCard();
                HeroSpells.FillSlot(HeroSpells.Slots[i], card);
            }
        }

        private void OnEnable()
        {
            // The events are raised from CardInfoPopup's type, so each enable must be paired with
            // the removal in OnDisable or handlers would pile up.
            CardInfoPopup.OnUpgradeUnitClick += UpgradeUnitClik;
            CardInfoPopup.OnUpgradeSpellClick += UpgradeSpellClik;
        }

        private void OnDisable()
        {
            CardInfoPopup.OnUpgradeUnitClick -= UpgradeUnitClik;
            CardInfoPopup.OnUpgradeSpellClick -= UpgradeSpellClik;
            // No timer is subscribed when the hero had no healing unit.
            if (lasteHealedUnit != null)
            {
                lasteHealedUnit.OnTimerUpdate -= UpdateFullyHealed;
                lasteHealedUnit.OnTimerExpired -= FullyHealExpired;
            }
        }

        public PreFightPopup WithParams(Action fightClickAction)
        {
            // Resets the button layout: the heal and fight-anyway buttons are shown and the plain
            // fight button is hidden until Update finds no wounded stack. Returns this for
            // chaining.
            EnsureAfterStartRun(() =>
            {
                GoldHealButton.gameObject.Activate();
                VideoHealButton.gameObject.Activate();
                FightAnywayButton.gameObject.Activate();
                TimerLabel.gameObject.Activate();
                FightButton.gameObject.Deactivate();
                updateHealCosts = true;
                HeroHeader.SetHero(player.PlayerHero, 0);
                FillArmy();
                FillSpellBook();
                this.fightClickAction = fightClickAction;

                lasteHealedUnit = player.GetLatestHealingUnit(player.PlayerHero);
                if (lasteHealedUnit != null)
                {
                    lasteHealedUnit.OnTimerUpdate += UpdateFullyHealed;
                    lasteHealedUnit.OnTimerExpired += FullyHealExpired;
                }
            });
            return this;
        }

        /// <summary>
        /// Called when the healing timer runs out; it shows a full bar and hides the countdown
        /// label.
        /// </summary>
        private void FullyHealExpired(object sender, ITimedComponent e)
        {
            FulleHealedFill.fillAmount = 1;
            FullyHealedTimer.text = "Army full";
            TimerLabel.gameObject.Deactivate();
        }

        private void UpdateFullyHealed(object sender, HealthTimerUpdateParams update)
        {
            // The remaining time becomes a countdown string, and the healed portion drives the
            // fill bar.
            FullyHealedTimer.text = DateTimeHelper.FormatTimeIntervalCountdown(update.Reaminig);
            FulleHealedFill.fillAmount = update.FullyHealedPortion;
        }


        private void FillArmy()
        {
            // Slots past the army count get their card hidden. For example, with 3 units, cards 0
            // to 2 are set up and every later slot's card is deactivated.
            HeroArmy.Init(player.PlayerHero.ArmySize, 4, 3);
            var units = player.GetHeroCardArmy();
            for (int i = 0; i < HeroArmy.Slots.Count; i++)
            {
                if (i < units.Count)
                {
                    var item = units[i];
                    SetupCard(item, cards[i]);
                }
                else
                {
                    cards[i].gameObject.Deactivate();
                }
            }
        }

        private void FillSpellBook()
        {
            // Works the same way as FillArmy, using the spell count and the spell card list.
            HeroSpells.Init(player.PlayerHero.SpellCount, 2, 2);
            var sp = player.GetHeroCardSpellBook();
            for (int i = 0; i < HeroSpells.Slots.Count; i++)
            {
                if (i < sp.Count)
                {
                    var item = sp[i];
                    SetupCard(item, spells[i]);
                }
                else
                {
                    spells[i].gameObject.Deactivate();
                }
            }
        }

        private void UpgradeSpellClik(object sender, HeroesSpellCard e)
        {
            // Redraws only a visible card whose spell compares equal to the upgraded one; upgrades
            // of spells not shown are ignored.
            var card = spells.FirstOrDefault(x => x.Card == e);
            if (card != null)
            {
                card.SetSpellCard(e);
            }
        }

        private void UpgradeUnitClik(object sender, ArmyStackCard e)
        {
            // Same lookup for unit cards, so an upgrade made in the info popup shows here at once.
            var card = cards.FirstOrDefault(x => x.Card == e);
            if (card != null)
            {
                card.SetUnitCard(e);
            }
        }

        private void SetupCard(ArmyStackCard unit, UnitArmyCardPrefab unitArmyCardPrefab)
        {
            unitArmyCardPrefab.SetUnitCard(unit);
            unitArmyCardPrefab.Usable = false;
            SetupUnitHealing(unitArmyCardPrefab);
            // The handler is removed before it is added because every WithParams call runs
            // SetupCard on the same card instances again.
            unitArmyCardPrefab.OnInfoClick -= InfoClick;
            unitArmyCardPrefab.OnInfoClick += InfoClick;
            unitArmyCardPrefab.gameObject.Activate();
        }

        private void InfoClick(object sender, ArmyStackCard e)
        {
            // A unit card opens the info popup with no spell argument.
            _screenManager.ShowScreen<CardInfoPopup>().WithParams(e, null);
        }

        private void SetupCard(HeroesSpellCard spell, HeroSpellCardPrefab unitArmyCardPrefab)
        {
            unitArmyCardPrefab.SetSpellCard(spell);
            unitArmyCardPrefab.Usable = false;
            unitArmyCardPrefab.OnInfoClick -= InfoClick;
            unitArmyCardPrefab.OnInfoClick += InfoClick;
            unitArmyCardPrefab.gameObject.Activate();
        }

        private void InfoClick(object sender, HeroesSpellCard e)
        {
            // Finds the player's owned spell with the same card Id. First throws if the player
            // owns none.
            var s = player.PlayerSpells.First(x => x.Spell.Card.Id == e.Card.Id);
            _screenManager.ShowScreen<CardInfoPopup>().WithParams(s, e);
        }

        private void SetupUnitHealing(UnitArmyCardPrefab card)
        {
            // A timer is attached only when this stack is currently healing.
            var healingTimer = player.GetUnitHealing(card.Card.Stack);
            if (healingTimer != null)
            {
                card.SetHealingTimer(healingTimer);
            }
        }


        private UnitArmyCardPrefab CreateCardPrefab()
        {
            // Each instance starts inactive; SetupCard activates it once a unit or spell is
            // assigned.
            var cart = Instantiate(Prefab);
            cart.gameObject.SetActive(false);
            cards.Add(cart);
            return cart;
        }

        private HeroSpellCardPrefab CreateSpellCard()
        {
            var cart = Instantiate(SpellPrefab);
            cart.gameObject.SetActive(false);
            spells.Add(cart);
            return cart;
        }

        public void FightClick()
        {
            // Fighting needs at least one unit. The popup is closed before the action runs, so the
            // action sees it closed.
            if (player.PlayerHero.Units.Army.Any())
            {
                _screenManager.ClosePopup<PreFightPopup>();
                fightClickAction?.Invoke();
            }
            else
            {
                tooltip.Show("Please fill units to your army", HeroArmy.transform);
            }
        }

        public void ReviveClick()
        {
            // Inside the free window the army heals at once; otherwise HealAll runs only from the
            // rewarded-ad callback.
            if (HealingLowerThan(freeHealTime))
            {
                HealAll();
            }
            else
            {
                AdsHelper.Instance.ShowRewarded(() => { HealAll(); }, "Heal_Army", "POSITION_DEFAULT");
            }
        }

        public void HealAllClick()
        {
            // Only stacks below MaxCount are healed and charged.
            var units = player.GetHeroCardArmy().Where(x => x.Stack.Count < x.Stack.MaxCount).ToList();
            var cost = ArmyHealCost(units);
            // Healing is free when refills remain or the timer is nearly done. A refill is spent
            // only when the window is not the reason. Example: FreeRefils 2, freeHealTime 60,
            // timer 300s away gives a free heal and FreeRefils 1; with the timer 30s away
            // FreeRefils stays 2.
            if (GameStateHandler.GameState.FreeRefils > 0 || HealingLowerThan(freeHealTime))
            {
                HealArmy(units);
                if (!HealingLowerThan(freeHealTime))
                {
                    GameStateHandler.GameState.FreeRefils--;
                }
            }
            else
            {
                // Gold is deducted only after HasEnought succeeds; otherwise nothing is healed
                // here.
                if (Gold.HasEnought(cost, "PreFightHeal"))
                {
                    Gold.Value -= cost;
                    HealArmy(units);
                }
            }
        }

        private void HealArmy(IEnumerable<ArmyStackCard> units)
        {
            foreach (var item in units)
            {
                // Heals the missing amount. A stack at 7 of 10 is healed by 3.
                player.HealUnit(item.Stack, item.Stack.MaxCount - item.Stack.Count);
            }
        }

        /// <summary>
        /// Runs every frame.
        /// </summary>
        private void Update()
        {
            if (updateHealCosts)
            {
                var units = player.GetHeroCardArmy().Where(x => x.Stack.Count < x.Stack.MaxCount).ToList();
                var cost = ArmyHealCost(units);
                if (GameStateHandler.GameState.FreeRefils > 0 || HealingLowerThan(freeHealTime))
                {
                    HealAllButtonCost.text = "free";
                }
                else
                {
                    HealAllButtonCost.text = cost.ToString();
                }

                // Stays true only while some stack is still wounded. On the next frame after that,
                // the else branch shows the fight button.
                updateHealCosts = units.Any();
            }
            else
            {
                GoldHealButton.gameObject.Deactivate();
                VideoHealButton.gameObject.Deactivate();
                FightAnywayButton.gameObject.Deactivate();
                FightButton.gameObject.Activate();
            }
        }

        private int ArmyHealCost(List<ArmyStackCard> units)
        {
            // Sums the missing units times the per-unit cost, cast to int. Example: 3 missing at 5
            // and 2 missing at 10 gives 15 + 20 = 35.
            return (int)units.Select(x => (x.Stack.MaxCount - x.Stack.Count) * player.GetUnitHealingCost(x.Stack)).Sum();
        }

        private bool HealingLowerThan(int seconds)
        {
            if (lasteHealedUnit != null)
            {
                // Remaining seconds until the timer expires. Example: 45s left with a threshold of
                // 60 returns true; an already expired timer gives a negative value and also
                // returns true.
                return (lasteHealedUnit.ExpireIn - TimeService.Now).TotalSeconds < seconds;
            }
            else
            {
                return false;
            }
        }

        private void HealAll()
        {
            // Heals the whole army through the player, then rebuilds the cards so they show the
            // new counts.
            player.HealHeroArmy();
            FillArmy();
        }
    }
}
