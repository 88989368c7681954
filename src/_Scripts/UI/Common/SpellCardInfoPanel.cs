/*
 * Shows a spell card's type, mana cost, duration and amount, with green next-level deltas when the
 * card can be upgraded, and animates an upgrade. SetSpell with a HeroesSpellCard stores the card,
 * and SetDetails computes and stores the deltas. UpgradeEffect reads those stored deltas to choose
 * which particle and text steps to play, then calls SetSpell again. It therefore depends on the
 * deltas from the previous SetDetails call. The upgrade button raises OnUpgradeClick with the
 * stored card.
 */
using _Scripts.Cards.Spells;
using System;
using _Scripts.Spells;
using _Scripts.UI.Cards;
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using TMPro;
using UnityEngine;

namespace _Scripts.UI.Common
{
    public class SpellCardInfoPanel : MonoBehaviour
    {
        public TextMeshProUGUI ManaText;
        public ParticleSystem ManaUpgradeParticles;

        public TextMeshProUGUI SpellType;

        public TextMeshProUGUI AmountText;
        public ParticleSystem AmountUpgradeParticles;

        public TextMeshProUGUI DurationText;
        public ParticleSystem DurationUpgradeParticles;

        public GameObject DurationParent;
        public GameObject AmountParent;

        [SerializeField]
        public UnitUpgradePanel UpgradeDetails;

        public event EventHandler<HeroesSpellCard> OnUpgradeClick;

        HeroesSpellCard spellCard;

        void Start()
        {
            // The listener is hooked only when an upgrade panel is assigned.
            this.UpgradeDetails?.UpgradeButton.onClick.AddListener(this.UpgradeClick);
        }

        private void UpgradeClick()
        {
            // Sends the card stored by the upgradable SetSpell overload; the preview overload does
            // not set it.
            this.OnUpgradeClick?.Invoke(this, spellCard);
        }

        public void SetSpell(HeroesSpellCard spellCard, DynamicHeroSpell spellInfo)
        {
            var spell = spellInfo.Spell;
            var stats = spell.Card.GetCardStats(spellInfo.Stats.Level);
            this.spellCard = spellCard;
            // Next-level stats are fetched only for upgradable cards. Otherwise no deltas are
            // computed.
            var addionalStats = spellCard.IsUpgradable ? spell.Card.GetCardStats(spellInfo.Stats.Level + 1) : null;
            SetDetails(spell, stats, addionalStats);

            if (UpgradeDetails != null)
            {
                UpgradeDetails.gameObject.Activate();
                UpgradeDetails.SetUnit(spellCard);
            }
        }
        
        /// <summary>
        /// These are reset on every SetDetails call and stay 0 unless next-level stats differ.
        /// </summary>
        private float manaDelta;
        private float amountDelta;
        private float durationDelta;

        private void SetDetails(HeroSpell spell, SpellCardStats spellCardStats, SpellCardStats addionalStats = null)
        {
            manaDelta = 0f;
            this.amountDelta = 0f;
            durationDelta = 0f;

            this.SpellType.text = spell.Card.Type.name;
            this.ManaText.text = spellCardStats.ManaCost.ToString();

            if (addionalStats != null && spellCardStats.ManaCost != addionalStats.ManaCost)
            {
                // Current minus next, so a cheaper next level is positive. For example, cost 5
                // going to 4 gives 1, shown as " - 1". A costlier next level gives a negative
                // delta, which UpgradeEffect skips.
                manaDelta = spellCardStats.ManaCost - addionalStats.ManaCost;
                ManaText.text += $" <color=green> - {manaDelta}</color>";
            }

            if (spell.HasDuration)
            {
                DurationParent.Activate();
                this.DurationText.text =$"{spellCardStats.Duration} turns";
                if (addionalStats != null && spellCardStats.Duration != addionalStats.Duration)
                {
                    // Next minus current. For example, 2 turns going to 3 gives " + 1 turns".
                    durationDelta = addionalStats.Duration - spellCardStats.Duration;
                    DurationText.text += $" <color=green> + {durationDelta} turns</color>";
                }
            }
            else
            {
                // Parent objects are toggled because a spell may lack a duration or a value.
                DurationParent.Deactivate();
            }
            
            if (spell.HasValue)
            {
                AmountParent.Activate();
                this.AmountText.text = $"{spellCardStats.Value}";
                if (addionalStats != null && spellCardStats.Value != addionalStats.Value)
                {
                    // Also next minus current, so a larger next-level value gives a positive
                    // delta. For example, 20 going to 25 shows " + 5".
                    amountDelta = addionalStats.Value - spellCardStats.Value;
                    AmountText.text += $" <color=green> + {amountDelta}</color>";
                }
            }
            else
            {
                AmountParent.Deactivate();
            }

        }

        /// <summary>
        /// Preview overload. It uses level-1 stats, leaves every delta at 0 and assumes
        /// UpgradeDetails is assigned.
        /// </summary>
        public void SetSpell(SpellCard spell, HeroSpell spellTemplate)
        {
            var stats = spell.GetCardStats(1);
            SetDetails(spellTemplate, stats);
            this.UpgradeDetails.gameObject.Deactivate();
        }

        public void UpgradeEffect(DynamicHeroSpell spellInfo)
        {
            // Stats are read at the level spellInfo holds when the effect starts.
            var stats = spellInfo.Spell.Card.GetCardStats(spellInfo.Stats.Level);
            // Each changed stat takes showTime, and afterParticleWait adds nothing. For example, a
            // changed mana and amount give particles, 0.3s, text, particles, 0.3s, text, about
            // 0.6s before the redraw.
            var showTime = 0.3f;
            var afterParticleWait = 0f;
            var sequence = DOTween.Sequence();
            if (manaDelta > 0)
            {
                sequence.AppendCallback(() => { ManaUpgradeParticles.Play(); });
                sequence.AppendInterval(showTime);
                sequence.AppendCallback(() => { ManaText.text = stats.ManaCost.ToString(); });
                sequence.AppendInterval(afterParticleWait);
            }
            if (amountDelta > 0)
            {
                sequence.AppendCallback(() => { AmountUpgradeParticles.Play(); });
                sequence.AppendInterval(showTime);
                sequence.AppendCallback(() => { AmountText.text = stats.Value.ToString(); });
                sequence.AppendInterval(afterParticleWait);
            }
            if (durationDelta > 0)
            {
                sequence.AppendCallback(() => { DurationUpgradeParticles.Play(); });
                sequence.AppendInterval(showTime);
                // The number is written without " turns"; the final SetSpell restores the full
                // formatting.
                sequence.AppendCallback(() => { DurationText.text = stats.Duration.ToString(); });
                sequence.AppendInterval(afterParticleWait);
            }

            // Redraws against the next level, which recomputes the deltas and reshows the upgrade
            // panel.
            sequence.AppendCallback(() => { this.SetSpell(spellCard, spellInfo);});
        }
    }
}
