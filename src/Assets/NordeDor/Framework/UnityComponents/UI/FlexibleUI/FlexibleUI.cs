/*
 * Applies a skin asset to UI objects. The base component calls OnSkinUI on each Update while
 * running inside the editor. The button subclass looks up the FlexibleUIButtonSkin for its
 * _ButtonType in _SkinData and restyles the Button's target graphic with the skin's sprite, colour
 * and sprite-swap states. It then adds or removes the children named "Icon" and "Text" to match
 * the skin's flags, using the skin's Create methods to build missing parts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Nordedor.Framework.UnityComponents.UI.FlexibleUI
{
    /// <summary>
    /// Flexible UI main class.
    /// Attach it to any object you want to skin.
    /// </summary>
    [ExecuteInEditMode]
    public class FlexibleUI : MonoBehaviour
    {
        public ScriptableObjects.FlexibleUIData _SkinData;
        
        /// <summary>
        /// Skinning performed in the Update method by default,
        /// but can be overriden to schedule callbacks
        /// </summary>

        public virtual void OnSkinUI()
        {
        
        }

        public virtual void Update()
        {
            // Application.isEditor is true in edit mode and in play mode inside the editor, so
            // skinning repeats every frame there and does not run in a built player.
            if (Application.isEditor)
            {
                OnSkinUI();
            }
        }
    }
    [RequireComponent(typeof(Button))]
    public class FlexibleUIButton : FlexibleUI
    {
        public bool OwerideColor = false;
        public ButtonType _ButtonType;
        private Button m_button;
        private Image m_icon;
        private Text m_text;
        public override void OnSkinUI()
        {
            base.OnSkinUI();
            if (_SkinData == null)
                return;
            m_button = GetComponent<Button>();
            var skin = _SkinData.GetButtonSkin(_ButtonType);
            if (skin != null)
            {
                var background = GetComponent<Image>();
                if (background == null)
                {
                    // With no Image on the button itself, an existing child named "Background" is
                    // used, or the skin builds one.
                    background = (transform.Find("Background") ?? skin.CreateBackground(gameObject).transform).GetComponent<Image>();
                }

                // When a target graphic exists it is restyled. Otherwise the background becomes
                // the target, and styling happens on the next call.
                if (m_button.targetGraphic != null)
                {
                   m_button.transition = Selectable.Transition.SpriteSwap;
                   m_button.targetGraphic.GetComponent<Image>().sprite = skin._DefaultSprite;
                   m_button.targetGraphic.GetComponent<Image>().type = Image.Type.Sliced;
                   // With OwerideColor set, the graphic keeps whatever colour it already has.
                   if(OwerideColor == false)
                    m_button.targetGraphic.GetComponent<Image>().color = skin._DefaultColor;
                   m_button.spriteState = skin._ButtonSpriteState;
                }
                else
                {
                    m_button.targetGraphic = background;
                }


                if (skin._WithIcon)
                {
                    
                    // Finding the child by name keeps the per-frame pass from stacking duplicate
                    // icons.
                    if (transform.Find("Icon") == null)
                    {
                        var icon = skin.CreateIcon(gameObject).transform;
                    }
                }
                else
                {
                    var icon = transform.Find("Icon");
                    if (icon != null)
                        DestroyImmediate(icon.gameObject);
                }


                if (skin._WithText)
                {
                    if (transform.Find("Text") == null)
                    {
                        var icontext = skin.CreateText(gameObject).transform;
                        return;
                    }
                }
                else
                {
                    // Removes a leftover Text child when the skin has none. DestroyImmediate is
                    // needed because this runs in edit mode, where Destroy is not allowed.
                    var icontext = transform.Find("Text");
                    if (icontext != null)
                        DestroyImmediate(icontext.gameObject);
                }
            }
        }
    }
}
