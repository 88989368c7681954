/*
 * An asset listing the products a game shop popup shows, in array order.
 */
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [CreateAssetMenu(fileName = "GameProductConfig", menuName = "Shop/GameProduct Shop Config")]
    public class GameShopConfiguration : ScriptableObject
    {
        public GameProduct[] _GameShopProducts;
    }
}
