/*
 * Shows one army unit stack's stats, count, health bar, abilities and upgrade state, and plays its
 * healing and upgrade feedback. The ArmyStackCard overload of SetCard stores the card, refreshes
 * stats and abilities, and attaches an optional healing timer. The template overload shows a
 * level-1 preview with the heal, health and upgrade parts hidden. While a timer is attached, its
 * tick and healed events update count and cost, and ClearTimer detaches them. The heal and upgrade
 * clicks raise events that carry the stored card.
 */
using System;
using _Scripts.Players;
using _Scripts.Timers;
using _Scripts.UI.FightDetailPopup;
using _Scripts.UI.Cards;
using Nordedor.Framework.Core.Extensions;
using DG.Tweening;
using DTValidator.Internal;
using UnityEngine;
using UnityEngine.UI;

using _Scripts.Units;
using TMPro;
using _Scripts.Cards;
using System.Linq;

namespace _Scripts.UI.Common
{

    public class HeroArmyUnitInfoPanel : MonoBehaviour
    {

        public UnitStatsPanel UnitStats;

        public TextMeshProUGUI CountText;

        public Button HealButton;

        public TextMeshProUGUI HealCostCost;

        public FractionHeader FractionHeader;

        public FightDetailPopup.UnitCardHealthPanel HealthPanel;

        public UnitUpgradePanel UpgradeDetails;

        public AbilitiesPanel AbilitiesPanel;

        public ParticleSystem AbilitiesEffectPrefab;

        public event EventHandler<ArmyStackCard> OnHealClick;

        public event EventHandler<ArmyStackCard> OnUpgradeClick;


        /// <summary>
        /// Set only by the ArmyStackCard overload of SetCard. UpdateCount, UpgradeClick and
        /// HealClick read it, so that overload must run before them.
        /// </summary>
        ArmyStackCard card;

        /// <summary>
        /// Holds the timer whose events this panel is subscribed to. SetupHealing keeps it to one
        /// timer at a time.
        /// </summary>
        UnitHealingTimer healingTimer;


        void Start()
        {
            // The listener is added only when an UpgradeDetails panel is assigned.
            this.UpgradeDetails?.UpgradeButton.onClick.AddListener(this.UpgradeClick);
        }

        private void UpgradeClick()
        {
            // Hides the upgrade button before OnUpgradeClick is raised with the stored card.
            this.UpgradeDetails?.UpgradeButton.gameObject.Deactivate();

            OnUpgradeClick?.Invoke(this, card);
        }

        void OnDisable()
        {
            // Detaches the handlers, so the panel stops receiving ticks while it is disabled. The
            // reference stays, and a later ClearTimer on it is harmless because removing a handler
            // that is absent does nothing.
            if (healingTimer != null)
            {
                ClearTimer(healingTimer);
            }
        }

        public void SetCard(ArmyStackCard card, UnitHealingTimer healingTimer = null)
        {
            // The card is stored first because UpdateCount reads the field.
            this.card = card;
            RefreshCard(card);

            SetupHealing(healingTimer);

            UpdateCount();

            FractionHeader.SetFraction(card.Stack.UnitTemplate.UnitFraction);

            HealthPanel.gameObject.Activate();
        }

        private void RefreshCard(ArmyStackCard card)
        {
            // Next-level stats are passed only when the owned count reaches the requirement. For
            // example, 10 cards with 10 needed shows Level+1 stats; 9 cards passes null.
            UnitStats.SetStats(card.Card.card.GetCardStats(card.Card.CardStats.Level),
                card.Card.CardStats.Count >= card.Card.UpgradeDetails.CardsNeededForNextLevel ? card.Card.card.GetCardStats(card.Card.CardStats.Level + 1) : null);
            AbilitiesPanel.Create(card);
            if (UpgradeDetails != null)
            {
                UpgradeDetails.gameObject.Activate();
                UpgradeDetails.SetUnit(card.Card);
            }
        }

        /// <summary>
        /// Always detaches the previous timer before the new one is subscribed, so two timers never
        /// drive the panel at once.
        /// </summary>
        private void SetupHealing(UnitHealingTimer healingTimer)
        {
            if (healingTimer != null)
            {
                if (this.healingTimer != null)
                {
                    ClearTimer(this.healingTimer);
                }
                SetHealingTimer(healingTimer);
            }
            else
            {
                if (this.healingTimer != null)
                {
                    ClearTimer(this.healingTimer);
                }
            }
        }

