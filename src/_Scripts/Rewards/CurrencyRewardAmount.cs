/*
 * A currency reward amount whose graphic is the currency's icon; Clone copies the currency, then
 * the base CopyMe fills in the remaining amount fields.
 */
using System;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;
using UnityEngine.Serialization;

namespace _Scripts.Rewards
{
    [Serializable]
    public class CurrencyRewardAmount : RewardAmount
    {
        public GameCurrency Currency;

        /// <summary>
        /// Reads Currency.Icon directly, so Currency must be assigned.
        /// </summary>
        public override Sprite RewardGraphic => Currency.Icon;

        public CurrencyRewardAmount Clone()
        {
            var copy = new CurrencyRewardAmount()
            {
                Currency = Currency
            };
            
            this.CopyMe(copy);

            return copy;
        }

      
    }
}
