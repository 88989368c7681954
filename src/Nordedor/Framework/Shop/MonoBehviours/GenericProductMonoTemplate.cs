/*
 * Base UI card for one shop product: it fills optional name, description, price and icon widgets
 * from the product, and turns clicks and purchase results into its own events. A panel calls Init
 * to bind the product and hook the button. OnEnable and OnDisable attach and detach the card from
 * the product's OnProductBought event, so purchase notices reach only enabled cards. Subclasses
 * change how details are filled or what a click does, and they report failures through
 * ProductBuyFailed.
 */
using System;
using TMPro;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Shop.Interfaces;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    public abstract class GenericProductMonoTemplate<T> : MonoBehaviour, IProductBoughtEventHandler<T> where T : GameProduct
    {
        public TextMeshProUGUI _ProductName;
        public TextMeshProUGUI _ProductDescription;
        public TextMeshProUGUI _ProductPrice;
        public Image _ProductIcon;
        public Button _ItemButton;
        public T _Product;
       
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event EventHandler<T> _OnProductClick = (a, b) => { };
        public event EventHandler<T> _OnProductBought = (a, b) => { };
        public event EventHandler<GameProductEventArgs> _OnProductBoughtFailed = (a, b) => { };
        public MonoBehaviour Component => this;

        /// <summary>
        /// Only this method subscribes to the product's purchase event. A card with no product yet
        /// skips both filling and subscribing.
        /// </summary>
        private void OnEnable()
        {
            if (_Product == null)
            {
                return;
            }
            
            FillDetails();
            _Product.OnProductBought += OnProductBought;
        }

        public void Init(T product)
        {
            _Product = product;
            
            if (_ItemButton)
            {
                // Removing before adding keeps a single click handler on the button when Init is
                // called again for a reused card.
                _ItemButton.onClick.RemoveListener(ItemClick);
                _ItemButton.onClick.AddListener(ItemClick);
            }
            
            FillDetails();
        }

        private void OnDisable()
        {
            if (_Product == null)
            {
                return;
            }

            _Product.OnProductBought -= OnProductBought;
        }
        
        /// <summary>
        /// The cast throws if the bought product is not of type T.
        /// </summary>
        private void OnProductBought(object sender, GameProductEventArgs product)
        {
            _OnProductBought(sender, (T)product.Product);
        }

        protected void ProductBuyFailed(string reason)
        {
            _OnProductBoughtFailed(this, new GameProductEventArgs { Product = _Product, Message = reason});
        }

        /// <summary>
        /// Each widget is optional. When it is assigned, it is hidden if the product's value is
        /// empty or missing, and otherwise it is shown and filled. The product itself must be set
        /// before this runs.
        /// </summary>
        protected virtual void FillDetails()
        {
            if (_ProductName)
            {
                if (string.IsNullOrEmpty(_Product._ProductName))
                {
                    _ProductName.gameObject.Deactivate();
                }
                else
                {
                    _ProductName.gameObject.Activate();
                    _ProductName.text = _Product._ProductName;
                }
            }

            if (_ProductDescription)
            {
                if (string.IsNullOrEmpty(_Product._ProductDescription))
                {
                    _ProductDescription.gameObject.Deactivate();
                }
                else
                {
                    _ProductDescription.gameObject.Activate();
                    _ProductDescription.text = _Product._ProductDescription;
                }
            }

            if (_ProductPrice)
            {
                if (string.IsNullOrEmpty(_Product._PriceString))
                {
                    _ProductPrice.gameObject.Deactivate();
                }
                else
                {
                    _ProductPrice.gameObject.Activate();
                    _ProductPrice.text = _Product._PriceString;
                }
            }

            if (_ProductIcon)
            {
                if (_Product._ProductIcon)
                {
                    _ProductIcon.gameObject.Activate();
                    _ProductIcon.sprite = _Product._ProductIcon;
                }
                else
                {
                    _ProductIcon.gameObject.Deactivate();
                }
            }
        }

        public virtual void ItemClick()
        {
            _OnProductClick(this, _Product);
        }   
    }
}
