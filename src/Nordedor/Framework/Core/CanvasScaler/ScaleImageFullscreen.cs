/*
 * Makes an Image cover the full screen, or only the area between the reserved strips, whatever
 * scale CanvasScalerCustom applies. Dividing screen pixels by the canvas scale converts them to
 * canvas units. Refresh runs in Awake and, while AutoUpdate is set, on every frame, reading
 * CanvasScalerCustom.Instance each time. With a sprite, the image keeps the sprite's pixel size
 * and is stretched through localScale. Without a sprite, sizeDelta is set directly and the scale
 * is 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Core.CanvasScaler
{
    /// <summary>
    /// Scales image to full screen.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class ScaleImageFullscreen : MonoBehaviour
    {

        public bool EnabledCanvasShift;     //When canvas is shifted from center, dont cover that part of canvas.
        public bool AutoUpdate = true;

        private Image m_Image;

        // Use this for initialization
        void Awake()
        {
            m_Image = GetComponent<Image>();

            Refresh();
        }

        // Update is called once per frame
        void Update()
        {
            if (AutoUpdate)
                Refresh();
        }

        public void Refresh()
        {
            if (m_Image == null)
                return;

            float scaleX = CanvasScalerCustom.Instance._CanvasScaleX;
            float scaleY = CanvasScalerCustom.Instance._CanvasScaleY;

            m_Image.SetNativeSize();

            if (m_Image.sprite != null)
            {

                m_Image.rectTransform.sizeDelta = new Vector2(m_Image.sprite.rect.width, m_Image.sprite.rect.height);

                float val = 0;


                if (EnabledCanvasShift)
                {
                    // Example: with a screen height of 1920, strips of 100 and 20, a sprite height
                    // of 900 and scaleY 2, val is 1800/900/2=1.
                    val = (Screen.height - CanvasScalerCustom.Instance._ShiftYBottom - CanvasScalerCustom.Instance._ShiftYTop) / m_Image.rectTransform.sizeDelta.y / scaleY;
                }
                else
                {
                    val = Screen.height / m_Image.rectTransform.sizeDelta.y / scaleY;
                }


                transform.localScale = new Vector3(Screen.width / m_Image.rectTransform.sizeDelta.x / scaleX, val, 1);
            }
            else
            {

                float val = Screen.height / scaleY;

                m_Image.rectTransform.sizeDelta = new Vector2(Screen.width / scaleX, val);
                transform.localScale = new Vector3(1, 1, 1);

            }

            if (EnabledCanvasShift)
            {
                // Cancels the canvas shift of _ShiftY pixels, then moves the image to the middle
                // of the area between the strips by adding half the bottom strip and subtracting
                // half the top strip.
                float shift = (CanvasScalerCustom.Instance._ShiftY / scaleY) * -1f;
                shift += ((CanvasScalerCustom.Instance._ShiftYBottom * 0.5f) / scaleY);
                shift -= ((CanvasScalerCustom.Instance._ShiftYTop * 0.5f) / scaleY);

                transform.localPosition = new Vector3(0, shift, 0);
            }
            else
            {
                transform.localPosition = new Vector3(0, (CanvasScalerCustom.Instance._ShiftY / scaleY) * -1f, 0);
            }

        }


    }
}
