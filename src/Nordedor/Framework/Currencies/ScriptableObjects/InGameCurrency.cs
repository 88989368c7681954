/*
 * Defines a persistent integer currency asset linked to a currency type and a ScreenView-derived
 * shop class, a currency type asset with icon and caption, and a serializable reward pairing a
 * type with an amount. Captions come from asset names, and rewards combine the amount with the
 * type's caption.
 */
using System;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Currencies.ScriptableObjects
{
    [CreateAssetMenu(fileName = "Currency", menuName = "Currency/In Game Currency")]
    public class InGameCurrency : PersistentInt
    {
        public Sprite _Icon;
        public InGameCurrencyType _Type;
        /// <summary>
        /// ClassExtends limits the selectable class to ScreenView subclasses.
        /// </summary>
        [ClassExtends(typeof(ScreenView))]
        public ClassTypeReference _ShopReference;


        public virtual string GetCation()
        {
            return name;
        }
    }

    [CreateAssetMenu(fileName = "CurrencyType", menuName = "Currency/CurrencyType")]
    public class InGameCurrencyType : ScriptableObject
    {
        public Sprite Icon;

        /// <summary>
        /// Renames and re-icons this instance itself and returns the same object, so calls can be
        /// chained.
        /// </summary>
        public InGameCurrencyType WithhParams(string sname, Sprite icon)
        {
            name = sname;
            Icon = icon;

            return this;
        }

        public virtual string GetCaption()
        {
            return name;
        }
    }

    [Serializable]
    public class InGameReward
    {
        public InGameCurrencyType Type;
        public int Value;

        public string GetCaption()
        {
            // Value 5 with a type whose caption is "Coins" yields "5 Coins".
            return Value + " " + Type.GetCaption();
        }
    }
}
