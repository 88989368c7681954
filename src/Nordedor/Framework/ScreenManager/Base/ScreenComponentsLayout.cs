/*
 * Inspector-configured list of component prefabs that a screen instantiates into itself and later
 * looks up. Lookups need InitializeComponents to have run first, because each entry queries its
 * own instantiated object.
 */
using UnityEngine;
using Zenject;

namespace Nordedor.Framework.ScreenManager.Base
{
	public class ScreenComponentsLayout : MonoBehaviour
	{
		[StackableDecorator.Color(0.68f, 0.79f, 0.93f, 1, order = 1), StackableDecorator.Box(2, 2, 2, 2), UnityComponents.Goals.ArrayElementTitle("ComponentPrefab"), StackableDecorator.StackableField]
		public Models.ScreenComponent[] _DynamicComponents;

		public void InitializeComponents(DiContainer inistantiator, ScreenView view)
		{
			foreach (var c in _DynamicComponents)
			{
				c.Instantiate(inistantiator, view);
			}
		}

		/// <summary>
		/// Returns the first match in array order, or null when no instance has a T.
		/// </summary>
		public T GetScreenComponent<T>() where T : Component
		{
			var t = default(T);
			foreach (var c in _DynamicComponents)
			{
				t = c.GetComponent<T>();
				if (t != null)
					break;
			}
			return t;
		}

		public Component GetScreenComponent(System.Type type)
		{
            Component t = null;
			foreach (var c in _DynamicComponents)
			{
				t = c.GetComponent(type);
                if (t != null)
					break;
			}
			return t;
		}

		/// <summary>
		/// Matches on prefab name and stops at the first name match, so it returns null if that
		/// instance lacks a T, even when a later one has it.
		/// </summary>
		public T GetScreenComponent<T>(string componentName) where T : Component
		{
			var t = default(T);
			foreach (var c in _DynamicComponents)
			{
				if (c.Name.Equals(componentName))
				{
					t = c.GetComponent<T>();
					break;
				}
			}
			return t;
		}
	}
}
