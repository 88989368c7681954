/*
 * Stretches, places and rotates a line object so it spans _StartPosition to _EndPosition. Refresh
 * turns the distance into a width, optionally divided by _NewReferenceWidth and clamped, and
 * applies it through the RectTransform, the SpriteRenderer or the transform's x scale. It then
 * positions the line at the point MathHelper._pointOnLine gives for the chosen alignment and
 * rotates it about z toward the end point. The applied width, position and rotation are copied
 * into the output fields.
 */
using UnityEngine;
using Nordedor.Framework.Core.Helpers;
using UnityEngine.UI;
using Nordedor.Framework.Core.EditorAtributes;

namespace Nordedor.Framework.Components
{
    public class CustomLineRenderer : MonoBehaviour, IInspectable
    {
        public enum ScaleMode
        {
            RECTRANSFORM,
            TRANSFORM,
            SPRITE
        }
        public enum Align
        {
            CENTER,
            LEFT,
            RIGHT
        }
        public enum POSITIONING
        {
            LOCAL,
            WORLD,
            WOLD_TO_LOCAL
        }
        public ScaleMode _ScaleMode;

        public bool _OverrideWidth;
        [ConditionalHide("_OverrideWidth", true)]
        public float _NewReferenceWidth = 1;
        public bool _MinWidth;
        [ConditionalHide("_MinWidth", true)]
        public float _WidthMin;
        public bool _MaxWidth;
        [ConditionalHide("_MaxWidth", true)]
        public float _WidthMax = 100;
        public Align _SourceAlign;
        public Vector3 _StartPosition;
        public Vector3 _EndPosition;
        public GameObject _Line;
        public POSITIONING _Positioning;
        /// <summary>
        /// Refresh writes the fields below, so edits to them are overwritten on the next call.
        /// </summary>
        [Header("Output - readonly")]
        public float _Width;
        public Vector3 _LinePosition;
        public Quaternion _Rotation;

        /// <summary>
        /// Each position change refreshes at once.
        /// </summary>
        public void SetPositions(Vector3 start, Vector3 end)
        {
            this._StartPosition = start;
            this._EndPosition = end;
            Refresh();
        }

        public void SetPositions(Vector3 start, Vector3 end, GameObject line)
        {
            this._Line = line;
            SetPositions(start, end);
        }

        [ShowAsButton("Refresh")]
        public void Refresh(Vector3 addRoatiton = new Vector3())
        {
            var start = _StartPosition;
            var end = _EndPosition;


            var distance = Vector3.Distance(start, end);

            // Start (0,0,0) and end (3,4,0) give a distance of 5, or 2.5 with _NewReferenceWidth
            // 2.
            var width = _OverrideWidth ? (distance / _NewReferenceWidth) : distance;
            
            if (_MinWidth && _WidthMin > width)
            {
                width = _WidthMin;
            }
            if (_MaxWidth && _WidthMax < width)
            {
                width = _WidthMax;
            }

            // Records whether the chosen mode found its component; if not, the transform scale is
            // used instead.
            bool etdRectTransform = false;
            

            if (_ScaleMode == ScaleMode.RECTRANSFORM)
            {
                var rectTransform = _Line.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
                    _Width = width;
                    etdRectTransform = true;
                }
            }
            else if (_ScaleMode == ScaleMode.SPRITE)
            {
                var image = _Line.GetComponent<SpriteRenderer>();
                if (image != null && image.sprite != null)
                {
                    // Without override the x scale is width over the sprite's pixel width: 5 over
                    // a 100-pixel sprite gives 0.05.
                    var newWidth = _OverrideWidth ? (_NewReferenceWidth / image.sprite.rect.width) : image.sprite.rect.width;
                    _Line.transform.localScale = new Vector3(width / newWidth, _Line.transform.localScale.y, _Line.transform.localScale.z);
                    _Width = _Line.transform.localScale.x;
                    etdRectTransform = true;

                }
            }

            if(_ScaleMode == ScaleMode.TRANSFORM || !etdRectTransform)
            {
                _Line.transform.localScale = new Vector3(width, _Line.transform.localScale.y, _Line.transform.localScale.z);
                _Width = _Line.transform.localScale.x;
            }


            float alignOption = GetAlignOption(_SourceAlign);

            var center = MathHelper._pointOnLine(start, end, alignOption);


            if (_Positioning == POSITIONING.WORLD)
            {
                _LinePosition = _Line.transform.position = center;
            }
			else if (_Positioning == POSITIONING.LOCAL)
			{
                _LinePosition = _Line.transform.localPosition = center;
            }
			else if (_Positioning == POSITIONING.WOLD_TO_LOCAL)
            {
                // Converts the world point into the parent's space; a line with no parent uses it
                // unchanged.
                _LinePosition = _Line.transform.localPosition = _Line.transform.parent != null ? _Line.transform.parent.InverseTransformPoint(center) : center;
            }

            var diff = end - start;

            // Angle of the segment in degrees plus any extra z: a difference of (3,4) gives about
            // 53.13.
            var angleToRotate = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + addRoatiton.z;

            // Rotation is set in world space whatever the positioning mode.
            _Rotation = _Line.transform.rotation = Quaternion.Euler(0, 0, angleToRotate);
        }

        /// <summary>
        /// Value passed to MathHelper._pointOnLine: 0 for LEFT, 0.5 for CENTER and 1 for RIGHT.
        /// </summary>
        private float GetAlignOption(Align sourceAlign)
        {
            if (sourceAlign == Align.CENTER)
            {
                return .5f;
            }
            if (sourceAlign == Align.LEFT)
            {
                return 0;
            }
            return 1;
        }
    }
}
