using _Scripts.Cards;
using UnityEngine;

namespace _Scripts.Units
{
    /// <summary>
    /// Healing prices of wounded unit cards: gold and seconds to bring back one unit of a stack,
    /// growing with the card's rarity (rarity 1 pays the base values, each rarity step adds the
    /// per-rarity values).
    /// </summary>
    [CreateAssetMenu(menuName = "Heroes/Configs/UnitConfig")]
    public class UnitConfigurations : ScriptableObject
    {
        public float HealCost = 5f;
        public float HealCostPerRarity = 5f;
        public int HealTime = 60;
        public int HealTimePerRarity = 60;

        public float GetHealCost(UnitCard card)
        {
            return HealCost + HealCostPerRarity * RarityStep(card);
        }

        public int GetHealTime(UnitCard card)
        {
            return HealTime + HealTimePerRarity * RarityStep(card);
        }

        private static int RarityStep(UnitCard card)
        {
            return card != null && card.Rarity != null ? Mathf.Max(0, card.Rarity.Value - 1) : 0;
        }
    }
}
