/*
 * Fits a canvas of a reference size to the current screen while keeping the canvas aspect ratio
 * (width over usable height) between a minimum and a maximum. It also reserves strips at the top
 * and bottom of the screen, and can cover the unused screen area with black sprites. Awake
 * snapshots the settings and publishes the component through the static Instance. Start runs
 * Refresh once, and Update2 runs it again whenever a setting or the screen size changes. Refresh
 * requires _Camera and _Canvas to be assigned. It writes its results to the output fields, which
 * ScaleImageFullscreen and ScaleConstantRatio read through Instance.
 */
using UnityEngine;
using Nordedor.Framework.Core.EditorAtributes;

namespace Nordedor.Framework.Core.CanvasScaler
{
    /// <summary>
    /// Helper for controlling Canvases with aspect ratio.
    /// Canvas will be scalled depending on aspect ratio for iPhones, iPads..
    /// </summary>
    public class CanvasScalerCustom : Framework.Core.Utilities.UpdateInEditor , IInspectable
    {

        /// <summary>
        /// Stays null until the first Refresh, then holds the same vector that Refresh assigns to
        /// the canvas local scale.
        /// </summary>
        public static Vector3?
                _CanvasScale = null;


        public static float
         DEFAULT_WIDTH = 540;
        public static float
         DEFAULT_HEIGHT = 960;

        /// <summary>
        /// Canvas scaller with predifined getter.
        /// </summary>
        [HeaderAttribute("Required")]
        public Canvas _Canvas;

        /// <summary>
        /// For setting canvas position
        /// </summary>
        public Camera _Camera;

        /// <summary>
        /// Overide ShiftTop, also possibility cut some part of 
        /// Canvas inside screen
        /// </summary>
        public float _ShiftYTop;
        /// <summary>
        /// Pixels reserved at the bottom of the screen. Refresh subtracts this, together with
        /// _ShiftYTop, from the screen height before scaling.
        /// </summary>
        public float _ShiftYBottom;
        /// <summary>
        /// When true, Refresh builds or updates the black border sprites; when false, it destroys
        /// any that exist.
        /// </summary>
        public bool _BlackBorder;

        /// <summary>
        /// Each sprite is created on demand by CreateSprite. RenderBorder removes it when its strip
        /// size is zero, and OnDestroy removes all of them.
        /// </summary>
        private SpriteRenderer m_Top, m_Bottom, m_Left, m_Right;    //Black in background.

        [HeaderAttribute("Settings")]
        public float
                _RefrenceWidth = 540,
                _RefrenceHeight = 960,
                _DefaultZ = 90,
                _MaximumAspectRatio = 2.3f,
                _MinimumAspectRatio = 1.5f;

        /// <summary>
        /// Recomputed on every Refresh, so any value typed into these fields is overwritten.
        /// </summary>
        [HeaderAttribute("Output - readonly")]
        public float
                _DefaultOffsetX,
                _DefaultOffsetY,
                _ShiftY,
                _CanvasScaleX,
                _CanvasScaleY,
                _ScreenWidth,
                _ScreenHeight;

        /// <summary>
        /// Settings as they were at the last refresh; Update2 compares them with the current
        /// values.
        /// </summary>
        private float 
                m_LastRefrenceWidth,
                m_LastRefrenceHeight,
                m_LastShiftYTop,
                m_LastShiftYBottom,
                m_LastMaximumAspectRatio,
                m_LastMinimumAspectRatio;

        /// <summary>
        /// Assigned in Awake, so the most recently awakened scaler is the one other components
        /// read.
        /// </summary>
        public static CanvasScalerCustom Instance;
        /// <summary>
        /// A 1x1 black sprite built by the first CreateSprite call and shared by all four border
        /// renderers.
        /// </summary>
        private Sprite m_Sprite;

        void Start()
        {
            Refresh();
        }

        void Awake()
        {
            // Taking the snapshot before any Update2 call means that only later edits of the
            // settings count as changes.
            SetLastChange();

            Instance = this;
        }

        void SetLastChange()
        {
            m_LastRefrenceWidth = _RefrenceWidth;
            m_LastRefrenceHeight = _RefrenceHeight;
            m_LastShiftYTop = _ShiftYTop;
            m_LastShiftYBottom = _ShiftYBottom;
            m_LastMaximumAspectRatio = _MaximumAspectRatio;
            m_LastMinimumAspectRatio = _MinimumAspectRatio;
        }

