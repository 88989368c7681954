/*
 * A generic shop popup that builds one shop entry per product in a configuration asset and routes
 * purchase results to subclass hooks. Start creates each entry through the injected factory under
 * the products panel and subscribes to its bought and failed events. OnEnable passes every
 * configured product to OnProductShow each time the popup is enabled; in Unity this runs before
 * Start on first activation, so it can run before any entry exists. A successful buy closes the
 * last popup and then calls OnSucessfullBuy; a failed one hands the event's product to
 * OnUnsucessfullBuy.
 */
using System.Linq;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Shop.Factories;
using Nordedor.Framework.Shop.Interfaces;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using Zenject;

namespace Nordedor.Framework.Shop
{
    /// <summary>
    /// Event data for product events; the failure path here reads only Product, and
    /// GameProduct.Purchased fills only Product.
    /// </summary>
    public class GameProductEventArgs : System.EventArgs
    {
        public GameProduct Product;
        public string Message;
    }

    public class GameShopPopupParams : ScreenInitParams
    {
        /// <summary>
        /// Free-form mode string read by subclasses; stays null when Init receives null params.
        /// </summary>
        public string ShowType;
    }
    
    public abstract class GameShopPopup<T> : BasePopupScreen where T : GameProduct
    {
        public GameShopConfiguration _ShopConfiguration;

        public Transform _ProductsPanel;
        
        [Inject]
        private GameShopPrefabsFactory _ShopItamFactory;

        protected GameShopPopupParams m_params;

        protected abstract void OnProductShow(GameProduct product);
        
        protected abstract void OnSucessfullBuy(T product);
        
        protected abstract void OnUnsucessfullBuy(GameProduct product);

        protected override void Start()
        {
            base.Start();
            
            // An unassigned or empty product array leaves the panel with no entries and no
            // subscriptions.
            if (_ShopConfiguration._GameShopProducts != null 
                && _ShopConfiguration._GameShopProducts.Length != 0)
            {
                foreach (var product in _ShopConfiguration._GameShopProducts)
                {
                    // Each product gets its own entry parented to _ProductsPanel, and both
                    // handlers are attached to that entry.
                    IProductBoughtEventHandler<T> shopItem = _ShopItamFactory.Create<T>(product, _ProductsPanel);
            
                    shopItem._OnProductBought += OnSucesfullBuy;
                    shopItem._OnProductBoughtFailed += OnUnSucesfullBuy;
                }
            }
        }

        private void OnEnable()
        {
            _ShopConfiguration._GameShopProducts.ToList().ForEach(OnProductShow);
        }


        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            // Null params become a fresh GameShopPopupParams, so m_params is never null after
            // Init.
            m_params = initParams == null ? new GameShopPopupParams() : CheckParams<GameShopPopupParams>(initParams);
            
            // Exact runtime types are compared, so a subclass of this popup counts as a different
            // screen and triggers CloseLastPopup.
            if (_screenManager.CurrentScreen.GetType() != GetType())
            {
                _screenManager.CloseLastPopup();
            }
        }

        private void OnSucesfullBuy(object sender, T args)
        {
            // The popup stack is closed before the subclass hook runs, so the hook sees the screen
            // state after the close.
            _screenManager.CloseLastPopup();
            OnSucessfullBuy(args);
        }
        
        private void OnUnSucesfullBuy(object sender, GameProductEventArgs args)
        {
            OnUnsucessfullBuy(args.Product);
        }
    }
}
