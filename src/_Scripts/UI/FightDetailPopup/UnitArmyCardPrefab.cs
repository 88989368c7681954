/*
 * Shows one army unit card: its count bar, fraction colours and, while the stack heals, a healing
 * timer. SetUnitCard replaces the shown card and unhooks any earlier timer; SetHealingTimer then
 * hooks a new one, whose updates refresh the count and set the bar fill to the timer portion until
 * OnHealed arrives. The click overrides run the base behaviour first and then raise events that
 * carry the ArmyStackCard.
 */
using System;
using System.Collections.Generic;
using _Scripts.Cards;
using _Scripts.Configs;
using _Scripts.Timers;
using _Scripts.Units;
using _Scripts.Utils;
using Nordedor.Framework.Components;
using UnityEngine;

namespace _Scripts.UI.FightDetailPopup
{
    public class UnitArmyCardPrefab : CardBasePrefab<HeroesUnitCard>
    {
        public event EventHandler<ArmyStackCard> OnCardClick;
        public event EventHandler<ArmyStackCard> OnUseClick;
        public event EventHandler<ArmyStackCard> OnInfoClick;

        public UnitCardHealthPanel CardHealthPanel;
        public List<ColoredObject> FractionCollors;

        private ArmyStackCard card;
        public ArmyStackCard Card => card;

        private UnitHealingTimer healingTimer;

        public void SetUnitCard(ArmyStackCard card)
        {
            SetCard(card.Card);
            this.card = card;

            CardHealthPanel.SetUnit(card.Stack.Count, card.Stack.MaxCount);

            // Every coloured object takes the colour of the unit template's fraction.
            FractionCollors.ForEach(x => x.SetColor(card.Stack.UnitTemplate.UnitFraction.Color));
            ClearTimer(healingTimer);
        }

        public void SetHealingTimer(UnitHealingTimer healTimer)
        {
            this.healingTimer = healTimer;
            healTimer.OnTimerUpdate += HealthTimerUpdate;
            healTimer.OnHealed += UnitFullyHealed;
        }

        private void UnitFullyHealed(object sender, CardUnitStack e)
        {
            UnitHealingTimer timer = (UnitHealingTimer)sender;
            // Only the timer hooked now is acted on, so a heal from an earlier timer is ignored;
            // after clearing, the fill is set to 1.
            if (timer == this.healingTimer)
            {
                ClearTimer(timer);
                UpdateHealthTimer(1);
            }
        }

        private void ClearTimer(UnitHealingTimer timer)
        {
            // Removing both handlers and the reference keeps a replaced timer from updating this
            // card.
            if (healingTimer != null)
            {
                timer.OnTimerUpdate -= HealthTimerUpdate;
                timer.OnHealed -= UnitFullyHealed;
                healingTimer = null;
            }
        }

        public override void UseClick()
        {
            base.UseClick();
            OnUseClick?.Invoke(this, card);
        }

        public override void InfoClick()
        {
            base.InfoClick();
            OnInfoClick?.Invoke(this, card);
        }

        public override void Click()
        {
            base.Click();
            OnCardClick?.Invoke(this, card);
        }

        private void HealthTimerUpdate(object sender, HealthTimerUpdateParams e)
        {
            UpdateHealth(e.Stack);
            // The timer portion is applied after the count, so while healing the bar shows timer
            // progress rather than the count ratio.
            UpdateHealthTimer(e.OneCountTimerPortion);
        }

        public void UpdateHealth(CardUnitStack stack)
        {
            CardHealthPanel.SetUnit(card.Stack.Count, card.Stack.MaxCount);
        }

        public void UpdateHealthTimer(float timeToheal)
        {
            CardHealthPanel.UpdateHealthTimer(timeToheal);
        }
    }
}
