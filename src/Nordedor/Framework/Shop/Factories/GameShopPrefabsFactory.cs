using Zenject;
using UnityEngine;

using Nordedor.Framework.Shop.Interfaces;
using Nordedor.Framework.Shop.ScriptableObjects;
using Nordedor.Framework.Shop.MonoBehviours;

namespace Nordedor.Framework.Shop.Factories
{
	[CreateAssetMenu(fileName = "GameShopPrefabsFactory", menuName = "Factories/GameShopPrefabsFactory")]
	public class GameShopPrefabsFactory : ScriptableObject
	{
		public GameObject _ShopProductPrefab;
		public GameObject _InGameProductPrefab;
		public GameObject _VideoProductPrefab;

		[Inject] DiContainer _instantiator;
		
		/// <summary>
		/// Picks a prefab by the runtime type of product, not by T. The check asks whether the
		/// listed class is assignable from that type, so it matches the class itself or one of its
		/// derived types. No match returns null, so callers must handle a null handler.
		/// </summary>
		public IProductBoughtEventHandler<T> Create<T>(GameProduct product, Transform parent) where T : GameProduct
		{
			if (typeof(ConsumableShopProduct).IsAssignableFrom(product.GetType()) || typeof(NonConsumableShopProduct).IsAssignableFrom(product.GetType()))
			{
				// The container instantiates the prefab so the component's injected fields are
				// filled before Init runs.
				var productInstance = _instantiator.InstantiatePrefabForComponent<ShopProductMonoTemplate>(_ShopProductPrefab, parent);
				productInstance.Init((ShopProduct)product);
				// The cast throws if the template does not implement the handler interface for the
				// requested T.
				return (IProductBoughtEventHandler<T>)productInstance;
			}

			if (typeof(InGameVideoProduct).IsAssignableFrom(product.GetType()))
			{
				var productInstance = _instantiator.InstantiatePrefabForComponent<VideoProductMonoTemplate>(_VideoProductPrefab, parent);
				productInstance.Init((InGameVideoProduct)product);
				return (IProductBoughtEventHandler<T>)productInstance;
			}

			if (typeof(InGameExchangeProduct).IsAssignableFrom(product.GetType()))
			{
				var productInstance = _instantiator.InstantiatePrefabForComponent<InGameExchangeProductMonoTemplate>(_InGameProductPrefab, parent);
				productInstance.Init((InGameExchangeProduct)product);
				return (IProductBoughtEventHandler<T>)productInstance;
			}
			
			// Something went wrong
			return null;
		}
	}
}
