/*
 * Builds one grid group from a prefab under a parent, names and indexes it, and fixes its column
 * count; the prefab must carry Group, RectTransform and GridLayoutGroup components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Scrolling
{
    public class Group : MonoBehaviour
    {
        public int Index;
        public bool _ExcludeFromPointers;

		public static GameObject CreateGroup(GameObject levelsGroupPrefab, Transform groupsParent, int groupIndex,
			int columnsPerGroup)
		{
			var groupInstance = Instantiate(levelsGroupPrefab, Vector3.zero, Quaternion.identity);
			groupInstance.transform.SetParent(groupsParent);
			// The name is one-based and padded to two digits: index 0 becomes Group-01.
			groupInstance.name = $"Group-{(groupIndex + 1):D2}";
			groupInstance.transform.localScale = new Vector3(1, 1, 1);
			// Zero offsets make the rect fill its anchors in the parent.
			groupInstance.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
			groupInstance.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);

			groupInstance.GetComponent<Group>().Index = groupIndex;

			groupInstance.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
			groupInstance.GetComponent<GridLayoutGroup>().constraintCount = columnsPerGroup;

			return groupInstance;
		}
    }
}
