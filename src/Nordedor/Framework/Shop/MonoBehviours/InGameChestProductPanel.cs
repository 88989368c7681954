/*
 * Product panel that lists in-game chest products on their own cards.
 */
using Nordedor.Framework.Shop.ScriptableObjects;

namespace Nordedor.Framework.Shop.MonoBehviours
{

    public class InGameChestProductPanel : ShopProductPanel<InGameChestProductMonoTemplate, InGameChestProduct>
    {
    }
}
