/*
 * Serializable pairing of one currency with the text label that shows its amount, plus extra
 * objects shown or hidden along with that label, used by special offer cards.
 */
using System.Collections.Generic;
using TMPro;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Currencies.ScriptableObjects;
using UnityEngine;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    [System.Serializable]
    public class GameCurrencyText
    {
        public GameCurrency Currency;

        public TextMeshProUGUI CurrencyText;
        
        [BetterList]
        public List<GameObject> AdditionalGameObjects;
    }
}
