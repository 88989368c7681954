/*
 * Panel listing store products on ShopProductMonoTemplate cards. The purchaser is injected by
 * Zenject, and card setup is left to the base panel.
 */
using Nordedor.Framework.Shop.ScriptableObjects;
using Zenject;

namespace Nordedor.Framework.Shop.MonoBehviours
{

    public class InAppShopProductPanel : ShopProductPanel<ShopProductMonoTemplate, ShopProduct>
    {
        [Inject]
        public IPurchaser _purchaser;

        public override void SetupPrefab(ShopProduct instance, ShopProductMonoTemplate prefab)
        {
            base.SetupPrefab(instance, prefab);
        }
    }
}
