/*
 * Shows a unit's combat stats and, given a second stat set, each gain as a green suffix. The gains
 * are kept in fields, and UpgradeEffect later reads them to build a sequence that plays a particle
 * burst per gained stat and swaps in the new value, so SetStats with comparison stats must come
 * before UpgradeEffect for anything to play. The health label is optional throughout.
 */
using TMPro;
using DG.Tweening;
using UnityEngine;
using _Scripts.Game.Units;


namespace _Scripts.UI.Common
{
    public class UnitStatsPanel : MonoBehaviour
    {
        public TextMeshProUGUI DamageText;
        public ParticleSystem DamageUpgradeParticles;
        
        public TextMeshProUGUI HealthText;
        public ParticleSystem HealthUpgradeParticles;
        
        public TextMeshProUGUI MovementText;
        public ParticleSystem MovementUpgradeParticles;
        
        public TextMeshProUGUI InnitiativeText;
        public ParticleSystem InnitiativeUpgradeParticles;
        
        public TextMeshProUGUI AttackRangeText;
        public TextMeshProUGUI AttacksText;
        
        public TextMeshProUGUI AttackText;
        public ParticleSystem AttackUpgradeParticles;
        
        public TextMeshProUGUI DefenseText;
        public ParticleSystem DefenseUpgradeParticles;

        /// <summary>
        /// Gains from the last SetStats call, read by UpgradeEffect; zero or negative means nothing
        /// to animate.
        /// </summary>
        private float movmentDelta;
        private float initiativeDelta;
        private float attackDelta;
        private float deffenseDelta;
        private float healthDelta;
        /// <summary>
        /// x and y track the two damage bounds shown as "x - y".
        /// </summary>
        private Vector2 damageDelta;

        public void SetStats(UnitStats stats, UnitStats comparationStats = null)
        {
            if (comparationStats == null)
            {
                // Without comparison stats only current values are shown.
                DamageText.text = $"{stats.Damage.x} - {stats.Damage.y}";
                MovementText.text = stats.Movement.ToString();
                InnitiativeText.text = stats.Innitiative.ToString();
                AttackRangeText.text = stats.AttackRange.ToString();
                AttacksText.text = stats.ActionPoints.ToString();
                AttackText.text = stats.Attack.ToString();
                DefenseText.text = stats.Defense.ToString();
                if (HealthText != null)
                {
                    HealthText.text = stats.Health.ToString();
                }
                // Zeroes the movement, initiative, attack, defense and health gains so a later
                // UpgradeEffect skips those stats.
                movmentDelta = initiativeDelta = attackDelta = deffenseDelta = healthDelta = 0;
            }
            else
            {
                // Gains are comparison minus current, bound by bound; e.g. damage 2 - 4 against 3
                // - 4 gives (1, 0), shown because one bound rose, as "2 - 4 + (1 - 0)".
                damageDelta = new Vector2(comparationStats.Damage.x - stats.Damage.x,
                    comparationStats.Damage.y - stats.Damage.y);
                DamageText.text = damageDelta.y > 0 || damageDelta.x > 0
                    ? $"{stats.Damage.x} - {stats.Damage.y} <color=green>+ ({damageDelta.x} - {damageDelta.y})</color>"
                    : $"{stats.Damage.x} - {stats.Damage.y}";


                // Each stat shows its current value plus a green "+ gain" only when the gain is
                // positive; e.g. movement 4 against 6 shows "4 + 2", while a drop shows just the
                // current value.
                movmentDelta = comparationStats.Movement - stats.Movement;
                MovementText.text = movmentDelta > 0
                    ? $"{stats.Movement} <color=green>+ {movmentDelta}</color> "
                    : stats.Movement.ToString();

                initiativeDelta = comparationStats.Innitiative - stats.Innitiative;
                InnitiativeText.text = initiativeDelta > 0
                    ? $"{stats.Innitiative} <color=green>+ {initiativeDelta}</color> "
                    : stats.Innitiative.ToString();

                attackDelta = comparationStats.Attack - stats.Attack;
                AttackText.text = attackDelta > 0
                    ? $"{stats.Attack} <color=green>+ {attackDelta}</color> "
                    : stats.Attack.ToString();

                deffenseDelta = comparationStats.Defense - stats.Defense;
                DefenseText.text = deffenseDelta > 0
                    ? $"{stats.Defense} <color=green>+ {deffenseDelta}</color> "
                    : stats.Defense.ToString();


                // Range and action points have no gain display and no upgrade animation.
                AttackRangeText.text = stats.AttackRange.ToString();

                AttacksText.text = stats.ActionPoints.ToString();

                if (HealthText != null)
                {
                    // The health gain is computed only when the label exists.
                    healthDelta = comparationStats.Health - stats.Health;
                    HealthText.text = healthDelta > 0
                        ? $"{stats.Health} <color=green>+ {healthDelta}</color> "
                        : stats.Health.ToString();
                }
            }
        }

