/*
 * Card for rewarded-video products. A click starts the purchase instead of raising the click
 * event, and a refused start is reported as a buy failure.
 */
using Nordedor.Framework.Shop.ScriptableObjects;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    public class VideoProductMonoTemplate : GenericProductMonoTemplate<InGameVideoProduct>
    {
        public override void ItemClick()
        {
            if (!_Product.TryToPurchase())
            {
                ProductBuyFailed("Video not avaliable");
            }
        }
    }

}
