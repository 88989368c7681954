/*
 * Holds the look of one button type as an asset and builds the GameObjects for it. Create either
 * instantiates _Prefab or assembles a 150 by 50 button with a stretched Background child and,
 * depending on the flags, an icon and a text child. CreateBackground, CreateText and CreateIcon
 * each make one named child inside a parent. FlexibleUIButton calls them to fill in parts that are
 * missing. Each ConditionalHide attribute names the bool field its group of fields depends on.
 */
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Nordedor.Framework.UnityComponents.UI.FlexibleUI.ScriptableObjects
{
    [CreateAssetMenu(menuName = "Flexible UI/Flexible UI Button Skin")]
	public class FlexibleUIButtonSkin : ScriptableObject
    {
        public ButtonType _Type;

		public Color _DefaultColor = Color.white;
		public Sprite _DefaultSprite;

        public SpriteState _ButtonSpriteState;
		
		public bool _WithIcon;
		[ConditionalHide("_WithIcon")]
		public Sprite _DefaultIcon;

		public bool _WithText;
		[ConditionalHide("_WithText")]
		public Font _ButtonFont;
		[ConditionalHide("_WithText")]
		public string _DefaultText;
		[ConditionalHide("_WithText")]
		public Color _TextColor = Color.white;
		
        public bool _DefinePrefab;
		[ConditionalHide("_DefinePrefab")]
		public GameObject _Prefab;

        /// <summary>
        /// An assigned _Prefab takes precedence. The result is the FlexibleUIButton on the prefab's
        /// root object, or null if there is none.
        /// </summary>
        public FlexibleUIButton Create(ButtonType type)
        {
            FlexibleUIButton button = null;
            if (_Prefab != null)
            {
                var CreatedButton = Instantiate(_Prefab);

                button = CreatedButton.GetComponent<FlexibleUIButton>();
            }
            else
            {


                // The object name is the _Type enum value's name followed by "Button".
                var buttonGameObject = new GameObject(_Type + "Button");
                var buttonRectTransform = buttonGameObject.AddComponent<RectTransform>();
                buttonRectTransform.sizeDelta = new Vector2(150, 50);

                // Because FlexibleUIButton requires a Button, AddComponent also adds a Button
                // here.
                button = buttonGameObject.AddComponent<FlexibleUIButton>();

                var background = new GameObject("Background");
                background.transform.SetParent(buttonGameObject.transform);
                var doneBackgroundRT = background.AddComponent<RectTransform>();
                background.AddComponent<Image>().sprite = _DefaultSprite;
                // Anchors at 0 and 1 with a zero size delta make the background fill its parent
                // exactly.
                doneBackgroundRT.anchorMin = Vector2.zero;
                doneBackgroundRT.anchorMax = Vector2.one;
                doneBackgroundRT.sizeDelta = Vector2.zero;
                doneBackgroundRT.anchoredPosition = Vector2.zero;

                if (_WithIcon)
                {
                    CreateIcon(buttonGameObject);
                }

                if (_WithText)
                {
                    CreateText(buttonGameObject);
                }
            }
            return button;
        }
        public Image CreateBackground(GameObject go)
        {
            var background = new GameObject("Background");
            var image = background.AddComponent<Image>();
            image.sprite = _DefaultSprite;
            
            var rectTransform = image.GetComponent<RectTransform>();
            rectTransform.transform.SetParent(go.transform);

            // As the first sibling it is drawn behind later children such as the icon and the
            // text.
            rectTransform.transform.SetAsFirstSibling();
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.anchoredPosition = Vector2.zero;
            // SetParent keeps the world transform by default, so the scale is reset to one
            // afterwards.
            rectTransform.localScale = Vector3.one;
            return image;
        }

        public Text CreateText(GameObject go)
        {
            var text = new GameObject("Text");
            var Text = text.AddComponent<Text>();
            Text.alignment = TextAnchor.MiddleCenter;
            Text.color = _TextColor;
            Text.text = _DefaultText;

            text.transform.SetParent(go.transform);

            // As the last sibling the text is drawn above the background and icon.
            text.transform.SetAsLastSibling();

            var RectTransform = Text.GetComponent<RectTransform>();
            RectTransform.anchorMin = Vector2.zero;
            RectTransform.anchorMax = Vector2.one;
            RectTransform.sizeDelta = Vector2.zero;
            RectTransform.anchoredPosition = Vector2.zero;
            RectTransform.localScale = Vector3.one;
            return Text;
        }

        public Image CreateIcon(GameObject go)
        {
            var icon = new GameObject("Icon");
            var iconimage = icon.AddComponent<Image>();
            
            iconimage.sprite = _DefaultIcon;
            icon.transform.SetParent(go.transform);
            icon.transform.SetAsLastSibling();

            var iconTransform = icon.GetComponent<RectTransform>();

            var buttonRT = go.GetComponent<RectTransform>();
            // The parent's size is read once, at creation.
            var height = buttonRT.rect.height;
            var width = buttonRT.rect.width;
            
            iconTransform.anchorMin = Vector2.zero;
            iconTransform.anchorMax = Vector2.one;
            iconTransform.sizeDelta = Vector2.zero;
            // Insets of width/2 - height/2 on each side centre a square the button's height wide.
            // For 150 by 50 that is 50 per side, leaving a 50-wide icon. The offsets stay fixed,
            // so a later button resize changes the icon's width.
            iconTransform.offsetMin = new Vector2(width / 2 - height / 2, 0);
            iconTransform.offsetMax = new Vector2(-(width / 2 - height / 2), 0);
            iconTransform.localScale = Vector3.one;

            return iconimage;
        }
    }
}
