/*
 * Product panel that lists in-game exchange products on exchange product cards.
 */
using Nordedor.Framework.Shop.ScriptableObjects;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    public class InGameExchangeProductPanel : ShopProductPanel<InGameExchangeProductMonoTemplate, InGameExchangeProduct>
    {
    }
}
