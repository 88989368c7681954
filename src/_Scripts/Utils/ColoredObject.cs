/*
 * Tints a GameObject through whichever of Image, Text and TextMeshProUGUI it carries, and can
 * later bring back the color captured by Init. Init has to run before RestoreColor; until then the
 * stored color is white.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


namespace _Scripts.Utils
{
    [System.Serializable]
    public class ColoredObject
    {
        public GameObject gameObject;

        Color defaultColor = Color.white;

        public void Init()
        {
            defaultColor = GetColor();
        }

        /// <summary>
        /// Sets every matching component present, so an object with both an Image and a Text gets
        /// both tinted.
        /// </summary>
        public void SetColor(Color color)
        {
            Image img = gameObject.GetComponent<Image>();
            if (img != null)
            {
                img.color = color;
            }

            Text txt = gameObject.GetComponent<Text>();
            if (txt != null)
            {
                txt.color = color;
            }

            TextMeshProUGUI tmtxt = gameObject.GetComponent<TextMeshProUGUI>();
            if (tmtxt != null)
            {
                tmtxt.color = color;
            }
        }

        public void RestoreColor()
        {
            Image img = gameObject.GetComponent<Image>();
            if (img != null)
            {
                img.color = defaultColor;
            }

            Text txt = gameObject.GetComponent<Text>();
            if (txt != null)
            {
                txt.color = defaultColor;
            }

            TextMeshProUGUI tmtxt = gameObject.GetComponent<TextMeshProUGUI>();
            if (tmtxt != null)
            {
                tmtxt.color = defaultColor;
            }
        }

        /// <summary>
        /// Checks Image, then Text, then TextMeshProUGUI and returns the first one found. With
        /// several components, Init captures only the Image color, and RestoreColor applies that
        /// color to all of them. Returns white when none is present.
        /// </summary>
        public Color GetColor()
        {
            Image img = gameObject.GetComponent<Image>();
            if (img != null)
            {
                return img.color;
            }

            Text txt = gameObject.GetComponent<Text>();
            if (txt != null)
            {
                return txt.color;
            }

            TextMeshProUGUI tmtxt = gameObject.GetComponent<TextMeshProUGUI>();
            if (tmtxt != null)
            {
                return tmtxt.color;
            }
            return Color.white;
        }
    }

}
