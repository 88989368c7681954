/*
 * Builds the clickable pointer for a level group from a prefab that must have RectTransform,
 * Pointer, Button and Image components. It returns silently when the group, prefab or parent is
 * null.
 */
namespace Assets.NordeDor.Unity.Framework.MonoBehaviours {
    using System.Reflection;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using global::Nordedor.Framework.Scrolling;

    public class Pointer : MonoBehaviour {
        public Group group;

        public static void CreatePointer (int groupIndex, GameObject levelsGroup, GameObject pointerPrefab, Transform pointersParent, UnityAction clickAction, Sprite defaultImage = null) {
            if (levelsGroup == null || pointerPrefab == null || pointersParent == null ) {
                return;
            }

            GameObject newGroupPointer = GameObject.Instantiate (pointerPrefab, Vector3.zero, Quaternion.identity);
            newGroupPointer.transform.SetParent (pointersParent);
            // The index is shown one-based with two digits, so index 0 gives "Pointer-01".
            newGroupPointer.name = "Pointer-" + ( groupIndex + 1 ).ToString ( "D2");
            newGroupPointer.transform.localScale = Vector3.one;

            RectTransform rect = newGroupPointer.GetComponent<RectTransform> ();
            // Zero offsets make the rect match its anchors exactly.
            rect.offsetMax = new Vector2 ( 0,0);
            rect.offsetMin = new Vector2 ( 0,0);

            newGroupPointer.GetComponent<Pointer> ().group = levelsGroup.GetComponent<Group> ();
            newGroupPointer.GetComponent<Button>().onClick.AddListener ( clickAction);

            // Color is a struct, so the copy is changed to 30 percent alpha and then assigned
            // back.
            Color imgColor = newGroupPointer.GetComponent<Image>().color;
            imgColor.a = 0.3f;
            newGroupPointer.GetComponent<Image>().color = imgColor;
            if ( defaultImage != null) {
                newGroupPointer.GetComponent<Image>().sprite = defaultImage;
            }
        }
    }
    
}
