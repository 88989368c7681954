/*
 * A reusable popup that lists arbitrary ShopItems as GenericShopItem entries with an optional
 * caption and description. Both Init overloads follow the same order: hide caption and
 * description, destroy every existing child of the items panel, then create one entry per supplied
 * item. The typed overload reads the list from GenericShopPoputInitParams; the object-array
 * overload takes it from the first argument. SetCaption and SetDescription return the popup for
 * chaining and must be called after Init, since Init hides both texts again.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Shop
{
    public class GenericShopPoputInitParams : ScreenInitParams
    {
        /// <summary>
        /// Each item becomes one entry; a null list makes Any() throw in the typed Init.
        /// </summary>
        public List<ShopItem> Items;
    }

    public class GenericShopPopup : BasePopupScreen
    {
        public Text _Caption;
        
        public Text _Description;
        
        public Transform _ItemsPanel;
        
        public GameObject _ShopItemPrefab;


        /// <summary>
        /// Unlike the object-array overload, this one does not call base.Init.
        /// </summary>
        public override void Init(ScreenInitParams initParams)
        {
            var generic = CheckParams<GenericShopPoputInitParams>(initParams);
            
            if (_Caption)
            {
                _Caption.gameObject.Deactivate();
            }
            
            if (_Description)
            {
                _Description.gameObject.Deactivate();
            }

            // Unity defers Destroy to the end of the frame, so removing children while iterating
            // the panel's transforms does not disturb the loop.
            foreach (Transform item in _ItemsPanel)
            {
                Destroy(item.gameObject);
            }

            // An empty list leaves the panel with no entries; only the old ones are removed.
            if (generic.Items.Any())
            {
                SetItems(generic.Items);
            }
        }
        
        public override void Init(params object[] initParams)
        {
            base.Init(initParams);

            if (_Caption)
            {
                _Caption.gameObject.Deactivate();
            }
            
            if (_Description)
            {
                _Description.gameObject.Deactivate();
            }
            
            foreach (Transform item in _ItemsPanel)
            {
                Destroy(item.gameObject);
            }

            // Copies the passed list so later changes to the caller's list do not affect this
            // call.
            var items = new List<ShopItem>();
            
            // With no arguments the popup opens empty; a first argument that is not a
            // List<ShopItem> throws InvalidCastException, and a null one makes AddRange throw.
            if (initParams.Length != 0)
            {
                items.AddRange((List<ShopItem>)initParams[0]);
            }

            if (items.Any())
            {
                SetItems(items);
            }
        }


        /// <summary>
        /// Creates entries in list order, so three items give three entries under _ItemsPanel in
        /// the same order.
        /// </summary>
        private void SetItems(List<ShopItem> items)
        {
            foreach (var item in items)
            {
                // The prefab is created through _container rather than Object.Instantiate, and
                // must carry a GenericShopItem or the next lines throw.
                var itemGo = _container.InstantiatePrefab(_ShopItemPrefab, _ItemsPanel);
                var itenComponent = itemGo.GetComponent<GenericShopItem>();
                // Forces unit scale whatever the prefab or the parent panel carries.
                itenComponent.transform.localScale = Vector3.one;
                itenComponent.Init(item);
            }
        }

        public GenericShopPopup SetCaption(string caption)
        {
            // Unlike Init, no null check is made on _Caption, so the reference must be assigned
            // before this is called.
            if (string.IsNullOrEmpty(caption))
            {
                _Caption.gameObject.Deactivate();
            }
            else
            {
                _Caption.gameObject.Activate();
                _Caption.text = caption;
            }
            
            return this;
        }
        
        public GenericShopPopup SetDescription(string description)
        {
            if (string.IsNullOrEmpty(description))
            {
                _Description.gameObject.Deactivate();
            }
            else
            {
                _Description.gameObject.Activate();
                _Description.text = description;
            }
            
            return this;
        }
        
    }
}