        protected override void Update2()
        {
            // _ScreenWidth and _ScreenHeight still hold the size from the last Refresh, so a
            // rotation or window resize also triggers a refresh.
            if (m_LastRefrenceWidth != _RefrenceWidth ||
               m_LastRefrenceHeight != _RefrenceHeight || m_LastShiftYTop != _ShiftYTop ||
               m_LastShiftYBottom != _ShiftYBottom ||
               m_LastMaximumAspectRatio != _MaximumAspectRatio ||
               m_LastMinimumAspectRatio != _MinimumAspectRatio || _ScreenWidth != Screen.width ||
               _ScreenHeight != Screen.height)
            {
                SetLastChange();
                Refresh();
            }
        }

        [ShowAsButton("Refreshne ScaleComponent","Refresh")]
        public void Refresh()
        {
            _ScreenWidth = Screen.width;
            _ScreenHeight = Screen.height;

            // Setting the orthographic size to half the screen height makes one world unit equal
            // one screen pixel, so all offsets below are in pixels.
            _Camera.orthographicSize = _ScreenHeight * 0.5f;

            _CanvasScaleX = _ScreenWidth / _RefrenceWidth;
            _CanvasScaleY = (_ScreenHeight - _ShiftYBottom - _ShiftYTop) / _RefrenceHeight;

            // Aspect ratio of the usable area between the strips.
            float ScreenAspectRatio = _ScreenWidth / (_ScreenHeight - _ShiftYBottom - _ShiftYTop);
            float RefrenceAspectRatio = _RefrenceWidth / _RefrenceHeight;

            // Example: a 2560x1000 screen with no strips gives a ratio of 2.56, above 2.3. scaleX
            // becomes 2.3/2.56*4.741=4.259, so the canvas is 2300 pixels wide, which is 2.3 times
            // its height.
            if (ScreenAspectRatio > _MaximumAspectRatio)
            {
                _CanvasScaleX = _MaximumAspectRatio / ScreenAspectRatio * _CanvasScaleX;
            }
            else if (ScreenAspectRatio < _MinimumAspectRatio)
            {
                // Example: a 1000x1000 screen gives scaleX 1.852 and ratio 1, below 1.5. scaleY
                // becomes 1.852*0.5625/1.5=0.694, so the canvas is 666.7 pixels tall, which is the
                // screen width divided by the minimum ratio.
                _CanvasScaleY = (1 / _MinimumAspectRatio) * _CanvasScaleX * RefrenceAspectRatio;
            }

            _Canvas.transform.localScale = new Vector3(_CanvasScaleX, _CanvasScaleY, _CanvasScaleY);
            _CanvasScale = new Vector3(_CanvasScaleX, _CanvasScaleY, _CanvasScaleY);

            // Half of the unused screen on each side, in pixels. In the 1000x1000 example, offsetY
            // is (1000-666.7)/2=166.7 and offsetX is 0.
            _DefaultOffsetY = (_ScreenHeight - (_CanvasScaleY * _RefrenceHeight)) * 0.5f;
            _DefaultOffsetX = (_ScreenWidth - (_CanvasScaleX * _RefrenceWidth)) * 0.5f;

            // If the centered gap is larger than both strips, centering alone keeps the canvas
            // clear of them.
            if (_DefaultOffsetY > 0 && _DefaultOffsetY > _ShiftYBottom && _DefaultOffsetY > _ShiftYTop)
            {
                _ShiftY = 0;
                _Canvas.transform.localPosition = new Vector3(0, _ShiftY, _DefaultZ);
            }
            else
            {
                // Moves the canvas up by the amount the bottom strip exceeds the gap, and down by
                // the amount the top strip exceeds it. Example: with a gap of 0, bottom 100 and
                // top 40, the shift is 60.
                float shift = 0;

                if (_ShiftYBottom > _DefaultOffsetY)
                {
                    shift = this._ShiftYBottom - _DefaultOffsetY;
                }

                if (_ShiftYTop > _DefaultOffsetY)
                {
                    shift -= _ShiftYTop - _DefaultOffsetY;
                }

                _ShiftY = shift;
                _Canvas.transform.localPosition = new Vector3(0, _ShiftY, _DefaultZ);
            }

            if (_BlackBorder)
            {
                RenderBorder();
            }
            else
            {
                // Used here only to remove the border sprites; the component itself stays.
                OnDestroy();
            }
        }

