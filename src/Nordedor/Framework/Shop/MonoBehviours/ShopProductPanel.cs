/*
 * Generic panel that binds each product to a card and re-raises the card's click, bought and
 * failed events as its own, with the panel as sender. Init hands the Products list to the base
 * panel's Create.
 */
using System;
using System.Collections.Generic;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Shop.ScriptableObjects;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    public class ShopProductPanel<T, P> : GenericItemPanel<P, T> where T : GenericProductMonoTemplate<P> where P : GameProduct
    {
        public List<P> Products;
        
        public event EventHandler<P> OnProductBought;
        
        public event EventHandler<P> OnProductClick;
        
        public event EventHandler<GameProductEventArgs> OnProductBuyFailed;
        
        public void Init()
        {
            Create(Products);
        }

        public override void SetupPrefab(P instance, T prefab)
        {
            // The card is bound to its product first, then its events are wired to the panel's
            // handlers. Those handlers use ?. because nobody may be listening to the panel.
            prefab.Init(instance);
            prefab._OnProductClick += ProductClick;
            prefab._OnProductBought += ProductBought;
            prefab._OnProductBoughtFailed += BuyFailed;
        }

        private void ProductClick(object sender, P e)
        {
            OnProductClick?.Invoke(this, e);
        }
        
        private void BuyFailed(object sender, GameProductEventArgs e)
        {
            OnProductBuyFailed?.Invoke(this, e);
        }

        private void ProductBought(object sender, P e)
        {
            OnProductBought?.Invoke(this, e);              
        }
    }
}
