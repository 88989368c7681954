/*
 * Persistent integer currency asset with an icon, a reward type and a caption taken from the asset
 * name. HasEnought checks a balance and, on failure, notifies any handler with the requested
 * transaction.
 */
using System;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Currencies.ScriptableObjects
{
    [CreateAssetMenu(fileName = "Currency", menuName = "Currency/Game Currency")]
    public class GameCurrency : PersistentInt
    {
        public Sprite Icon;
        public RewardType Type;

        public virtual string GetCaption()
        {
            return name;
        }

        public EventHandler<InsuficcientCurencyArgs> OnInsuficientCurency;
        public bool HasEnought(int transactionValue, string checkSource = null)
        {
            // Equal balance passes: Value 50 with transactionValue 50 gives true.
            var result = Value >= transactionValue;

            if (!result)
            {
                // The payload carries the full requested amount, not the shortfall: Value 30
                // against 50 reports 50.
                OnInsuficientCurency?.Invoke(this, new InsuficcientCurencyArgs()
                {
                    Transaction = new CurrencyChange()
                    {
                        Currency = this,
                        Value = transactionValue,
                    },
                    Source = checkSource
                });
            }

            return result;
        }


    }
}
