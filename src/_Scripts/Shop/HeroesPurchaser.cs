/*
 * Records purchase statistics and saves them through the persistent base class. Awake loads saved
 * ShopData, which arrives in OnLoaded, and Start subscribes to the bought event of each product
 * the Purchaser lists. Each purchase increments the count, stamps the time and starts a coroutine
 * that sends an online currency-conversion request for the product price to USD. LastPurchase is
 * set only if that request and its parsing succeed. OnSave hands the same Data object back for
 * saving.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Shop;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;


namespace _Scripts.Shop
{
    public class HeroesPurchaser : PersistentMonoBehaviour<ShopData>
    {
        public ShopData Data;
        public Purchaser purchaser;

        private void Awake()
        {
            Load();
        }

        private void Start()
        {
            purchaser.Products.ForEach(x => {
                x.OnProductBought += OnProductBought;
            });
        }

        private void OnProductBought(object sender, GameProductEventArgs e)
        {
            ++Data.Purchases;
            Data.LastPurchaseTime = new SerializableDateTime(Nordedor.Framework.Core.TimeService.Now);
            // LastPurchase changes only when the coroutine finishes; a failed request or parse
            // leaves the previous value in place.
            StartCoroutine(SetPrice((ShopProduct)e.Product, (product, price) =>
            {
                Data.LastPurchase = price;
            }));
        }

        public static IEnumerator SetPrice(ShopProduct eProduct, Action<ShopProduct, decimal> onFetchComplete)
        {
            var shopProduct = eProduct;
            // InvariantCulture keeps the price formatted with a dot decimal separator whatever the
            // device locale.
            var url = String.Format(System.Globalization.CultureInfo.InvariantCulture, "https://finance.google.com/finance/converter?a={0}&from={1}&to={2}", shopProduct.Price, shopProduct.Currency, "USD");
            var www = new WWW(url);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                try
                {
                    var match = Regex.Matches(www.text, @"<span class=\""?bld\""?>([^<]+) USD</span>");
                    // Takes the number captured by the first match; with no match, indexing
                    // throws, the empty catch swallows it and the callback is not invoked.
                    var score = decimal.Parse(match[0].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
                    onFetchComplete?.Invoke(eProduct, score);
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void OnLoaded(ShopData loadeData)
        {
            Data = loadeData;
        }

        protected override ShopData OnSave()
        {
            return Data;
        }
    }
}