        void RenderBorder()
        {
            const string WHITELIST_NAME = "~";

            // Border sizes are the screen gaps divided by the canvas scale. Shifting the canvas up
            // by _ShiftY narrows the top gap and widens the bottom gap by the same amount.
            Vector3 borderTop = new Vector3(_ScreenWidth * (1 / _CanvasScaleX), (_DefaultOffsetY - _ShiftY) / _CanvasScaleY, 1);
            Vector3 borderBottom = new Vector3(_ScreenWidth * (1 / _CanvasScaleX), (_DefaultOffsetY + _ShiftY) / _CanvasScaleY, 1);
            Vector3 borderLeft = new Vector3(_DefaultOffsetX / _CanvasScaleX, _RefrenceHeight, 1);
            // The left and right gaps are equal because offsetX splits the spare width evenly.
            Vector3 borderRight = borderLeft;

            // A zero-height strip removes an existing sprite rather than keeping an empty one.
            if (!borderTop.y.Equals(0))
            {
                m_Top = Framework.Core.Extensions.ObjectExtensions.IsNullOrDestroyed(m_Top) ? CreateSprite(WHITELIST_NAME + "Top") : m_Top;
                m_Top.transform.localScale = borderTop;
                // Placed at half the reference height plus half its own height, so the strip
                // starts exactly at the canvas edge.
                m_Top.transform.localPosition = new Vector3(0, (_RefrenceHeight / 2f) + borderTop.y / 2f, -90);
            }
            else if (m_Top != null)
            {
                Framework.Core.Extensions.ObjectExtensions.DestroySave(m_Top.gameObject);
                m_Top = null;
            }

            if (!borderBottom.y.Equals(0))
            {
                m_Bottom = Framework.Core.Extensions.ObjectExtensions.IsNullOrDestroyed(m_Bottom) ? CreateSprite(WHITELIST_NAME + "Bottom") : m_Bottom;
                m_Bottom.transform.localScale = borderBottom;
                m_Bottom.transform.localPosition = new Vector3(0, (_RefrenceHeight / 2f + borderBottom.y / 2f) * -1, -90);
            }
            else if (m_Bottom != null)
            {
                Framework.Core.Extensions.ObjectExtensions.DestroySave(m_Bottom.gameObject);
                m_Bottom = null;
            }

            if (!borderLeft.x.Equals(0))
            {
                if (Framework.Core.Extensions.ObjectExtensions.IsNullOrDestroyed(m_Left))
                {
                    m_Left = CreateSprite(WHITELIST_NAME + "Left");
                }

                m_Left.transform.localScale = borderLeft;
                m_Left.transform.localPosition = new Vector3((_RefrenceWidth / 2f + borderLeft.x / 2f) * -1, 0, -90);
            }
            else if (m_Left != null)
            {
                Framework.Core.Extensions.ObjectExtensions.DestroySave(m_Left.gameObject);
                m_Left = null;
            }

            if (!borderRight.x.Equals(0))
            {
                if (Framework.Core.Extensions.ObjectExtensions.IsNullOrDestroyed(m_Right))
                {
                    m_Right = CreateSprite(WHITELIST_NAME + "Right");
                }

                m_Right.transform.localScale = borderRight;
                m_Right.transform.localPosition = new Vector3((_RefrenceWidth / 2f + borderRight.x / 2f), 0, -90);
            }
            else if (m_Right != null)
            {
                Framework.Core.Extensions.ObjectExtensions.DestroySave(m_Right.gameObject);
                m_Right = null;
            }
        }

        void OnDestroy()
        {
            if (m_Top != null)
            {
                Framework.Core.Extensions.ObjectExtensions.DestroySave(m_Top.gameObject);
                m_Top = null;
            }

            if (m_Bottom != null)
            {
                Framework.Core.Extensions.ObjectExtensions.DestroySave(m_Bottom.gameObject);
                m_Bottom = null;
            }

            if (m_Left != null)
            {
                Framework.Core.Extensions.ObjectExtensions.DestroySave(m_Left.gameObject);
                m_Left = null;
            }

            if (m_Right != null)
            {
                Framework.Core.Extensions.ObjectExtensions.DestroySave(m_Right.gameObject);
                m_Right = null;
            }
        }

        /// <summary>
        /// The sprite is 1 pixel at 1 pixel per unit with a centred pivot. This makes a localScale
        /// equal to the strip size in units, and a position equal to the strip centre.
        /// </summary>
        SpriteRenderer CreateSprite(string name)
        {
            GameObject result = new GameObject(name);
            SpriteRenderer spriteRenderer = result.AddComponent<SpriteRenderer>();

            if (m_Sprite == null)
            {
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA4444, false);
                texture.SetPixel(0, 0, new Color(0, 0, 0, 1));
                texture.Apply();
                m_Sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1);
            }

            spriteRenderer.sprite = m_Sprite;
            spriteRenderer.color = Color.black;
            spriteRenderer.sortingOrder = 100;
            result.transform.localPosition = new Vector3(0, 0, -_DefaultZ);
            // Passing false keeps the local position set above instead of converting it to keep
            // the world position.
            result.transform.SetParent(this.transform, false);

            return spriteRenderer;
        }

    }

}
