/*
 * Serializable entry that pairs a component prefab with a placeholder prefab. Instantiate creates
 * the placeholder under the screen, places it first or last among its siblings, and spawns the
 * component inside it through the DI container so injection applies to both. The GetComponent
 * lookups need Instantiate to have run first, or _instance is null.
 */
using System;
using UnityEngine;
using Zenject;

namespace Nordedor.Framework.ScreenManager.Models
{
	[Serializable]
	public class ScreenComponent
	{
		public GameObject ComponentPrefab;
		public Transform PlaceHolder;
		public bool InheritParentDimensions;
		public SiblingIndex SiblingIndex;

		private GameObject _instance = null;

		public string Name
		{
			get { return ComponentPrefab.name; }
		}

		public T GetComponent<T>() where T : Component
		{
			return _instance.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return _instance.GetComponent(type);
		}

		public void Instantiate(DiContainer instantiator, ScreenView screen)
		{
			var placeHolderGo = instantiator.InstantiatePrefab(PlaceHolder, screen.transform);
			// Copies the prefab name so the instance doesn't carry Unity's "(Clone)" suffix.
			placeHolderGo.name = PlaceHolder.name;
			if (SiblingIndex == SiblingIndex.First)
			{
				placeHolderGo.transform.SetAsFirstSibling();
			}
			else
			{
				placeHolderGo.transform.SetAsLastSibling();
			}

			_instance = instantiator.InstantiatePrefab(ComponentPrefab, placeHolderGo.transform);

			_instance.transform.localScale = Vector3.one;
			_instance.transform.localPosition = Vector3.zero;
			// Stretches the component to fill the placeholder by spanning anchors from 0 to 1 with
			// a zero sizeDelta. This requires a RectTransform on the prefab.
			if (InheritParentDimensions)
			{
				RectTransform rt = _instance.GetComponent<RectTransform>();
				rt.anchorMin = Vector2.zero;
				rt.anchorMax = Vector2.one;
				rt.sizeDelta = Vector2.zero;
			}
		}
	}
}
