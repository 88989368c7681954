/*
 * One visual shop entry, filled from a ShopItem, that starts a purchase when clicked. Init stores
 * the item, attaches the click listener, and for each optional text or image reference either
 * shows and fills it or hides it when the item has no value for it. ItemClick gives an item's own
 * override action priority; without one, it sends the item's store product to the injected
 * purchaser. When an item has neither, a click does nothing.
 */
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Nordedor.Framework.Shop
{
    public class GenericShopItem : MonoBehaviour
    {
        public Text _ProductName;
        
        public Text _ProductDescription;

        public Text _ProductPrice;

        public Image _ProductIcon;

        public Button _ItemButton;

        /// <summary>
        /// Set by Init; ItemClick dereferences it, so Init must run before the first click.
        /// </summary>
        private ShopItem m_product;

        [Inject]
        private IPurchaser _purchaser;

        public void Init(ShopItem item)
        {
            m_product = item;
            
            // Unity's bool conversion is false for unassigned or destroyed references, so each UI
            // part is optional.
            if (_ItemButton)
            {
                // Each call adds one more listener, so an entry initialized twice runs ItemClick
                // twice per click.
                _ItemButton.onClick.AddListener(ItemClick);
            }

            if (_ProductName)
            {
                // Null and empty strings both hide the label rather than showing a blank field.
                if (string.IsNullOrEmpty(m_product.ProductName))
                {
                    _ProductName.gameObject.Deactivate();
                }
                else
                {
                    _ProductName.gameObject.Activate();
                    _ProductName.text = m_product.ProductName;
                }
            }

            if (_ProductDescription)
            {
                if (string.IsNullOrEmpty(m_product.ProductDescription))
                {
                    _ProductDescription.gameObject.Deactivate();
                }
                else
                {
                    _ProductDescription.gameObject.Activate();
                    _ProductDescription.text = m_product.ProductDescription;
                }
            }

            if (_ProductPrice)
            {
                if (string.IsNullOrEmpty(m_product.ProductPrice))
                {
                    _ProductPrice.gameObject.Deactivate();
                }
                else
                {
                    _ProductPrice.gameObject.Activate();
                    _ProductPrice.text = m_product.ProductPrice;
                }
            }

            if (_ProductIcon)
            {
                // A missing sprite hides the icon object instead of showing an image with no
                // sprite.
                if (m_product.ProductIcon)
                {
                    _ProductIcon.gameObject.Activate();
                    _ProductIcon.sprite = m_product.ProductIcon;
                }
                else
                {
                    _ProductIcon.gameObject.Deactivate();
                }
            }
        }

        public void ItemClick()
        {
            // The override takes priority even when a store product is also set, so the purchaser
            // is then skipped.
            if (m_product.OwerideShopBuyAction != null)
            {
                m_product.OwerideShopBuyAction();
            }
            else if (m_product._Product != null)
            {
                _purchaser.BuyProduct(m_product._Product);
            }
        }
    }
}