        /// <summary>
        /// Builds a sequence over the stats whose stored gain is positive, in the order health,
        /// damage, attack, defense, movement, initiative. Each step plays that stat's particles,
        /// waits 0.3 seconds, then writes the value from the given stats without the green suffix,
        /// so the upgraded stats should be passed. E.g. gains in attack and movement give two
        /// steps, 0.6 seconds in all.
        /// </summary>
        public Sequence UpgradeEffect(UnitStats stats)
        {
            float interval = 0.3f;
            // Zero, so the trailing interval of each step adds no time.
            float particleTimeout = 0f;
            Sequence sequence = DOTween.Sequence();
            float animationLength = 0;
            if (healthDelta > 0)
            {
                // Particles start first so the burst shows before the label changes.
                sequence.AppendCallback(
                    () => { HealthUpgradeParticles.Play(); });
                sequence.AppendInterval(interval);
                sequence.AppendCallback(
                    () => { HealthText.text = stats.Health.ToString(); });
                sequence.AppendInterval(particleTimeout);
                animationLength += interval + particleTimeout;
            }

            // Damage counts as gained when either bound rose.
            if (damageDelta.x > 0 || damageDelta.y > 0)
            {
                sequence.AppendCallback(
                    () => { DamageUpgradeParticles.Play(); });
                sequence.AppendInterval(interval);
                sequence.AppendCallback(
                    () => { DamageText.text = $"{stats.Damage.x} - {stats.Damage.y}"; });
                sequence.AppendInterval(particleTimeout);
                animationLength += interval + particleTimeout;
            }

            if (attackDelta > 0)
            {
                sequence.AppendCallback(
                    () => { AttackUpgradeParticles.Play(); });
                sequence.AppendInterval(interval);
                sequence.AppendCallback(
                    () => { AttackText.text = stats.Attack.ToString(); });
                sequence.AppendInterval(particleTimeout);
                animationLength += interval + particleTimeout;
            }

            if (deffenseDelta > 0)
            {
                sequence.AppendCallback(
                    () => { DefenseUpgradeParticles.Play(); });
                sequence.AppendInterval(interval);
                sequence.AppendCallback(
                    () => { DefenseText.text = stats.Defense.ToString(); });
                sequence.AppendInterval(particleTimeout);
                animationLength += interval + particleTimeout;
            }

            if (movmentDelta > 0)
            {
                sequence.AppendCallback(
                    () => { MovementUpgradeParticles.Play(); });
                sequence.AppendInterval(interval);
                sequence.AppendCallback(
                    () => { MovementText.text = stats.Movement.ToString(); });
                sequence.AppendInterval(particleTimeout);
                animationLength += interval + particleTimeout;
            }

            if (initiativeDelta > 0)
            {
                sequence.AppendCallback(
                    () => { InnitiativeUpgradeParticles.Play(); });
                sequence.AppendInterval(interval);
                sequence.AppendCallback(
                    () => { InnitiativeText.text = stats.Innitiative.ToString(); });
                sequence.AppendInterval(particleTimeout);
                animationLength += interval + particleTimeout;
            }

            // An empty sequence is returned when no gain is positive.
            return sequence;
        }
    }
}