        /// <summary>
        /// Preview mode. It uses level-1 stats, shows "-" for the count, and does not touch the
        /// stored card or the timer.
        /// </summary>
        public void SetCard(UnitTemplateCard unitTemplate, IHeroesCard card)
        {
            UnitStats.SetStats(unitTemplate.Card.GetCardStats(1), null);
            CountText.text = "-";

            HealButton.gameObject.Deactivate();
            HealthPanel.gameObject.Deactivate();
            if (UpgradeDetails != null) UpgradeDetails.gameObject.Deactivate();

            AbilitiesPanel.Create(unitTemplate, card);

            FractionHeader.SetFraction(unitTemplate.UnitFraction);
        }

        /// <summary>
        /// Does not detach a previous timer itself. SetupHealing clears the old one before calling
        /// this.
        /// </summary>
        public void SetHealingTimer(UnitHealingTimer healTimer)
        {
            this.healingTimer = healTimer;
            healTimer.OnTimerUpdate += HealthTimerUpdate;
            healTimer.OnHealed += UnitFullyHealed;
        }

        private void HealthTimerUpdate(object sender, HealthTimerUpdateParams e)
        {
            // The heal cost is read from the sending timer on every tick. OneCountTimerPortion
            // drives the health panel's per-unit progress.
            UpdateCountAndCost(((UnitHealingTimer)sender).HealCost);
            this.HealthPanel.UpdateHealthTimer(e.OneCountTimerPortion);
        }

        private void UnitFullyHealed(object sender, CardUnitStack e)
        {
            UnitHealingTimer timer = (UnitHealingTimer)sender;

            // Only the currently attached timer is handled; an OnHealed from any other timer is
            // ignored.
            if (timer == healingTimer)
            {
                ClearTimer(timer);

                healingTimer = null;

                // Once fully healed the cost shown is 0, and UpdateCount hides the heal button
                // when Count equals MaxCount.
                UpdateCountAndCost(0);
            }

        }

        void ClearTimer(UnitHealingTimer timer)
        {
            timer.OnTimerUpdate -= HealthTimerUpdate;
            timer.OnHealed -= UnitFullyHealed;
        }

        /// <summary>
        /// Stat animation comes from UnitStats at the card's current level. If an ability's
        /// UnlockLevel equals that level, a separate sequence runs alongside it: 0.5s wait,
        /// particle, 0.3s, unlock, 0.3s. Only the first match is animated.
        /// </summary>
        public void UpgradeEffect(ArmyStackCard card)
        {
            var sequence = this.UnitStats.UpgradeEffect(card.Card.card.GetCardStats(card.Card.CardStats.Level));

            var unlockAbility = AbilitiesPanel.Abilities.FirstOrDefault(x => x.Ability.UnlockLevel == card.Card.CardStats.Level);
            if (unlockAbility != null)
            {
                var abilitiesSequance = DOTween.Sequence();
                abilitiesSequance.AppendInterval(0.5f);
                abilitiesSequance.AppendCallback(() =>
                {
                   var effect = Instantiate<ParticleSystem>(AbilitiesEffectPrefab, unlockAbility.transform);
                   // Zero anchored position centres the effect on the ability's rect. The prefab
                   // needs a RectTransform.
                   effect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                   effect.Play();
                });
                abilitiesSequance.AppendInterval(0.3f);
                abilitiesSequance.AppendCallback(() => 
                {
                    unlockAbility.SetLocked(false);
                });
                abilitiesSequance.AppendInterval(0.3f);
            }

            // The full refresh waits until the stat animation ends.
            sequence.AppendCallback(() => { RefreshCard(card); });
        }

        public void UpdateCountAndCost(int cost)
        {
            UpdateCount();
            this.HealCostCost.text = cost.ToString();
        }

        private void UpdateCount()
        {
            // For example, 7 of 10 renders "7<size=65>/10</size>", with the max shown smaller.
            CountText.text = $"{card.Stack.Count}<size=65>/{card.Stack.MaxCount}</size>";
            HealthPanel.SetUnit(card.Stack.Count, card.Stack.MaxCount);
            this.HealButton.gameObject.SetActive(card.Stack.Count != card.Stack.MaxCount);
        }

        public void HealClick()
        {
            // The event is raised first, then the current timer is detached so its ticks stop
            // updating this panel.
            OnHealClick?.Invoke(this, this.card);

            if (healingTimer != null)
            {
                this.ClearTimer(healingTimer);
            }
        }

    }
}
