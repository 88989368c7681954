/*
 * A non-increasable hero reward amount that shows the hero's icon; Clone copies the card type and
 * hero, then the base CopyMe copies the shared amount fields.
 */
using System;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;
using _Scripts.Heroes;

namespace _Scripts.Rewards
{
    
    [Serializable]
    public class HeroRewardAmount: RewardAmount
    {
        public CardRewardType CardType;
        public Hero Hero;
        
        public override bool IsIncreasable=>false;
        public override Sprite RewardGraphic => Hero.Icon;
        
        public HeroRewardAmount Clone()
        {
            var copy = new HeroRewardAmount()
            {
                CardType = CardType,
                Hero = Hero
            };
            this.CopyMe(copy);

            return copy;
        }
    }
    
}
