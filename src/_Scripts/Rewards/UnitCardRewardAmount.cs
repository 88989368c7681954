/*
 * Card reward that takes its name, rarity, id and icon from the assigned unit card. When no card
 * is set, it falls back to "None", the base Rarity, -1 and no icon.
 */
using System.Collections.Generic;
using _Scripts.Fractions;
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.MetaRewards.Amounts;
using _Scripts.Units;
using UnityEngine;

namespace _Scripts.Rewards
{
    [System.Serializable]
    public class UnitCardRewardAmount : CardRewardAmount
    {
        public List<Fraction> Fractions = new List<Fraction>();
        public UnitTemplateCard Card;

        public override string CardName => Card == null ? "None" : Card.Card.Name;
        public override GameCardRarity CardRarity => Card == null ? Rarity : Card.Card.Rarity;
        public override int CardId => Card == null ? -1 : Card.Card.Id;
        public override Sprite RewardGraphic => Card == null ? null : Card.Card.Icon;
        public override CardRewardAmount Clone()
        {
            // The clone shares the same Fractions list instance, so later edits to the list show
            // in both objects. CopyMe then copies the base fields.
            var reward = new UnitCardRewardAmount() { Fractions = this.Fractions, Card = Card };
            CopyMe(reward);
            return reward;
        }
    }
}
